using UnityEngine;

namespace EcoFarm
{
    /// <summary>
    /// The ring shown under the finger while an object is pressed and held, until the hold picks
    /// the object up or is let go; GameController returns it to the EffectFactory when done.
    /// </summary>
    public class SelectObjectPushAndWait : EffectFactoryItem
    {
        /// <summary>
        /// The hold ends it, not a time to live.
        /// </summary>
        private void Awake()
        {
            TimeToLive = 0;
        }

        public void Show()
        {
            gameObject.SetActive(true);
            var animator = GetComponent<Animator>();
            if (animator != null)
            {
                animator.SetTrigger("Show");
            }
        }
    }
}
