/*
 * A refill popup for the oil resource, anchored beside a UI or world element, that sells the
 * missing oil for money priced by the shortfall. Initialize reads the current and maximum oil and
 * fills the slider, text and price. Once the window is shown, LocalUpdate polls the oil level
 * every second and closes the window when the tank is full. HandlerOkClick grants the missing oil
 * as a bonus starting at the slider, reports the price and amount through the callback and closes
 * after 0.3 seconds. When money is short, it opens the bank instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.data;
using com.evvidor.windows;
using UnityEngine;
using UnityEngine.UI;
using com.evvidor.bigfarm.library;

namespace EcoFarm {
	public class RefillOilPopup : MonoBehaviour, IWindow, WindowWithActions {
		public delegate bool func(int price, int cnt);

		[SerializeField]
		private Slider _slider;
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
		private Text _fuelLevel;

		private RefillOilPopup.func _callback;
		private int _price;
		private int max;
		private int curr;

		/// <summary>
		/// A minimum capacity requested by the caller. RefreshValues uses it whenever it exceeds
		/// the refiller's own maximum.
		/// </summary>
		private uint required;

		/// <summary>
		/// Prices by missing units: index n-1 holds the price for n units, covering 1 to 30 units.
		/// GetPrice extends the pricing beyond that range.
		/// </summary>
		private static int[] _priceArray = new int[30] {
			1, 1, 2, 2, 3,
			3, 3, 4, 4, 4,
			4, 4, 5, 6, 6,
			6, 7, 7, 7, 8,
			8, 8, 9, 9, 10,
			10, 10, 10, 10, 10
		};

		public void Initialize(func callback, Transform parentElement, uint requiredValue) {
			required = requiredValue;
			RefreshValues();

			_title.text = LocalTexts.Refill;
			_fuelLevel.text = curr + "/" + max;
			_button.Interactable = true;

			float width = _content.GetComponent<RectTransform>().rect.width;

			_leftArrow.gameObject.SetActive(false);
			_rightArrow.gameObject.SetActive(false);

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

			_slider.minValue = 0;
			_slider.maxValue = 1;
			// The fraction filled. For example, 30 of 50 gives 0.6.
			_slider.value = (float)curr / (float)max;

			_price = GetPrice(max, curr);
			_button.Price = new Vector<PriceVO>(new[] { new PriceVO("item_money", (uint)_price) });
			
			this._callback = callback;
		}

		/// <summary>
		/// Repeats every second until curr equals max. _price keeps the value set in Initialize;
		/// only the counts are re-read.
		/// </summary>
		private IEnumerator LocalUpdate() {
			while(true) {
				RefreshValues();
				_fuelLevel.text = curr + "/" + max;
				_button.Price = new Vector<PriceVO>(new[] { new PriceVO("item_money", (uint)_price) });

				if (curr == max) {
					Game.Facade.WindowsManager.CloseWindow();
					StopAllCoroutines();
					break;
				} else {
					yield return new WaitForSeconds(1.0f);
				}
			}
		}

		/// <summary>
		/// The panel goes on the side of the target that faces the screen centre. It is offset by
		/// half its width plus the arrow width, with the near-side arrow pointing back at the
		/// target. Example: a target at x 800 on a 1000-pixel screen puts the panel to its left
		/// with the right arrow. Vertical clamping hides both arrows.
		/// </summary>
		private Vector3 GetCorrectPosition(Vector3 targetPos) {
			float scaleFactor = Game.Facade.UserInterface.GetComponent<Canvas>().scaleFactor;
			var rect = (_content as RectTransform);
			float width = rect.rect.width * scaleFactor;
			float height = rect.rect.height * scaleFactor;
			float screenW = Screen.width;
			float screenH = Screen.height;
			float cPosX = targetPos.x;
			float cPosY = targetPos.y;

			if (targetPos.x > screenW * 0.5f) {
				_rightArrow.gameObject.SetActive(true);
				_leftArrow.gameObject.SetActive(false);
				cPosX -= width * 0.5f + (_rightArrow as RectTransform).rect.width * scaleFactor;
			}
			else {
				_rightArrow.gameObject.SetActive(false);
				_leftArrow.gameObject.SetActive(true);
				cPosX += width * 0.5f + (_leftArrow as RectTransform).rect.width * scaleFactor;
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
			curr = GameController.instance.getResourceValue("item_oil");
			// max is at least required, so a caller can request more than the refiller's capacity.
			max = (int)Math.Max(GameController.instance.OilRefiller.MaxValue, required);
		}

		public void HandlerOkClick() {
			int money = GameController.instance.getResourceValue("item_money");

			if (money >= _price) {
				_button.Interactable = false;
				// Re-read so that the granted amount and the callback use the level at the moment
				// of the click.
				RefreshValues();

				GetComponent<Animator>().SetTrigger("Refill");
				_fuelLevel.text = max + "/" + max;
				// The bonus holds max - curr oil, the amount that fills the tank.
				EcoFarm.Core.Singleton<BonusManager>.Instance.GenerateBonuses(
					new Vector<PriceVO>(new[] { new PriceVO("item_oil", (uint)max - (uint)curr) }),
					_slider.transform.position,
					false, true, 1, true
				);

				if (_callback != null)
					_callback(this._price, (max - curr));

				// Invoke locates InvokeClose by its name, so renaming that method breaks the
				// delayed close.
				Invoke("InvokeClose", 0.3f);
				BigFarmSounds.instance.playBuyOil();
			} else {
				Game.Facade.WindowsManager.CloseAllWindows();
				Game.Facade.UserInterface.ShowBankWindow("item_money", null, false);
			}
		}

		private void InvokeClose() {
			Game.Facade.WindowsManager.CloseWindow();
		}

		/// <summary>
		/// Up to 30 missing units read the table. Beyond that, each started group of 3 units adds 1
		/// to 10. Example: max 100 and curr 90 give 10 missing units, index 9 and price 4, while 40
		/// missing units give 10 + ceil(10/3) = 14.
		/// </summary>
		private int GetPrice(int max, int curr) {
			if((max - curr) <= _priceArray.Length)
				return _priceArray[max - curr - 1];

			return 10 + (int)Math.Ceiling((float)(max - curr - 30) / 3f);
		}

		public void beforeWindowShown() { }

		public void afterWindowShown() {
			GetComponent<Animator>().SetTrigger("Show");
			// The polling coroutine starts only once the window is shown.
			StartCoroutine(LocalUpdate());
		}

		public void beforeWindowHidden() { }

		public void afterWindowHidden() { }

		public void onFaderClick() { Game.Facade.WindowsManager.CloseWindow(); }

		public static Rect RectTransformToScreenSpace(RectTransform transform) {
			Vector2 size = Vector2.Scale(transform.rect.size, transform.lossyScale);
			return new Rect((Vector2)transform.position - (size * 0.5f), size);
		}
	}
}
