using System;
using System.Collections;
using System.Collections.Generic;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.@field;
using com.evvidor.bigfarm.gui;
using com.evvidor.bigfarm.library;
using com.evvidor.bigfarm.missions;
using com.evvidor.bigfarm.transport;
using com.evvidor.utils;
using com.evvidor.windows;
using EcoFarm.Core;
using flash.geom;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

namespace EcoFarm
{
	public class InventoryWindow : WindowWithCloseButton, IWindowFieldObjectUpgrade, WindowWithActions
	{
		
		public GameFieldObject GameFieldObject
		{
			get; private set;
		}
		
		#region Вкладки
		
		public const string TAB_MISC = "tab_misc";
		public const string TAB_BOOSTERS = "tab_boosters";
		public const string TAB_FIELD = "tab_field";
		public const string TAB_COLLECTION = "tab_collection";
		
		/// <summary>
		/// Misc object pane
		/// </summary>
		[SerializeField] private InventoryWindowPane _miscObjectsPane;
		/// <summary>
		/// The boosters pane.
		/// </summary>
		[SerializeField] private InventoryWindowPane _boostersPane;
		/// <summary>
		/// The collections pane.
		/// </summary>
		[SerializeField] private InventoryWindowPane _collectionsPane;
		/// <summary>
		/// Tabs
		/// </summary>
		[SerializeField] private ShopWindowTab[] _tabs;
		/// <summary>
		/// Кнопка улучшения склада
		/// </summary>
		[SerializeField] private ButtonWithText _upgradeButton;
		/// <summary>
		/// Попапы
		/// </summary>
		[SerializeField] private GameObject _popupContainer;
		[SerializeField] private InventoryPopup _popup;

		public override bool CanClose
		{
			get {
				// While a tutorial arrow blocks input the window may close only if that arrow is
				// suspended.
				return !Game.Facade.TutorialManager.BlockedByTutorialArrow || Game.Facade.TutorialManager.TutorialArrow.Suspended;
			}
		}

		private ShopWindowTab _currentTab;
		private InventoryWindowPane _currentPane;

		private Dictionary<string, InventoryWindowPane> _panes;
		#endregion
		
		#region Поля для переключения на аккордион

		[HideInInspector] public string NavToTab;

		[HideInInspector] public MissionRequirement NavMissionRequirement;

		[HideInInspector] public string NavItemId;

		[HideInInspector] public bool NavShowArrow;

		#endregion
		
		private bool _collectionsWarningShown;
		
		#region WindowWithActions
		
		public void Initialize()
		{
			// Setup runs once, keyed on _panes being null; later calls only refresh the warehouse
			// upgrade button.
			if (_panes == null)
			{
				_popupContainer.SetActive(false);
				
				_popup.SellItem += PopupOnSellItem;
				_popup.SendItem += PopupOnSendItem;
				_popup.UseItem += PopupOnUseItem;
				
				foreach (ShopWindowTab tab in _tabs)
				{
					tab.Click += HandlerTabClick;
				}
				
				_miscObjectsPane.Type = TAB_MISC;
				_boostersPane.Type = TAB_BOOSTERS;
				_collectionsPane.Type = TAB_COLLECTION;

				_miscObjectsPane.Initialize(InventoryItemClick, false);
				_boostersPane.Initialize(InventoryItemClick, false);
				// The collections pane gets no click handler, so its items open no popup.
				_collectionsPane.Initialize(null, true);
				
				_panes = new Dictionary<string, InventoryWindowPane>()
				{
					{TAB_MISC, _miscObjectsPane},
					{TAB_BOOSTERS, _boostersPane},
					{TAB_COLLECTION, _collectionsPane},
				};
				
				_collectionsWarningShown = false;
				// Selects the first tab after _panes exists, since HandlerTabClick reads it.
				HandlerTabClick(_tabs[0]);
			}
			
			// Кнопка улучшения склада
			_upgradeButton.Title = BigFarmTexts.TXT_UPGRADE_BTN;
			GameFieldObject = FindWarehouse();
			// Upgrade is offered only when a warehouse exists, has a next level (child_id) and is
			// in READY state.
			_upgradeButton.gameObject.SetActive(GameFieldObject != null && GameFieldObject.libraryItem.child_id != null && GameFieldObject.buildingData.state == GameFieldObject.FieldElementState.READY);
		}

		/// <summary>
		/// Реакция на клик по вкладке
		/// </summary>
		/// <param name="src">Src.</param>
		public void HandlerTabClick(WindowTab src)
		{
			// With an active, non-suspended arrow, tab switching is refused if the arrow blocks
			// input; otherwise pending tutorial events are aborted.
			if (!Game.Facade.TutorialManager.TutorialArrow.Suspended)
			{
				if (!Game.Facade.TutorialManager.BlockedByTutorialArrow)
				{
					// Если пользоваетель кликнул мимо окна, в то время как обучалка показывала стрелку, то мы их убили, что бы они не мешали дальше
					Game.Facade.TutorialManager.AbortCurrentTutorialEvents();
				}
				else
				{
					// Если окно получило фокус и для этого окна показывается стрелка, то нельзя позволять куда-то там переключаться
					return;
				}
			}
			
			ShopWindowTab tab = (src as ShopWindowTab);
			_miscObjectsPane.gameObject.SetActive(tab.Type == TAB_MISC);
			_boostersPane.gameObject.SetActive(tab.Type == TAB_BOOSTERS);
			_collectionsPane.gameObject.SetActive(tab.Type == TAB_COLLECTION);

			if (_currentPane != null)
			{
				_currentPane.Clear();
			}

			// Throws if the tab's Type is not a key in _panes; TAB_FIELD has no pane here.
			_currentPane = _panes[tab.Type];
			
			if (_currentTab != null)
			{
				_currentTab.Selected = false;
			}
			_currentTab = tab;
			_currentTab.Selected = true;

			Refresh();
			
			// The collections warning is shown at most once per window setup.
			if (!_collectionsWarningShown && _currentPane == _collectionsPane)
			{
				Game.Facade.UserInterface.ShowMessageWindow(string.Empty, BigFarmTexts.TXT_COLLECTIONS_DISABLE_WARNING, NPC.SECRETARY);
				_collectionsWarningShown = true;
			}
		}
		
		// Вызывается перед окном
		public void beforeWindowShown()
		{
			_popupContainer.SetActive(false);
			Refresh();
		}
		
		// Вызывается после окна
		public void afterWindowShown()
		{
			if (NavShowArrow)
			{
				ShowHelpArrow(NavMissionRequirement, NavItemId, NavToTab);
				
				// Navigation fields are reset after use so a later open does not repeat the arrow.
				NavMissionRequirement = null;
				NavItemId = string.Empty;
				NavToTab = string.Empty;
				NavShowArrow = false;
			}
			else
			{
				// Если стрелка не назначена, но есть отложенный обучения для данного окошка, то запускаем его после открытия окна
				Game.Facade.TutorialManager.UpdateSuspendedArrow();
			}
		}
		
		// Вызывается перед окном
		public void beforeWindowHidden()
		{
			if (Game.Facade.UserInterface.TutorialArrow.Visible)
			{
				// Only arrows pointing into this window are killed on hide; arrows elsewhere
				// remain.
				if (Game.Facade.UserInterface.TutorialArrow.TargetType == TutorialArrow.TargetTypeEnum.INVENTORY_ITEM || Game.Facade.UserInterface.TutorialArrow.TargetType == TutorialArrow.TargetTypeEnum.COLLECTION_ITEM)
				{
					Game.Facade.UserInterface.TutorialArrow.Kill();
				}
			}
		}
		
		// Вызывается после окна
		public void afterWindowHidden()
		{
		}
		
		public void onFaderClick()
		{
		}
		
		#endregion
		
		/// <summary>
		/// Обновление
		/// </summary>
		public void Refresh()
		{
			// Refresh needs _currentPane, so it must not run before Initialize has selected a tab.
			_currentPane.Clear();
			
			Inventory inventory = GameController.instance.playerSelf.inventory;
			List<InventoryItem> items = inventory.Items;
			foreach (InventoryItem inventoryItem in items)
			{
				LibraryItem libraryItem = Library.instance.getItemById(inventoryItem.libraryItemId);
				// System items and collection elements are never listed.
				if (libraryItem == null || libraryItem.system > 0)
				{
					continue;
				}

				if (libraryItem.elementOfCollection != null)
				{
					continue;
				}

				// A booster with zero quantity is still listed while its effect is running, so its
				// countdown can be seen.
				bool needAdd = !inventoryItem.hidden &&
					(inventoryItem.qty > 0 || (BoostManager.checkItemIsBooster(inventoryItem.libraryItemId) && GameController.instance.boostManager.getBoosterTimeLeft(inventoryItem.libraryItemId) > 0));
				if (!needAdd)
				{
					continue;
				}
				
				string tab = checkTabForItem(libraryItem);
				if (tab == _currentTab.Type)
				{
					_currentPane.AddItem(inventoryItem);
				}
			}

			if (_currentPane.Type == TAB_COLLECTION)
			{
				_collectionsPane.SetItems(Library.instance.collections.args);
			}

			Title = GetWindowTitle(_currentPane.Type);
		}
		
		/// <summary>
		/// Вкладка в инвентаре для предмета
		/// </summary>
		/// <returns>The tab for item.</returns>
		/// <param name="libItem">Lib item.</param>
		private string checkTabForItem(LibraryItem libItem)
		{
			if (libItem == null) 
			{
				return null;
			}
			
			// Negative warehouse2Capacity is checked first and routes the item to TAB_FIELD, ahead
			// of the boosters and collection checks.
			if (libItem.modifierData != null && libItem.modifierData.warehouse2Capacity < 0)
			{
				return TAB_FIELD;
			}
			
			if (libItem.shopData != null && libItem.shopData.tabSpecial > 0)
			{
				return TAB_BOOSTERS;
			}

			if (libItem.collectionData != null)
			{
				return TAB_COLLECTION;
			}

			return TAB_MISC;
		}
		
		private string GetWindowTitle(string tab)
		{
			switch (tab)
			{
				case TAB_COLLECTION:
					return BigFarmTexts.TXT_COLLECTIONS_TITLE;
				case TAB_BOOSTERS:
					return BigFarmTexts.TXT_SHOP_TAB_BOOSTERS;
				case TAB_FIELD:
					return BigFarmTexts.TXT_SHOP_TAB_DECOR;
				case TAB_MISC:
					// The misc tab is titled by the warehouse's name when one is found.
					return GameFieldObject != null ? GameFieldObject.libraryItem.title : BigFarmTexts.TXT_INVENTORY_TITLE;
			}
			return string.Empty;
		}
		
		#region Поиск склада
		private static GameFieldObject FindWarehouse()
		{
			LibraryItem warehouseItem = Library.instance.Warehouse;
			if (warehouseItem == null)
			{
				Debug.LogError("Warehouse not found");
				return null;
			}
			
			return CollectionsUtils.GetFirstGameFieldObject(warehouseItem);
		}
		#endregion
		
		#region Обработка попапа
		
		private IEnumerator OnListScrolledToItem(InventoryWindowItem inventoryItem)
		{
			// Waits until the end of the frame so the scroll from ScrollToItem is applied before
			// the popup takes the item's position.
			yield return new WaitForEndOfFrame();
			
			// Если стрелка пользователя ждет нажатия на эту кнопку, то нужно его синхронизировать с попапом для пущей важности
			bool helpArrow = false;
			MissionRequirement missionRequirement = null;
			if (Game.Facade.TutorialManager.TutorialArrow.Suspended)
			{
				helpArrow = true;
				missionRequirement = Game.Facade.TutorialManager.TutorialArrow.Requirement;
			}
			
			_popupContainer.SetActive(true);
			_popup.Show(inventoryItem.InventoryItem, helpArrow, missionRequirement);
			
			_popup.transform.position = inventoryItem.transform.position;
			// The popup is shifted by its width / 1.7 toward the window centre, e.g. 340 wide
			// moves by 200; the arrow points back at the item.
			Vector3 offset = new Vector3(((RectTransform)_popup.transform).sizeDelta.x / 1.7f, 0);
			if (_popup.transform.localPosition.x > 0)
			{
				_popup.transform.localPosition -= offset;
				_popup.Arrows = InventoryPopup.ArrowsEnum.Right;
			}
			else
			{
				_popup.transform.localPosition += offset;
				_popup.Arrows = InventoryPopup.ArrowsEnum.Left;
			}
			
			// Корректируем позицию по Y
			Rect rectPopup = (_popup.transform as RectTransform).rect;
			Vector3 min3Popup = _popup.transform.TransformPoint(new Vector3(rectPopup.xMin, rectPopup.yMin));
			Rect rectContainer = (_popupContainer.transform as RectTransform).rect;
			Vector3 min3Container = _popupContainer.transform.TransformPoint(new Vector3(rectContainer.xMin, rectContainer.yMin));
			offset = Vector3.zero;
			
			// Контейнер выходит за окно попапа по y
			if (min3Popup.y < min3Container.y)
			{
				offset.y = min3Container.y - min3Popup.y;
				_popup.transform.position += offset;
			}
			
			_popup.ArrowsOffset = offset.y * -1;
		}
		
		private void InventoryItemClick(InventoryWindowItem inventoryItem)
		{
			LibraryItem libraryItem = Library.instance.getItemById(inventoryItem.InventoryItem.libraryItemId);
			
			// Предотвращаем нажатие в окне во время отображения обучалки
			if (!Game.Facade.TargetChecker.Check(libraryItem, TutorialArrow.TargetTypeEnum.INVENTORY_ITEM))
			{
				return;
			}

			_currentPane.ScrollToItem(libraryItem);
			StartCoroutine(OnListScrolledToItem(inventoryItem));
		}
		
		public void HandlerPopupMissClick()
		{
			// В обучалке не позволяем закрывать попап
			if (Game.Facade.TutorialManager.BlockedByTutorialArrow)
			{
				return;
			}
			
			// Если обучалку разрешили закрывать окна, значит она наверняка висит
			Game.Facade.TutorialManager.AbortCurrentTutorialEvents();
			
			_popup.Hide();
			_popupContainer.SetActive(false);
			
			// Взаимодействие через эффецты
			EffectFactoryItem effect = EffectFactory.Instance.DustEffect;
			effect.transform.SetParent(transform, false);
			effect.GetComponent<DustEffect>().Show();
			effect.transform.position = _popup.transform.position;
			effect.transform.localScale = new Vector3(0.5f, 0.5f);
		}
		
		private void PopupOnUseItem(InventoryItem item)
		{
			// Предотвращаем нажатие в окне во время отображения обучалки
			if (!Game.Facade.TargetChecker.Check(TutorialArrow.TargetTypeEnum.INVENTORY_ITEM))
			{
				return;
			}
			
			BigFarmSounds.instance.playClick();
			BigFarmGUI.instance.kill();
			// Use is requested only when at least one unit is stored; the popup still closes
			// either way.
			if (GameController.instance.getResourceValue(item.id) >= 1)
			{
				GameController.instance.UseInventoryObject(Library.instance.getItemById(item.libraryItemId), _popup.PointButtonUse);
			}
			_popupContainer.SetActive(false);
			Refresh();
		}
		
		private void PopupOnSendItem(InventoryItem item)
		{
			// Предотвращаем нажатие в окне во время отображения обучалки
			if (!Game.Facade.TargetChecker.Check(TutorialArrow.TargetTypeEnum.INVENTORY_ITEM))
			{
				return;
			}
			
			BigFarmSounds.instance.playClick();
			BigFarmGUI.instance.kill();
			
			// The inventory window is closed before the trips window opens for the first trip that
			// can take this cargo.
			OnCloseClick();
			
			_popupContainer.SetActive(false);
			
			TripVO availableTrip = TransportManager.instance.getAvailableTripByCargoId(item.libraryItemId);

			BigFarmGUI.instance.openTripsWindow(availableTrip, true, null, "trips");
		}
		
		private void PopupOnSellItem(InventoryItem item)
		{
			// Предотвращаем нажатие в окне во время отображения обучалки
			if (!Game.Facade.TargetChecker.Check(TutorialArrow.TargetTypeEnum.INVENTORY_ITEM))
			{
				return;
			}
			
			Point where;
			Vector3 p = _popup._btnSell.gameObject.transform.position;
			where = new Point(p.x, _popup._btnSell.gameObject.transform.position.y);
			// The amount sold is the count chosen in the popup; the sell button position is the
			// origin for the coin effect.
			int quantity = _popup.CurrentValue;
			LibraryItem libItem = Library.instance.getItemById(item.libraryItemId);
			GameController.instance.recycleObject(libItem, quantity, where);
			_popupContainer.SetActive(false);
			Refresh();
			Game.Facade.WindowsManager.CloseWindow();
		}
		#endregion
		
		/// <summary>
		/// Нажата кнопка улучшения склада
		/// </summary>
		public void UpgradeClickHandler()
		{
			// Предотвращаем нажатие в окне во время отображения обучалки
			if (!Game.Facade.TargetChecker.Check(TutorialArrow.TargetTypeEnum.BuildingUpgradeButton))
			{
				return;
			}
			
			Game.Facade.WindowsManager.CloseWindow();
			GameController.instance.onUpgradeBuildingClicked(GameFieldObject);
		}
		
		/// <summary>
		/// Отображает помощь на кнопке перехода на экран улучшения здания
		/// </summary>
		/// <param name="requirement">Требоание к миссии для обквеста</param>
		/// <param name="obligatory">Если true - то нельзя позволить игроку тыкать мимо стрелки, надо заставить использовать кнопку</param>
		public void ShowHelpOnUpgradeButton(MissionRequirement requirement, bool obligatory)
		{
			Game.Facade.UserInterface.TutorialArrow.ShowOnGui(requirement, _upgradeButton.gameObject, TutorialArrow.TargetTypeEnum.BuildingUpgradeButton, obligatory, TutorialArrow.RotationEnum.Left, GameFieldObject);
		}
		
		/// <summary>
		/// Переключить на таб
		/// </summary>
		/// <param name="tab"></param>
		public void SwitchTab(string tab)
		{
			// Does nothing when the tab is already current or no tab has that Type.
			if (_currentTab.Type != tab)
			{
				foreach (ShopWindowTab shopTab in _tabs)
				{
					if (shopTab.Type.Equals(tab))
					{
						HandlerTabClick(shopTab);
						break;
					}
				}
			}
		}
		
		/// <summary>
		/// Помощь с прогоном по миссии
		/// </summary>
		public void ShowHelpArrow(MissionRequirement requirement, String itemId, string tab)
		{
			LibraryItem libraryItem = Library.instance.getItemById(itemId);
			bool obligatory = requirement != null && requirement.obligatory;
			
			// Without an explicit tab, the item's own tab is chosen with the same rules used for
			// listing.
			if (string.IsNullOrEmpty(tab) && libraryItem != null)
			{
				tab = checkTabForItem(libraryItem);
			}
			
			if (!string.IsNullOrEmpty(tab))
			{
				SwitchTab(tab);
			}
			
			// В окне вызываем FCU, что бы сделать инициализацию еще до в update до вычисления позиций
			Canvas.ForceUpdateCanvases();
			
			// Отображаем кнопку
			if (libraryItem != null)
			{
				// Ищем кнопку в списке
				GameObject item = _currentPane.ScrollToItem(libraryItem);
				ScrollRect scrollRect = _currentPane.ListScrollRect;

				// Collection items get no scroll arrow here.
				if (item != null && scrollRect != null && _currentPane.Type != TAB_COLLECTION)
				{
					TutorialArrow.RotationEnum rotation = TutorialArrow.RotationEnum.Top;
					Vector3 scrollTo = scrollRect.content.transform.InverseTransformPoint(TutorialArrow.GetPosition(item.transform as RectTransform, rotation));
					// хак для периодического подскакивания стрелок тренировок при показе из списка
					scrollTo.y = scrollTo.y - 1;
					Game.Facade.UserInterface.TutorialArrow.ShowOnScrollRect(requirement, scrollRect, scrollTo, TutorialArrow.TargetTypeEnum.INVENTORY_ITEM, obligatory, rotation, libraryItem);
				}
			}
		}
		
		public void OnScrollButtonClick()
		{
		}
	}
}
