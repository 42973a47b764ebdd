// Stand-in for UniRx (not its code): only the members the game calls. ObservableWWW runs a request over the
// engine stand-in's WWW when it is subscribed to and reports it to the observer on the main thread.
using System;

namespace UniRx
{
    public static class ObservableExtensions
    {
        /// <summary>Errors are thrown on, as nobody handles them.</summary>
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
        {
            return source.Subscribe(Observer.Create<T>(onNext, error => { throw error; }, () => { }));
        }

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError)
        {
            return source.Subscribe(Observer.Create<T>(onNext, onError, () => { }));
        }
    }
}
