// Stand-in for UniRx (not its code): only the members the game calls. ObservableWWW runs a request over the
// engine stand-in's WWW when it is subscribed to and reports it to the observer on the main thread.
using UnityEngine;

namespace UniRx
{
    /// <summary>The hidden object whose coroutines carry the requests.</summary>
    public class MainThreadDispatcher : MonoBehaviour
    {
        private static MainThreadDispatcher _instance;

        public static MainThreadDispatcher Instance
        {
            get
            {
                if (_instance == null)
                {
                    GameObject holder = new GameObject("MainThreadDispatcher");
                    _instance = holder.AddComponent<MainThreadDispatcher>();
                }
                return _instance;
            }
        }
    }
}
