/*
 * Shows the result of a completed purchase: the main product plus at most as many extra items as
 * there are PriceElement placeholders in _additionalProducts. Initialize stores the data it
 * displays. HandlerOkClick later reads the same fields to spawn bonuses from each shown element's
 * screen position before closing, so Initialize must run before the OK button is used.
 */
using System.Collections.Generic;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.library;
using com.evvidor.windows;
using EcoFarm.Billing;
using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm {
	public class PurchaseCompleteWindow2 : WindowWithCloseButton, WindowWithActions {
		[SerializeField]
		private Text _message;
		[SerializeField]
		private PriceElement _price;
		[SerializeField]
		private Text _thankYou;
		[SerializeField]
		private GameObject _additionalProductsSection;
		[SerializeField]
		private ButtonWithText _okButton;
		[SerializeField]
		private PriceElement[] _additionalProducts;

		/// <summary>
		/// Kept from Initialize so that HandlerOkClick grants exactly what was displayed.
		/// </summary>
		private PriceVO _product;
		private List<PriceVO> _additionalProductsData;

		public void Initialize(IBillingProduct product, PaymentVO payment) {
			PriceVO priceVO = new PriceVO(payment.itemId, payment.total);
			// A null product yields no extra items, which the other overload handles the same way
			// as an empty list.
			List<PriceVO> additionalProductsData = product != null ? product.ProductConfig.AdditionalItems : null;

			Initialize(priceVO, additionalProductsData);
		}

		public void Initialize(
			PriceVO product,
			List<PriceVO> additionalProductsData
		) {
			_product = product;
			_additionalProductsData = additionalProductsData;

			Title = BigFarmTexts.TXT_PURCHASE_COMPLETE_TITLE;

			_thankYou.text = BigFarmTexts.TXT_PURCHASE_COMPLETE_THANK;
			_message.text = BigFarmTexts.TXT_PURCHASE_COMPLETE_THANKYOU;
			_okButton.Title = BigFarmTexts.TXT_BTN_OK;
			_additionalProductsSection.SetActive(false);
			// Every placeholder is hidden first, so none stays visible from an earlier call.
			foreach(var additionalProduct in _additionalProducts) additionalProduct.gameObject.SetActive(false);
			_price.Initialize(product, false);

			if(additionalProductsData != null && additionalProductsData.Count > 0) {
				_additionalProductsSection.SetActive(true);
				int i = 0;
				foreach(var itemData in additionalProductsData) {
					// Extras beyond the placeholder count are dropped with a warning. For example,
					// 3 items and 2 placeholders show only the first two.
					if(i >= _additionalProducts.Length) {
						Debug.LogWarning("Too much additional products, there is no more placeholders.");
						break;
					}
					_additionalProducts[i].gameObject.SetActive(true);
					_additionalProducts[i].Initialize(itemData, true);
					i++;
				}
			}
		}

		public void beforeWindowShown() { }
		public void afterWindowShown() { }
		public void beforeWindowHidden() { }
		public void afterWindowHidden() { }

		public void onFaderClick() { OnCloseClick(); }

		public void HandlerOkClick() {
			BonusManager bonusManager = Game.Facade.BonusManager;
			// The main bonus starts at the main price element. Each extra starts at the
			// placeholder that displayed it, matched by index.
			bonusManager.GenerateBonusFromGUI(_product.item, _product.cnt, _price.transform.position, true);
			if(_additionalProductsData != null) {
				for(int i = 0; i < (_additionalProductsData?.Count ?? 0); i++) {
					// This uses the same cap as Initialize, so the third of 3 items over 2
					// placeholders is never granted.
					if(i >= _additionalProducts.Length) {
						Debug.LogWarning("Too much additional products, there is no more placeholders.");
						break;
					}
					PriceVO priceVO = _additionalProductsData[i];
					PriceElement priceElement = _additionalProducts[i];
					bonusManager.GenerateBonusFromGUI(priceVO.item, priceVO.cnt, priceElement.transform.position, false);
				}
			}
			OnCloseClick();
		}
	}
}
