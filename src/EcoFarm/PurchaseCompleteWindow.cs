/*
 * Fills a purchase-confirmation window after a buy. It shows the bought item and amount and a
 * thank-you text, and when coupons were granted it also shows a coupon section labelled with their
 * count. A click on the fader closes the window the same way as the close button.
 */
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.library;
using com.evvidor.windows;
using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm {
	public class PurchaseCompleteWindow : WindowWithCloseButton, WindowWithActions {
		[SerializeField]
		private Text _message;
		[SerializeField]
		private PriceElement _price;
		[SerializeField]
		private Text _thankYou;
		[SerializeField]
		private GameObject _giftSection;
		[SerializeField]
		private Text _couponsCount;
		[SerializeField]
		private ButtonWithText _okButton;
		public void Initialize(string itemId, uint total, uint bonus, uint coupons, PriceVO gift = null) {
			Title = BigFarmTexts.TXT_PURCHASE_COMPLETE_TITLE;

			// The coupon section is shown only for a nonzero count. With coupons 0 it stays
			// hidden, while _couponsCount still receives "+0".
			_giftSection.gameObject.SetActive(coupons != 0);
			_thankYou.text = BigFarmTexts.TXT_PURCHASE_COMPLETE_THANK;
			_message.text = BigFarmTexts.TXT_PURCHASE_COMPLETE_COUPONS;
			_price.Initialize(new PriceVO(itemId, total), false);
			_couponsCount.text = "+" + coupons;
			_okButton.Title = BigFarmTexts.TXT_BTN_OK;
		}

		public void beforeWindowShown() { }
		public void afterWindowShown() { }
		public void beforeWindowHidden() { }
		public void afterWindowHidden() { }

		public void onFaderClick() { OnCloseClick(); }
	}
}
