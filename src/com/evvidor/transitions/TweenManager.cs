/*
 * Keeps the single list of running tweens and calls update on every one of them each time onGUI
 * runs; update and fixedUpdate do nothing. Tweens join through addTween and leave through
 * removeTween. Adding a duplicate or removing an unknown tween only logs an error.
 */
using com.evvidor.runtime;
using flash.events;
using UnityEngine;

namespace com.evvidor.transitions
{
    public class TweenManager : IRuntime
    {
        private Vector<Tween> _tweensList;
        private static TweenManager _instance;

        public TweenManager()
        {
            // A second instance logs an error but still replaces the stored one.
            if (_instance != null)
            {
                Debug.LogError("TweenManager is singleton!");
            }
            _instance = this;
            _tweensList = new Vector<Tween>(new Tween[0]);
        }

        public void update(FEvent fevent = null)
        {
        }

        public void fixedUpdate(FEvent fevent = null)
        {
        }

        public void onGUI(FEvent fevent = null)
        {
            // Walking from the end lets a tween remove itself during its own update without the
            // loop skipping any tween not yet visited.
            for (int i = _tweensList.length - 1; i >= 0; i--)
            {
                _tweensList.args[i].update(null);
            }
        }

        public void addTween(Tween tween)
        {
            int index = _tweensList.indexOf(tween, 0);
            if (index == -1)
            {
                _tweensList.push(new Tween[] { tween });
            }
            else
            {
                Debug.LogError("Tween уже есть в списке TweenManager");
            }
        }

        public void removeTween(Tween tween)
        {
            int index = _tweensList.indexOf(tween, 0);
            if (index > -1)
            {
                _tweensList.splice(index, 1u, new Tween[0]);
            }
            else
            {
                Debug.LogError("Tween отсутствует в списке TweenManager");
            }
        }

        public static TweenManager instance
        {
            get
            {
                // Builds an instance on first use; the constructor stores it.
                return _instance == null ? new TweenManager() : _instance;
            }
            set
            {
                _instance = value;
            }
        }

        /// <summary>
        /// Forwards Unity's FixedUpdate to the manager's update, which is empty here.
        /// </summary>
        public class TweenActivity : MonoBehaviour
        {
            public TweenManager instance;

            public TweenActivity()
            {
            }

            private void FixedUpdate()
            {
                if (instance != null)
                {
                    instance.update(null);
                }
            }
        }
    }
}
