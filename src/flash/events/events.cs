/*
 * Event and dispatcher classes for timer, uncaught-error and video notifications, built on FEvent,
 * ErrorEvent or EventDispatcher. The public static strings are the event type and status names
 * passed as the type or status argument. TimerEvent and UncaughtErrorEvent override clone to build
 * a new instance from the current type, bubbles and cancelable values, and override toString
 * through formatToString with the same list of property names.
 */
namespace flash.events {
    public class TimerEvent:FEvent {
        public TimerEvent(string type, bool bubbles = false, bool cancelable = false):base(type, bubbles, cancelable) {
        }

        static public string TIMER = "timer";
        static public string TIMER_COMPLETE = "timerComplete";
        public override FEvent clone() {
            return new TimerEvent(type, bubbles, cancelable);
        }

        public override string toString() {
            return formatToString("TimerEvent", "type", "bubbles", "cancelable", "eventPhase");
        }

        public void updateAfterEvent() {
        }
    }

    //# ---------------------------------------------------
    public class UncaughtErrorEvent:ErrorEvent {
        /// <summary>
        /// Unlike the other events here, this one bubbles and is cancelable by default; an empty
        /// string and 0 go to the ErrorEvent constructor as its last two arguments.
        /// </summary>
        public UncaughtErrorEvent(string type = "uncaughtError", bool bubbles = true, bool cancelable = true, object error_in = null):base(type, bubbles, cancelable, string.Empty, 0) {
            this._error = error_in;
        }

        static public string UNCAUGHT_ERROR = "uncaughtError";
        private object _error;
        public override FEvent clone() {
            // The clone gets the same error reference, so both events share one error object.
            return new UncaughtErrorEvent(type, bubbles, cancelable, this._error);
        }

        public object error {
            get {
                return this._error;
            }
        }

        public override string toString() {
            return formatToString("UncaughtErrorEvent", "type", "bubbles", "cancelable", "eventPhase");
        }
    }

    //# ---------------------------------------------------
    public class UncaughtErrorEvents:EventDispatcher {
        public UncaughtErrorEvents():base(null) {
        }
    }

    //# ---------------------------------------------------
    public class VideoEvent:FEvent {
        /// <summary>
        /// status is fixed at construction and can only be read afterwards through the getter.
        /// </summary>
        public VideoEvent(string type, bool bubbles = false, bool cancelable = false, string status = null):base(type, bubbles, cancelable) {
            this.m_status = status;
        }

        static public string RENDER_STATE = "renderState";
        static public string RENDER_STATUS_UNAVAILABLE = "unavailable";
        static public string RENDER_STATUS_SOFTWARE = "software";
        static public string RENDER_STATUS_ACCELERATED = "accelerated";
        private string m_status;
        public string status {
            get {
                return this.m_status;
            }
        }
    }

    //# ---------------------------------------------------
    internal class WeakFunctionClosure {
        /// <summary>
        /// The private constructor is the only constructor, so no code outside this class can
        /// create an instance; the same holds for WeakMethodClosure.
        /// </summary>
        private WeakFunctionClosure() {
        }
    }

    //# ---------------------------------------------------
    internal class WeakMethodClosure {
        private WeakMethodClosure() {
        }

        private object savedThis {
            get {
                return savedThis;
            }
        }
    }
}
