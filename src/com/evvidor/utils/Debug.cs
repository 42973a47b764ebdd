namespace com.evvidor.utils {
	/// <summary>
	/// The game's own log: trace lines and tracked events (category, action, label, value) go to
	/// the engine's log.
	/// </summary>
	public class Debug {
		private static Debug _instance;

		public static Debug instance {
			get {
				if (_instance == null) {
					_instance = new Debug();
				}
				return _instance;
			}
		}

		public static void Log(string message) {
			UnityEngine.Debug.Log(message);
		}

		public static void LogWarning(string message) {
			UnityEngine.Debug.LogWarning(message);
		}

		public static Debug getInstance() {
			return instance;
		}

		public void writeLog(string message) {
			UnityEngine.Debug.Log(message);
		}

		public void trackEvent(string category, string action, string label, int value = 1) {
			UnityEngine.Debug.Log("[event] " + category + " / " + action + " / " + label + " / " + value);
		}
	}
}
