// Stand-in for UniRx (not its code): only the members the game calls. ObservableWWW runs a request over the
// engine stand-in's WWW when it is subscribed to and reports it to the observer on the main thread.
using System;
using System.Collections;
using UnityEngine;

namespace UniRx
{
    public static class ObservableWWW
    {
        public static IObservable<WWW> GetWWW(string url)
        {
            return new Request(url, null);
        }

        public static IObservable<WWW> PostWWW(string url, WWWForm content)
        {
            return new Request(url, content);
        }

        private class Request : IObservable<WWW>
        {
            private readonly string _url;
            private readonly WWWForm _form;

            public Request(string url, WWWForm form)
            {
                _url = url;
                _form = form;
            }

            public IDisposable Subscribe(IObserver<WWW> observer)
            {
                WWW www = _form == null ? new WWW(_url) : new WWW(_url, _form);
                MainThreadDispatcher.Instance.StartCoroutine(Wait(www, observer));
                return www;
            }

            private static IEnumerator Wait(WWW www, IObserver<WWW> observer)
            {
                yield return www;
                if (www.error != null)
                {
                    observer.OnError(new Exception(www.error));
                }
                else
                {
                    observer.OnNext(www);
                    observer.OnCompleted();
                }
            }
        }
    }
}
