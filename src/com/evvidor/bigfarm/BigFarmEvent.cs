using flash.events;

namespace com.evvidor.bigfarm {
	/// <summary>An event of the game's global bus (BigFarmDispatcher).</summary>
	public class BigFarmEvent : FEvent {
		public const string ON_TIME_MIDNIGHT = "onTimeMidnight";
		public const string PAYMENT_COMPLETE = "paymentComplete";
		public const string ON_GIFT_SEND = "onGiftSend";
		public const string ON_SEND_RESPONCE_FOR_ASK = "onSendResponceForAsk";
		public const string ON_REFRESH_PLAYERS_RESPONCES = "onRefreshPlayersResponces";
		public const string DISCOUNT_TIME_IS_OVER = "discountTimeIsOver";
		public const string BONUS_COLLECTION_ELEMENT_COMPLETE_FLY = "bonusCollectionElementCompleteFly";

		/// <summary>The friend a gift or an answer went to.</summary>
		public com.evvidor.bigfarm.data.Player player;

		/// <summary>The item given or asked for.</summary>
		public com.evvidor.bigfarm.library.LibraryItem libraryItem;

		/// <summary>The discount whose time is over.</summary>
		public com.evvidor.bigfarm.data.DiscountVO discount;

		public BigFarmEvent(string type, bool bubbles = false, bool cancelable = false) : base(type, bubbles, cancelable) {
		}

		public override FEvent clone() {
			BigFarmEvent copy = new BigFarmEvent(type, bubbles, cancelable);
			copy.player = player;
			copy.libraryItem = libraryItem;
			copy.discount = discount;
			return copy;
		}
	}
}
