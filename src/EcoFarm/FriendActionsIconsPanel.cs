using UnityEngine;

namespace EcoFarm
{
    /// <summary>
    /// One icon per help action left on a friend's farm today; each action hides the last one.
    /// </summary>
    public class FriendActionsIconsPanel : MonoBehaviour
    {
        [SerializeField] private GameObject[] _icons;

        public void Initialize(int actionsLeft)
        {
            for (int i = 0; i < _icons.Length; i++)
            {
                _icons[i].SetActive(i < actionsLeft);
            }
        }

        public void hideLastAction()
        {
            for (int i = _icons.Length - 1; i >= 0; i--)
            {
                if (_icons[i].activeSelf)
                {
                    _icons[i].SetActive(false);
                    return;
                }
            }
        }
    }
}
