/*
 * A small buy popup anchored next to a UI or world element, offering to purchase the units of an
 * item the player lacks. One Initialize variant prices a shop item by its shortfall against the
 * inventory. The booster variant takes the amount and price from a row of
 * BigFarmGlobals.BuyFertilizersTable. Both place the panel beside the anchor with
 * GetCorrectPosition, which toggles the side arrows. HandlerOkClick charges money or sends the
 * player to the bank, runs the callback and closes after a short delay. The cancel button becomes
 * usable only two seconds after the window is shown.
 */
using System.Collections;
using System.Collections.Generic;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.data;
using com.evvidor.windows;
using UnityEngine;
using UnityEngine.UI;
using com.evvidor.bigfarm.library;

namespace EcoFarm {
	public class QuickBuyItemPopup : MonoBehaviour, IWindow, WindowWithActions {
		/// <summary>
		/// Receives the price charged and the needed count after a successful purchase. This class
		/// ignores the returned bool.
		/// </summary>
		public delegate bool func(int price, int cnt);

		[SerializeField]
		private ButtonWithPriceSprite _button;
		[SerializeField]
		private Text _title;
		[SerializeField]
		private Transform _content;
		[SerializeField]
		private Transform _leftArrow;
		[SerializeField]
		private Transform _rightArrow;
		[SerializeField]
		private Text _cnt;
		[SerializeField]
		private AssetIcon _icon;
		[SerializeField]
		private Button _cancelTripButton;

		private QuickBuyItemPopup.func _callback;
		private int _price;
		private int _cntNeeded;
		/// <summary>
		/// The needed count minus what the inventory holds. It sets both the price and how many
		/// single purchases HandlerOkClick makes.
		/// </summary>
		private int _cntInsufficient;
		private string _itemId;
		private wtype _type;
		/// <summary>
		/// The BuyFertilizersTable row chosen in InitializeWithBooster and later passed to
		/// buyBoosters.
		/// </summary>
		private int _index;

		private enum wtype {
			SHOP_ITEM,
			FERTILIZER,
		}

		public void Initialize(string itemId, int cnt, func callback, Transform parentElement) {
			_type = wtype.SHOP_ITEM;
			_itemId = itemId;
			_cntNeeded = cnt;
			// Example: needing 8 while holding 3 gives 5 missing units.
			_cntInsufficient = _cntNeeded - (int)GameController.instance.playerSelf.inventory.getItemQty(_itemId);
			RefreshValues();

			_title.text = BigFarmTexts.TXT_SHOP_BTN_BUY;
			_cnt.color = Color.red;
			_button.Interactable = true;
			_icon.LoadByResourceId(itemId);

			float width = _content.GetComponent<RectTransform>().rect.width;

			_leftArrow.gameObject.SetActive(false);
			_rightArrow.gameObject.SetActive(false);

			// With a RectTransform anchor, the screen point comes from the rect centre and both
			// arrows are hidden again after placement. A world-space anchor is projected through
			// Camera.main and keeps the arrows that GetCorrectPosition chose. A null anchor leaves
			// the panel where it is.
			if (parentElement != null) {
				RectTransform pRect = parentElement.GetComponent<RectTransform>();
				if (pRect != null) {
					_content.transform.position = GetCorrectPosition(RectTransformToScreenSpace(pRect).center);
					_leftArrow.gameObject.SetActive(false);
					_rightArrow.gameObject.SetActive(false);
				} else {
					Vector3 parentElementPoint = Camera.main.WorldToScreenPoint(parentElement.transform.position);
					_content.transform.position = GetCorrectPosition(parentElementPoint);
				}
			}

			LibraryItem item = Library.instance.getItemById(_itemId);

			if (item.shopData != null) {
				// Unit cost times missing units. For example, a cost of 5 with 5 missing units
				// gives 25, in the currency of the first price argument. Without shop data, _price
				// keeps its previous value.
				_price = (int)(item.shopData.price.args[0].cnt * _cntInsufficient);
				_button.Price = new Vector<PriceVO>(new[] { new PriceVO(item.shopData.price.args[0].item, (uint)_price) });
			}
			
			this._callback = callback;

			// Stays disabled until EnableCancel, started from afterWindowShown, turns it on.
			_cancelTripButton.interactable = false;
		}

		public void InitializeWithBooster(string itemId, int index, func callback, Transform parentElement) {
			_type = wtype.FERTILIZER;
			_itemId = itemId;
			_index = index;
			// The table row supplies the amount as Key and the price as Value. _cntInsufficient is
			// not set on this path.
			_cntNeeded = BigFarmGlobals.BuyFertilizersTable[index].Key;
			_price = BigFarmGlobals.BuyFertilizersTable[index].Value;
			RefreshValues();
			
			_title.text = BigFarmTexts.TXT_SHOP_BTN_BUY;
			_cnt.color = Color.red;
			_button.Interactable = true;
			_icon.LoadByResourceId(itemId);

			float width = _content.GetComponent<RectTransform>().rect.width;

			_leftArrow.gameObject.SetActive(false);
			_rightArrow.gameObject.SetActive(false);

			if(parentElement != null) {
				RectTransform pRect = parentElement.GetComponent<RectTransform>();
				if (pRect != null) {
					_content.transform.position = GetCorrectPosition(RectTransformToScreenSpace(pRect).center);
					_leftArrow.gameObject.SetActive(false);
					_rightArrow.gameObject.SetActive(false);
				} else {
					Vector3 parentElementPoint = Camera.main.WorldToScreenPoint(parentElement.transform.position);
					_content.transform.position = GetCorrectPosition(parentElementPoint);
				}
			}

			LibraryItem item = Library.instance.getItemById(_itemId);

			if(item.shopData != null) {
				// The displayed price uses the table price paired with the currency of the item's
				// first shop price argument.
				_button.Price = new Vector<PriceVO>(new[] { new PriceVO(item.shopData.price.args[0].item, (uint)_price) });
			}

			this._callback = callback;

			_cancelTripButton.interactable = false;
		}

		private IEnumerator EnableCancel() {
			yield return new WaitForSeconds(2);
			_cancelTripButton.interactable = true;
		}

		/// <summary>
		/// Converts the panel size to screen pixels using the canvas scale factor. The panel then
		/// goes right of the target with the left arrow, or left of it with the right arrow when it
		/// would cross the right edge. Example: on a 1000-pixel screen, a 200-pixel panel and
		/// target x 100 give centre x 200 and the left arrow. Later checks clamp the panel to the
		/// edges, and any vertical clamp hides both arrows.
		/// </summary>
		private Vector3 GetCorrectPosition(Vector3 targetPos) {
			float scaleFactor = Game.Facade.UserInterface.GetComponent<Canvas>().scaleFactor;
			float width = _content.GetComponent<RectTransform>().rect.width * scaleFactor;
			float height = _content.GetComponent<RectTransform>().rect.height * scaleFactor;
			float screenW = Screen.width;
			float screenH = Screen.height;
			float cPosX = targetPos.x - width / 2;
			float cPosY = targetPos.y;

			if (targetPos.x + width / 2 <= screenW) {
				cPosX = targetPos.x + width / 2;
				_leftArrow.gameObject.SetActive(true);
			} else if (targetPos.x + width / 2 > screenW) {
				cPosX = targetPos.x - width / 2;
				_rightArrow.gameObject.SetActive(true);
			}

			if(cPosX - width / 2 < 0) {
				cPosX = width / 2;
				_rightArrow.gameObject.SetActive(false);
			}

			if(cPosX + width / 2 > screenW) {
				cPosX = targetPos.x - width / 2;
				_leftArrow.gameObject.SetActive(false);
				_rightArrow.gameObject.SetActive(true);
			}

			if(cPosY - height / 2 < 0) {
				cPosY = height / 2;
				_leftArrow.gameObject.SetActive(false);
				_rightArrow.gameObject.SetActive(false);
			}

			if(cPosY + height / 2 > screenH) {
				cPosY = screenH - height / 2;
				_leftArrow.gameObject.SetActive(false);
				_rightArrow.gameObject.SetActive(false);
			}
			
			return new Vector3(cPosX, cPosY);
		}

		private void RefreshValues() {
			// Shows the held and needed amounts, for example "3/8".
			_cnt.text = GameController.instance.playerSelf.inventory.getItemQty(_itemId).ToString() + "/" + _cntNeeded;
		}

		public void HandlerOkClick() {
			int money = GameController.instance.getResourceValue("item_money");

			if (money >= _price) {
				_button.Interactable = false;
				RefreshValues();

				LibraryItem item = Library.instance.getItemById(_itemId);
				if(_type == wtype.SHOP_ITEM) {
					// Each iteration buys one unit, so 5 missing units make 5 separate shop
					// purchases.
					for(int i = 0; i < _cntInsufficient; i++) {
						BigFarm.instance.handlerShopBuyItem(item, null, "finish_item");
					}
				} else if(_type == wtype.FERTILIZER) {
					GameController.instance.buyBoosters(_index);
				}
				
				if (_callback != null)
					_callback(this._price, _cntNeeded);

				// Invoke finds InvokeClose by its name, so renaming that method breaks the delayed
				// close.
				Invoke("InvokeClose", 0.3f);
				BigFarmSounds.instance.playCollectBuildingBonus();

				// After buying, the counter shows the needed amount in white.
				_cnt.text = _cntNeeded.ToString();
				_cnt.color = Color.white;
			} else {
				// When money falls short, every window closes and the bank opens on the money
				// resource.
				Game.Facade.WindowsManager.CloseAllWindows();
				Game.Facade.UserInterface.ShowBankWindow("item_money", null, false);
			}
		}

		private void InvokeClose() {
			Game.Facade.WindowsManager.CloseWindow();
		}

		public void beforeWindowShown() { }

		public void afterWindowShown() {
			GetComponent<Animator>().SetTrigger("Show");
			StartCoroutine(EnableCancel());
		}

		public void beforeWindowHidden() { }

		public void afterWindowHidden() { }

		public void onFaderClick() { Game.Facade.WindowsManager.CloseWindow(); }

		/// <summary>
		/// Builds a screen rect of the element's scaled size centred on its position, so .center
		/// returns transform.position.
		/// </summary>
		public static Rect RectTransformToScreenSpace(RectTransform transform) {
			Vector2 size = Vector2.Scale(transform.rect.size, transform.lossyScale);
			return new Rect((Vector2)transform.position - (size * 0.5f), size);
		}

		public void OnCancelClick() {
			Game.Facade.WindowsManager.CloseWindow();
			// The popup closes first. The item id is then passed as the cargo id of the trip to
			// cancel.
			GameController.instance.TryCancelTripByCargoId(_itemId);
		}
	}
}
