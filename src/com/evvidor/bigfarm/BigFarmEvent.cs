using flash.events;

namespace com.evvidor.bigfarm {
	/// <summary>An event of the game's global bus (BigFarmDispatcher).</summary>
	public class BigFarmEvent : FEvent {
		public const string ON_TIME_MIDNIGHT = "onTimeMidnight";

		public BigFarmEvent(string type, bool bubbles = false, bool cancelable = false) : base(type, bubbles, cancelable) {
		}

		public override FEvent clone() {
			return new BigFarmEvent(type, bubbles, cancelable);
		}
	}
}
