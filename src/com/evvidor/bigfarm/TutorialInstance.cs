/*
 * Unity component that waits time seconds after it starts, then calls offArrow on the
 * TutorialArrow in instance so the help arrow is removed.
 */
namespace com.evvidor.bigfarm {
    using com.evvidor.bigfarm;
    using System.Collections;
    using UnityEngine;

    public class TutorialInstance : MonoBehaviour
    {
        public TutorialArrow instance;
        public float time = 1f;

        public TutorialInstance()
        {
        }

        public void Start()
        {
            StartCoroutine(timer(time));
        }

        private IEnumerator timer(float time)
        {
            yield return new WaitForSeconds(time);
            instance.offArrow();
        }
    }
}
