using System;
using EcoFarm.Core;

namespace com.evvidor.utils {
	/// <summary>
	/// Small helpers of the Flash code: time spans as text and a few string checks. The unit
	/// letters are Russian unless the texts are loaded for another language, which switches them
	/// to d/h/m/s.
	/// </summary>
	public class Utils {
		public static string DAYS_LETTER = "д";
		public static string HOURS_LETTER = "ч";
		public static string MINUTES_LETTER = "м";
		public static string SECONDS_LETTER = "с";

		/// <summary>
		/// The two largest units of the span, e.g. "1d 4h", "2h 0m", "3m 15s"; under a minute
		/// only the seconds. A negative span shows as 0.
		/// </summary>
		public static string secondsLeftToHuman(double seconds) {
			return twoUnits(seconds, false);
		}

		/// <summary>
		/// Like secondsLeftToHuman, but a zero second unit is left out: "2h", "1h 30m".
		/// </summary>
		public static string secondsLeftToHuman2(double seconds) {
			return twoUnits(seconds, true);
		}

		/// <summary>
		/// A running clock: "H:MM:SS", e.g. 3725 s gives "1:02:05".
		/// </summary>
		public static string secondsLeftToHuman3(double seconds) {
			long total = wholeSeconds(seconds);
			return string.Format("{0}:{1:00}:{2:00}", total / 3600, total % 3600 / 60, total % 60);
		}

		/// <summary>
		/// Minutes and seconds: "MM:SS", e.g. 125 s gives "02:05".
		/// </summary>
		public static string secondsLeftToHuman_MM_SS(double seconds) {
			long total = wholeSeconds(seconds);
			return string.Format("{0:00}:{1:00}", total / 60, total % 60);
		}

		/// <summary>
		/// The game's clock (the server time since the init answer), in whole seconds.
		/// </summary>
		public static uint GetCurrentUnixTime() {
			return Singleton<TimeManager>.Instance.UnixTimeRound;
		}

		/// <summary>
		/// A text with variants split by separator ("a#b#c") becomes one of them, picked by seed,
		/// so the same seed always gives the same variant; a text without the separator is kept.
		/// </summary>
		public static string convertVariabilityText(string text, double seed, string separator) {
			string[] variants = text.Split(new string[] { separator }, StringSplitOptions.None);
			if (variants.Length < 2) {
				return text;
			}
			return variants[(int)((long)Math.Abs(seed) % variants.Length)];
		}

		public static bool stringEndsWith(string text, string ending) {
			return text != null && ending != null && text.EndsWith(ending, StringComparison.Ordinal);
		}

		private static long wholeSeconds(double seconds) {
			return seconds > 0 ? (long)seconds : 0;
		}

		private static string twoUnits(double seconds, bool dropZero) {
			long total = wholeSeconds(seconds);
			long[] values = { total / 86400, total % 86400 / 3600, total % 3600 / 60, total % 60 };
			string[] letters = { DAYS_LETTER, HOURS_LETTER, MINUTES_LETTER, SECONDS_LETTER };
			int first = 0;
			while (first < 3 && values[first] == 0) {
				first++;
			}
			string text = values[first] + letters[first];
			if (first < 3 && !(dropZero && values[first + 1] == 0)) {
				text += " " + values[first + 1] + letters[first + 1];
			}
			return text;
		}
	}
}
