/*
 * Plays a tutorial animation through its Animator's Show trigger and raises OnComplete, if
 * assigned, when told the animation has finished.
 */
using System;
using UnityEngine;

namespace EcoFarm
{
    public class AnimatedTutorial : MonoBehaviour
    {
        [SerializeField]       
        public string TutorialID;
     
        public Action OnComplete;

        public void Show()
        {
            GetComponent<Animator>().SetTrigger("Show");
        }

        public void OnAnimationComplete()
        {
            if (OnComplete != null) OnComplete();
        }
    }
}
