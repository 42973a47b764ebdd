using System;
using UnityEngine;

namespace EcoFarm
{
    /// <summary>
    /// Plays a window's show and hide through its Animator ("Show"/"Hide" triggers) and reports the
    /// end of each to WindowsManager. The animation calls OnShowAnimationFinish and
    /// OnHideAnimationFinish at its last frame; without an Animator (or its controller) both end at once.
    /// </summary>
    public class WindowAnimation : MonoBehaviour, IWindowAnimated
    {
        public event Action<IWindowAnimated> ShowFinish;
        public event Action<IWindowAnimated> HideFinish;

        /// <summary>
        /// The stack item being shown or hidden, kept by WindowsManager until the matching finish.
        /// </summary>
        public WindowsManager.StackItem StackItemShow { get; set; }
        public WindowsManager.StackItem StackItemHide { get; set; }

        public void Show()
        {
            var animator = GetComponent<Animator>();
            if (animator == null || !animator.enabled || animator.runtimeAnimatorController == null)
            {
                OnShowAnimationFinish();
                return;
            }
            animator.SetTrigger("Show");
        }

        public void Hide()
        {
            var animator = GetComponent<Animator>();
            if (animator == null || !animator.enabled || animator.runtimeAnimatorController == null)
            {
                OnHideAnimationFinish();
                return;
            }
            animator.SetTrigger("Hide");
        }

        public void OnShowAnimationFinish()
        {
            var e = ShowFinish;
            if (e != null)
            {
                e(this);
            }
        }

        public void OnHideAnimationFinish()
        {
            var e = HideFinish;
            if (e != null)
            {
                e(this);
            }
        }
    }
}
