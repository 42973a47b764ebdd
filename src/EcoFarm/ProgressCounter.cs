/*
 * Shows a progress string in the counter text and fires the animator's "Show" trigger to play it.
 */
using EcoFarm.Core;
using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm
{
    public class ProgressCounter : EffectFactoryItem
    {
        [SerializeField]
        Text _counterText;

        [SerializeField]
        Animator _animator;

        public void ShowProgress(string progress)
        {
            _counterText.text = progress;
            _animator.SetTrigger("Show");
        }
    }
}
