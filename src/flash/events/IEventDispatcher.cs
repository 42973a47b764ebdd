namespace flash.events {
    /// <summary>
    /// What an object that sends flash events offers: listeners by type, and dispatch.
    /// </summary>
    public interface IEventDispatcher {
        void addEventListener(string type, EventDispatcher.Listen listener, bool useCapture = false, int priority = 0, bool useWeakReference = false);
        void removeEventListener(string type, EventDispatcher.Listen listener, bool useCapture = false);
        bool dispatchEvent(FEvent fevent);
        bool hasEventListener(string type);
        bool willTrigger(string type);
    }
}
