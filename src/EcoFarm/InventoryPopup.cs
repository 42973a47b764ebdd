/*
 * Shows one inventory item in one of two modes: a Use mode for items with use or grow data, and a
 * Sell mode for everything else. Show stores the tutorial arrow state, looks up the library item
 * and picks the mode, then plays the "Show" animation. In Use mode a running booster disables the
 * Use button, and a coroutine refreshes the remaining time every second until it runs out. In Sell
 * mode the CurrentValue setter keeps the chosen quantity within range and refreshes the count
 * text, reward and buttons. The button handlers raise events carrying the stored item, and the
 * owning window reads CurrentValue and PointButtonUse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.library;
using com.evvidor.utils;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.missions;

namespace EcoFarm
{
	public class InventoryPopup : MonoBehaviour
	{
		public enum ArrowsEnum
		{
			None,
			Left,
			Right,
		}
		/// <summary>
		/// Selects which of _blockUse and _blockSell is visible, through the Mode setter.
		/// </summary>
		private enum ModeEnum
		{
			Use,
			Sell,
		}
		
		/// <summary>
		/// Each event is raised with the item from the last Show call and is skipped when it has no
		/// subscribers.
		/// </summary>
		public event Action<InventoryItem> UseItem;
		public event Action<InventoryItem> SellItem;
		public event Action<InventoryItem> SendItem;
		
		
		
		/// <summary>
		/// Button sell
		/// </summary>
		[SerializeField] public ButtonWithText _btnSell;
		/// <summary>
		/// Button send
		/// </summary>
		[SerializeField] public ButtonWithText _btnSend;
		/// <summary>
		/// Button use
		/// </summary>
		[SerializeField] public ButtonWithText _btnUse;
		[SerializeField] private Text _timeLeft;
		[SerializeField] private Text _title;
		/// <summary>
		/// Popups description
		/// </summary>
		[SerializeField] private Text _description;
		
		/// <summary>
		/// Items icon
		/// </summary>
		[SerializeField] private AssetIcon _itemIcon;
		/// <summary>
		/// Items count
		/// </summary>
		[SerializeField] private Text _itemCount;
		/// <summary>
		/// Items reward
		/// </summary>
		[SerializeField] private PriceElement _reward;
		/// <summary>
		/// Button Left
		/// </summary>
		[SerializeField] private Button _btnLeft;
		/// <summary>
		/// Button Right
		/// </summary>
		[SerializeField] private Button _btnRight;
		/// <summary>
		/// Arrow Left
		/// </summary>
		[SerializeField] private GameObject _arrowLeft;
		/// <summary>
		/// Arrow Right
		/// </summary>
		[SerializeField] private GameObject _arrowRight;
		/// <summary>
		/// Block Sell
		/// </summary>
		[SerializeField] private GameObject _blockSell;
		/// <summary>
		/// Block Use
		/// </summary>
		[SerializeField] private GameObject _blockUse;
		
		private ModeEnum _mode;
		
		/// <summary>
		/// Popups item
		/// </summary>
		private InventoryItem _inventoryItem;
		private LibraryItem _libraryItem;
		
		/// <summary>
		/// Recycle price of a single unit; the reward shown is this times _currentValue.
		/// </summary>
		private int _price;
		/// <summary>
		/// The player's resource count for the item, which is the upper bound for _currentValue.
		/// </summary>
		private int _maxValue;
		private int _currentValue;
		
		private bool _helpArrow;
		private MissionRequirement _helpMissionRequirement;
		
		/// <summary>
		/// The library item found here must not be null, because Show(LibraryItem) reads its title
		/// without a check.
		/// </summary>
		public void Show(InventoryItem inventoryItem, bool helpArrow, MissionRequirement helpMissionRequirement)
		{
			_inventoryItem = inventoryItem;
			_helpArrow = helpArrow;
			_helpMissionRequirement = helpMissionRequirement;
			
			LibraryItem libraryItem = Library.instance.getItemById(inventoryItem.libraryItemId);
			
			Show(libraryItem);
		}
		
		/// <summary>
		/// Stops the booster ticker and clears the tutorial state but leaves visibility alone; the
		/// caller deactivates the container.
		/// </summary>
		public void Hide()
		{
			StopAllCoroutines();
			_helpArrow = false;
			_helpMissionRequirement = null;
		}
		
		private void Show(LibraryItem libraryItem)
		{
			_btnUse.Title = BigFarmTexts.TXT_BTN_USE;
			_btnSell.Title = BigFarmTexts.TXT_RECYCLE_BTN_SELL;
			_btnSend.Title = BigFarmTexts.TXT_VEHICLES_SEND_BTN;
			
			_libraryItem = libraryItem;
			_title.text = _libraryItem.title;
			
			// An item with use or grow data always opens in Use mode, even if it could also be
			// recycled.
			if (_libraryItem.useData != null || _libraryItem.growData != null)
			{
				ShowUsable();
			}
			else
			{
				ShowForSale();
			}
			
			GetComponent<Animator>().SetTrigger("Show");
		}
		
		// Вызывается на анимации показа
		private void OnShowAnimationFinish()
		{
			if (_helpArrow)
			{
				// The arrow is obligatory only when a requirement was passed and its mission is a
				// tutorial.
				bool obligatory = _helpMissionRequirement != null && _helpMissionRequirement.mission.tutorial;
				Game.Facade.TutorialManager.TutorialArrow.ShowOnGui(_helpMissionRequirement, gameObject, TutorialArrow.TargetTypeEnum.INVENTORY_ITEM, obligatory, TutorialArrow.RotationEnum.Top);
			}
		}
		
		private void ShowUsable()
		{
			Mode = ModeEnum.Use;
			_description.text = _libraryItem.tooltip;
			// Use is allowed only once no booster time is left; otherwise the time label takes the
			// button's place.
			_btnUse.Interactable = GameController.instance.boostManager.getBoosterTimeLeft(_libraryItem.id) <= 0;
			_btnUse.gameObject.SetActive(_btnUse.Interactable);
			_timeLeft.gameObject.SetActive(!_btnUse.Interactable);
			if (!_btnUse.Interactable)
			{
				_timeLeft.text = Utils.secondsLeftToHuman3(GameController.instance.boostManager.getBoosterTimeLeft(_libraryItem.id));
				StartCoroutine(SecondsTicker());
			}
		}
		
		/// <summary>
		/// Waits before the first update, so the text set in ShowUsable stays for one second. After
		/// the loop, ShowUsable runs with no time left, which shows the Use button and starts no
		/// new ticker.
		/// </summary>
		private IEnumerator SecondsTicker()
		{
			double timeLeftValue = 0.0;
			do
			{
				yield return new WaitForSeconds(1);
				timeLeftValue = GameController.instance.boostManager.getBoosterTimeLeft(_libraryItem.id);
				_timeLeft.text = Utils.secondsLeftToHuman3(timeLeftValue);
			}
			while (timeLeftValue > 0);
			StopAllCoroutines();
			ShowUsable();
		}
		
		private void ShowForSale()
		{
			Mode = ModeEnum.Sell;
			_maxValue = _libraryItem == null ? 0 : GameController.instance.getResourceValue(_libraryItem.id);
			_price = (int)(_libraryItem == null ? 0 : _libraryItem.recyclePrice);
			
			// Defaults the quantity to everything the player owns.
			CurrentValue = _maxValue;
			
			_itemIcon.Load(_libraryItem);
			if (_libraryItem != null)
			{
				_btnSell.gameObject.SetActive(_libraryItem.canBeRecycledFromInventory);
				_btnSend.gameObject.SetActive(_libraryItem.transportable);
				// The reward is hidden when the item has no positive recycle price.
				if (_price > 0)
				{
					_reward.gameObject.SetActive(true);
				}
				else
				{
					_reward.gameObject.SetActive(false);
				}
			}
		}
		
		public int Price
		{
			get { return _price; }
		}
		
		public int CurrentValue
		{
			get
			{
				return _currentValue;
			}
			set
			{
				_currentValue = value;
				
				// Clamps to 1 first and to _maxValue second. With _maxValue 5, setting 7 gives 5
				// and setting 0 gives 1. With _maxValue 0 the result is 0, so Sell and Send become
				// non-interactable.
				if (_currentValue < 1)
				{
					_currentValue = 1;
				}
				if (_currentValue > _maxValue)
				{
					_currentValue = _maxValue;
				}
				
				_itemCount.text = string.Format("{0}/{1}", _currentValue, _maxValue);
				// For example, 3 units at price 15 show a reward of 45 coins.
				_reward.Initialize(new PriceVO("item_coin", (uint)(_currentValue * _price)), false);
				UpdateButtons();
			}
		}
		
		private void UpdateButtons()
		{
			// Each arrow button is disabled at its bound, so presses cannot push the value past
			// the clamp.
			_btnLeft.interactable = _currentValue > 1;
			_btnRight.interactable = _currentValue < _maxValue;
			_btnSend.Interactable = (_currentValue > 0);
			_btnSell.Interactable = (_currentValue > 0);
		}
		
		public ArrowsEnum Arrows
		{
			set
			{
				_arrowLeft.SetActive(value == ArrowsEnum.Left);
				_arrowRight.SetActive(value == ArrowsEnum.Right);
			}
		}
		
		/// <summary>
		/// Resets each arrow's local y to 0, then shifts it in world space. The window passes the
		/// negative of its upward correction, so if the popup rose by 20 the arrows drop by 20 and
		/// stay level with the item.
		/// </summary>
		public float ArrowsOffset
		{
			set
			{
				Vector3 delta = new Vector3(0, value);
				
				Vector3 ll = _arrowLeft.transform.localPosition;
				ll.y = 0;
				_arrowLeft.transform.localPosition = ll;
				_arrowLeft.transform.position += delta;
				
				Vector3 lr = _arrowRight.transform.localPosition;
				lr.y = 0;
				_arrowRight.transform.localPosition = lr;
				_arrowRight.transform.position += delta;
			}
		}
		
		private ModeEnum Mode
		{
			get { return _mode; }
			set
			{
				_mode = value;
				
				_blockUse.SetActive(value == ModeEnum.Use);
				_blockSell.SetActive(value == ModeEnum.Sell);
			}
		}
		
		public void HandlerSellClick()
		{
			if (SellItem != null)
			{
				SellItem(_inventoryItem);
			}
		}
		
		public void HandlerSendClick()
		{
			if (SendItem != null)
			{
				SendItem(_inventoryItem);
			}
		}
		
		public void HandlerUseClick()
		{
			if (UseItem != null)
			{
				UseItem(_inventoryItem);
			}
		}
		
		/// <summary>
		/// Delta is typically ±1, and the CurrentValue setter clamps the result.
		/// </summary>
		public void HandlerChangeCount(int delta)
		{
			CurrentValue += delta;
		}
		
		// Хак для тренировок. По координатам кнопки USE возникают тренировки.
		public Vector2 PointButtonUse
		{
			// Returns a world position with z dropped; PopupOnUseItem passes it to
			// UseInventoryObject.
			get { return _btnUse.transform.position; }
		}
	}
}
