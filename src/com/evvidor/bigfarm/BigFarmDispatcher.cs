using flash.events;

namespace com.evvidor.bigfarm {
	/// <summary>
	/// The game's global event bus: one EventDispatcher behind static calls; setting instance to
	/// null (on a reset) drops every listener.
	/// </summary>
	public class BigFarmDispatcher {
		private static EventDispatcher _instance;

		public static EventDispatcher instance {
			get {
				if (_instance == null) {
					_instance = new EventDispatcher();
				}
				return _instance;
			}
			set { _instance = value; }
		}

		public static void addEventListener(string type, EventDispatcher.Listen listener, bool useCapture = false, int priority = 0, bool useWeakReference = false) {
			instance.addEventListener(type, listener, useCapture, priority, useWeakReference);
		}

		public static void removeEventListener(string type, EventDispatcher.Listen listener, bool useCapture = false, int priority = 0, bool useWeakReference = false) {
			instance.removeEventListener(type, listener, useCapture);
		}

		public static bool dispatchEvent(FEvent fevent) {
			return instance.dispatchEvent(fevent);
		}
	}
}
