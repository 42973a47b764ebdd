/*
 * Holds the arguments of one listener registration so that a stored list of them can be searched
 * later. compare matches on target, event type, listener and capture flag. compareTotal also
 * requires priority and the weak-reference flag to match.
 */
using flash.events;

namespace com.evvidor.bigfarm.data
{
    /// <summary>
    /// One listener added through the tutorial, kept so it can be found and removed again.
    /// </summary>
    public class EventListenerVO
    {
        public EventDispatcher target;
        public string eventType;
        public EventDispatcher.Listen listener;
        public bool useCapture;
        public int priority;
        public bool useWeakReference;

        public EventListenerVO(EventDispatcher target, string eventType, EventDispatcher.Listen listener, bool useCapture, int priority, bool useWeakReference)
        {
            this.target = target;
            this.eventType = eventType;
            this.listener = listener;
            this.useCapture = useCapture;
            this.priority = priority;
            this.useWeakReference = useWeakReference;
        }

        public bool compare(EventDispatcher target, string eventType, EventDispatcher.Listen listener, bool useCapture)
        {
            return this.target == target && this.eventType == eventType && this.listener == listener && this.useCapture == useCapture;
        }

        public bool compareTotal(EventDispatcher target, string eventType, EventDispatcher.Listen listener, bool useCapture, int priority, bool useWeakReference)
        {
            // Because compareTotal builds on compare, every pair it accepts also passes compare.
            // The reverse does not hold: records that differ only in priority or weak-reference
            // flag match under compare but not here.
            return compare(target, eventType, listener, useCapture) && this.priority == priority && this.useWeakReference == useWeakReference;
        }
    }
}
