/*
 * Pooled floating label that shows a signed amount with an optional item title, plays its show
 * animation and releases itself through Finish when the animation-finish callback runs.
 */
using com.evvidor.bigfarm.library;
using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm
{
  public class FlyingBonusText : EffectFactoryItem
  {
    [SerializeField] private Text _text;

    [SerializeField] private Animator _animator;

    public void StartFly(LibraryItem item, int value, int idx = 0)
    {
      // Positive values get a "+". Zero gets no sign, and negatives keep their own minus.
      _text.text = (value > 0 ? "+" : string.Empty) + value
        + (item == null ? string.Empty : " " + item.title);

      _animator.SetTrigger("Show");
      // Later labels play slower: idx 0 gives speed 1.0, idx 2 gives 0.6, and idx 4 or more is
      // held at 0.3.
      _animator.speed = Mathf.Max(0.3f, 1.0f - 0.2f * idx);
    }

    public void OnAnimationStart()
    {
    }

    public void OnAnimationFinish()
    {
      Finish();
    }

    public float PreferredHeight
    {
      get
      {
        return _text.preferredHeight;
      }
    }
  }
}
