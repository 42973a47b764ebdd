/*
 * Shows the shop as a horizontally scrolling strip of library items for the chosen tab, with an
 * info panel for the selected item, and passes buy, use and bank clicks on to game services.
 * Setting SelectedTab returns every pooled plate, refills _itemsOnTab (or lays out warehouse
 * slots), then calls OnScrollChanged, which recycles a few plates so that only the visible range
 * plus two spares exist. Setting SelectedLibraryItem rebuilds the info icons and the buy and use
 * buttons. The Initialize overloads store a navigation request in the Nav fields. NavigateTo, run
 * from beforeWindowShown, carries out that request once and then clears it. While a tutorial arrow
 * blocks input, the IsClickTargetCorrect overloads and TargetChecker decide which clicks go
 * through.
 */
using System;
using System.Collections.Generic;
using EcoFarm.Core;
using UnityEngine;
using UnityEngine.UI;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.@field;
using com.evvidor.bigfarm.missions;
using com.evvidor.bigfarm.library;
using com.evvidor.bigfarm.transport;
using com.evvidor.social;
using com.evvidor.utils;
using com.evvidor.windows;
using flash.geom;
using Debug = UnityEngine.Debug;

namespace EcoFarm
{
	public class ShopWindow : WindowWithCloseButton, WindowWithActions
	{
		/// <summary>
		/// These values are compared with ShopWindowTab.name, so each must equal the object name of
		/// one entry in _tabs for GetTabByName and the SelectedTab setter to find it.
		/// </summary>
		public const string TabWarehouse = "warehouse";
		public const string TabHouses = "houses";
		public const string TabProduction = "production";
		public const string TabCommerce = "commerce";
		public const string TabFarm = "farm";
		public const string TabTransport = "transport";
		public const string TabElectricity = "electricity";
		public const string TabMunicipal = "municipal";
		public const string TabDecor = "decoration";
		public const string TabMisc = "misc";
		public const string TabSpecial = "special";

		#region Events

		/// <summary>
		/// Raised at the end of OnBankClick, after the bank window has been opened.
		/// </summary>
		public event Action BankClick;
		/// <summary>
		/// Raised after every buy attempt that passes the tutorial and garage checks, whether or
		/// not handlerShopBuyItem reported success.
		/// </summary>
		public event Action<LibraryItem> BuyClick;
		public event Action<LibraryItem> UseClick;

		#endregion

		[SerializeField] private ShopWindowItem _itemPrefab;

		[SerializeField] private ShopWindowItemEmpty _emptySlotPrefab;

		[SerializeField] private ShopWindowItemBuySlot _buySlotPrefab;

		[SerializeField] private ShopWindowInfoIcon _infoIconPrefab;

		/// <summary>
		/// GetTabByName falls back to index 1 for unknown names, so this array needs at least two
		/// entries.
		/// </summary>
		[SerializeField] private ShopWindowTab[] _tabs;

		[SerializeField] private ScrollRect _listScrollRect;
		[SerializeField] private CustomLayoutGroup _layoutGroup;
		/// <summary>
		/// Holds the recycled plates; OnScrollChanged keeps child i showing item minIndex + i, and
		/// the warehouse tab places its plates here directly.
		/// </summary>
		[SerializeField] private Transform _listContainer;
		/// <summary>
		/// Parent for the pooled objects of all four caches while they are not in use.
		/// </summary>
		[SerializeField] private Transform _itemsCacheContainer;

		[SerializeField] private Text _infoText;
		[SerializeField] private GameObject _infoBlock;
		[SerializeField] private Text _infoProduceText;
		[SerializeField] private Text _infoRequireText;
		[SerializeField] private Transform _infoProduceContainer;
		[SerializeField] private Transform _infoRequireContainer;

		[SerializeField] private ButtonWithText _buyButton;
		[SerializeField] private ButtonWithText _useButton;

		[SerializeField] private Text _coinsText;
		[SerializeField] private Text _realText;
		[SerializeField] private Text _oilText;
		[SerializeField] private Animator _oilIconAnimator;

		[Header("Gui Icons (for flying bonuses)")]
		[SerializeField] public RectTransform CoinIcon;
		[SerializeField] public RectTransform RealIcon;
		[SerializeField] public RectTransform OilIcon;

		/// <summary>
		/// Created once in Initialize; a non-null _itemsCache is what marks the window as already
		/// initialized.
		/// </summary>
		private Cache<ShopWindowItem> _itemsCache;
		private Cache<ShopWindowItemEmpty> _emptySlotsCache;
		private Cache<ShopWindowItemBuySlot> _buySlotCache;

		private Cache<ShopWindowInfoIcon> _infoIconsCache;

		private ShopWindowTab _selectedTab;
		private LibraryItem _selectedLibraryItem;
		private ShopWindowItem _selectedItem;

		/// <summary>
		/// Viewport width seen on the last relayout; a change forces OnScrollChanged to run even if
		/// the first index stays the same.
		/// </summary>
		private float _scrollRectWidthPrev = 0;
		/// <summary>
		/// First visible item index from the last relayout; the SelectedTab setter sets it to
		/// int.MinValue so the next pass always runs and skips the sibling rotation.
		/// </summary>
		private int _minIndexPrev = 0;

		/// <summary>
		/// Library items of the current non-warehouse tab, in display order; plate positions index
		/// into this list.
		/// </summary>
		private List<LibraryItem> _itemsOnTab;
		private List<InventoryItem> _warehouseItems;

		/// <summary>
		/// One-shot navigation request filled by the Initialize overloads, read by NavigateTo and
		/// reset to defaults at the end of it.
		/// </summary>
		[HideInInspector] public string NavToTab;
		[HideInInspector] public MissionRequirement NavMissionRequirement;
		[HideInInspector] public string NavItemId;
		[HideInInspector] public string NavInventoryItemId;
		[HideInInspector] public bool NavShowArrow;

		/// <summary>
		/// Non-zero only after InitializeWithGarageType; OnBuyClick then rejects cars whose garage
		/// type differs, and afterWindowHidden sets it back to 0.
		/// </summary>
		private int requiredGarageType;

		#region Initialization

		/// <summary>
		/// Runs its body only once; every public entry point calls it first, so later calls return
		/// at once and no handler is attached twice.
		/// </summary>
		private void Initialize()
		{
			if (_itemsCache != null)
			{
				return;
			}

			Title = BigFarmTexts.TXT_SHOP_TITLE;

			_infoText.text = BigFarmTexts.TXT_SHOP_INFO_PLACEHOLDER;
			_infoProduceText.text = BigFarmTexts.TXT_TOOLTIP_SHOP_PRODUCES;
			_infoRequireText.text = BigFarmTexts.TXT_TOOLTIP_SHOP_TAKE;

			_buyButton.Title = BigFarmTexts.TXT_SHOP_BTN_BUY;
			_useButton.Title = BigFarmTexts.TXT_BTN_USE;

			_itemsCache = new Cache<ShopWindowItem>(_itemPrefab, _itemsCacheContainer, false, false);
			// Subscribing when a plate is instantiated, not when it is taken from the pool, gives
			// each plate exactly one Click handler however often it is reused.
			_itemsCache.NewItemCreated += item => item.Click += ShopItemOnClick;

			_emptySlotsCache = new Cache<ShopWindowItemEmpty>(_emptySlotPrefab, _itemsCacheContainer, false, false);
			
			_buySlotCache = new Cache<ShopWindowItemBuySlot>(_buySlotPrefab, _itemsCacheContainer, false, false);
			_buySlotCache.NewItemCreated += item => item.Click += BuySlotOnClick;

			_infoIconsCache = new Cache<ShopWindowInfoIcon>(_infoIconPrefab, _itemsCacheContainer, false, false);

			_listScrollRect.onValueChanged
				.AddListener(OnScrollChanged);

			_itemsOnTab = new List<LibraryItem>(200);

			_warehouseItems = new List<InventoryItem>(20);

			foreach (ShopWindowTab tab in _tabs)
			{
				tab.Click += TabOnClick;
			}
		}

		/// <summary>
		/// Exactly one of NavItemId and NavInventoryItemId receives itemId, chosen by
		/// inventoryItem; NavigateTo checks NavItemId first.
		/// </summary>
		public void Initialize(string itemId, MissionRequirement requirement, bool showArrow, bool inventoryItem)
		{
            Initialize();

            NavMissionRequirement = requirement;

            NavItemId = inventoryItem ? null : itemId;
            NavInventoryItemId = inventoryItem ? itemId : null;

            NavShowArrow = showArrow;
        }

		public void InitializeWithTabName(string tabName)
		{
            Initialize();

            NavToTab = tabName;
        }

		/// <summary>
		/// Chooses the transport tab and, when possible, the car to scroll to: cars whose garage
		/// type matches and whose owned total is still below their limit. The one with the lowest
		/// minLevel wins, e.g. matching cars with minLevel 5 and 3 give the level 3 car. If none
		/// qualify, only the tab is set and no item is targeted.
		/// </summary>
		public void InitializeWithGarageType(int garageType)
		{
            Initialize();

            // Set transport tab
            NavToTab = TabTransport;

			// Set required car garage type.
			// Shop will open and scroll to first car of tab transport, 
			// which has required garage type
			requiredGarageType = garageType;

            // Get all transport objects from library in this tab
			List<LibraryItem> transportLibraryItems = GetItemsFromLibrary(NavToTab);
			List<LibraryItem> desiredCars = new List<LibraryItem>();

			foreach (LibraryItem transportItem in transportLibraryItems)
			{
				if (transportItem.carData != null && transportItem.modifierData.garageType == requiredGarageType)
				{
                    int itemsCount = GameController.instance.getResourceValueTotal(transportItem.id);

					// A car already owned up to its limit is skipped, e.g. limit 2 with a total of
					// 2.
					if (itemsCount < transportItem.limit)
						desiredCars.Add(transportItem);
				}
			}

			// List.Sort is not stable, so which of several cars with the same minLevel comes first
			// is not fixed by library order.
			if (desiredCars.Count > 0)
			{
				// Sort items by min level
				desiredCars.Sort((a, b) => a.shopData.minLevel.CompareTo(b.shopData.minLevel));

				NavItemId = desiredCars[0].id;
                // The garage-type path scrolls to and selects the car but never shows a tutorial
                // arrow on its button.
                NavShowArrow = false;
            }
		}

        /// <summary>
        /// Only fires the animator trigger; what the oil icon then shows is defined by its animator
        /// controller.
        /// </summary>
        public void ShowIconOilTemporarly()
		{
			_oilIconAnimator.SetTrigger("show");
		}

		#endregion

		#region Events handlers

		/// <summary>
		/// A refused click plays the wrong-action sound and leaves the tab unchanged. An accepted
		/// click removes the arrow and assigns SelectedTab, which rebuilds the list even when the
		/// same tab is clicked again.
		/// </summary>
		private void TabOnClick(WindowTab windowTab)
		{
			ShopWindowTab tab = windowTab as ShopWindowTab;

			if (!IsClickTargetCorrect(windowTab))
			{
				BigFarmSounds.instance.playWrongAction();
				return;
			}

			UserInterface.TutorialArrow.Kill ();

			BigFarmSounds.instance.playClick();

			SelectedTab = tab;
		}

		/// <summary>
		/// Virtualizes the list so only a window of plates exists. Example: viewport width 500 and
		/// element width 120 give count = ceil(4.17) + 2 = 7; content x of -250 gives minIndex =
		/// floor(2.08) = 2, so the plates sit at x = 240, 360, … and show items 2 to 8.
		/// </summary>
		private void OnScrollChanged(Vector2 arg0)
		{
			// The warehouse tab lays out its fixed set of plates in AddWarehouseItems, so it must
			// not be recycled here.
			if (SelectedTab.name == TabWarehouse)
			{
				return;
			}

			Vector3 contentPos = _listScrollRect.content.localPosition;
			float width = _listScrollRect.viewport.rect.width;

			float elementSizeX = _layoutGroup.ElementSize.x;

			// The two extra plates cover items that are only partly visible at the left and right
			// edges.
			int count = Mathf.CeilToInt(width / elementSizeX) + 2;
			// Scrolling right makes content x negative; Max keeps overscroll to the left (positive
			// x) at index 0.
			int minIndex = Math.Max(0, Mathf.FloorToInt(-contentPos.x / elementSizeX));

			// Nothing changed that would move items between plates, so plate contents stay as they
			// are.
			if (minIndex == _minIndexPrev && width == _scrollRectWidthPrev)
			{
				return;
			}

			// Rotating siblings keeps each plate on the same item while it stays in view; after a
			// tab change int.MinValue skips this, since every plate is reassigned anyway.
			if (_minIndexPrev >= 0)
			{
				for (int i = _minIndexPrev; i < minIndex; i++)
				{
					// Scrolling right by k items moves the k leading plates to the end; the second
					// loop does the reverse when scrolling left.
					_listContainer.GetChild(0).SetAsLastSibling();
				}

				for (int i = minIndex; i < _minIndexPrev; i++)
				{
					_listContainer.GetChild(_listContainer.childCount - 1).SetAsFirstSibling();
				}
			}

			_scrollRectWidthPrev = width;
			_minIndexPrev = minIndex;
			
			// Plates are only added; after the viewport narrows the extra plates remain and are
			// still positioned and filled below.
			while (count > _listContainer.childCount)
			{
				ShopWindowItem newPlate = _itemsCache.GetFromCache();
				newPlate.transform.SetParent(_listContainer, false);
			}

			for (int i = 0; i < _listContainer.childCount; i++)
			{
				Transform itemTransform = _listContainer.GetChild(i);

				RectTransform itemRect = itemTransform.GetComponent<RectTransform>();
				Vector2 itemPos = itemRect.anchoredPosition;

				// Positions are set explicitly because recycled plates keep whatever position they
				// had on their last use.
				itemRect.anchoredPosition = new Vector2((i + minIndex) * elementSizeX, itemPos.y);

				ShopWindowItem item = itemTransform.gameObject.GetComponent<ShopWindowItem>();

				int idx = i + minIndex;

				// Plates past the end of the list are deactivated; RefreshItems and
				// GetItemByLibraryItem rely on that.
				if (idx >= 0 && idx < _itemsOnTab.Count)
				{
					item.Initialize(_itemsOnTab[idx]);

					item.gameObject.SetActive(true);

					// A recycled plate may now show another item, so its highlight is recomputed
					// by comparing the item with the current selection by reference.
					item.Selected = ((object) SelectedLibraryItem == _itemsOnTab[idx]);
				}
				else
				{
					item.gameObject.SetActive(false);
				}
			}
		}

		#endregion

		// tutorial
		private bool IsClickTargetCorrect(WindowTab windowTab)
		{
			// With no arrow blocking input, every tab click is accepted.
			if (TutorialManager.BlockedByTutorialArrow)
			{
				TutorialArrow tutorialArrow = UserInterface.TutorialArrow;
				// While the tutorial arrow blocks input only a click on the arrow's own tab is
				// accepted; any other click shows the vignette and is refused.
				if (tutorialArrow.TargetType != TutorialArrow.TargetTypeEnum.ShopTab || ! ReferenceEquals(tutorialArrow.TargetObject, windowTab))
				{
					UserInterface.ShowVignetteOnArrowObject();
					return false;
				}
				return true;
			}
			return true;
		}
		private bool IsClickTargetCorrect(TutorialArrow.TargetTypeEnum targetType)
		{
			// Only the arrow's target type is compared, not its TargetObject; callers show the
			// vignette again on refusal.
			if (TutorialManager.BlockedByTutorialArrow)
			{
				TutorialArrow tutorialArrow = UserInterface.TutorialArrow;
				// Unlike the other overloads, this one shows the vignette on every blocked click; it
				// lets the click through when it matches the arrow's target.
				UserInterface.ShowVignetteOnArrowObject();
				return tutorialArrow.TargetType == targetType;
			}
			return true;
		}
		private bool IsClickTargetCorrect(ShopWindowItem shopItem)
		{
			// The comparison uses the plate's LibraryItem, so a click on another plate showing the
			// same library item is also accepted.
			if (TutorialManager.BlockedByTutorialArrow)
			{
				TutorialArrow tutorialArrow = UserInterface.TutorialArrow;
				// While the arrow blocks input only a click on the arrow's own item is accepted;
				// any other click shows the vignette and is refused.
				if (tutorialArrow.TargetType != TutorialArrow.TargetTypeEnum.ShopItem || tutorialArrow.TargetObject != shopItem.LibraryItem)
				{
					UserInterface.ShowVignetteOnArrowObject();
					return false;
				}
				return true;
			}
			return true;
		}

		#region Properties

		/// <summary>
		/// Order matters: the selection is cleared first so the info panel and plate highlight
		/// reset, then scroll inertia stops and all pooled plates and lists are emptied before the
		/// new tab is filled. Assigning the current tab again rebuilds it, and null restores the
		/// general shop title.
		/// </summary>
		public ShopWindowTab SelectedTab
		{
			get { return _selectedTab; }
			set
			{
				SelectedLibraryItem = null;

				// Reset position
				_listScrollRect.StopMovement();

				_itemsCache.ReturnToCacheAll();
				_emptySlotsCache.ReturnToCacheAll();
				_buySlotCache.ReturnToCacheAll();

				_itemsOnTab.Clear();
				_warehouseItems.Clear();

				if (_selectedTab != null)
				{
					_selectedTab.Selected = false;
				}

				_selectedTab = value;

				if (_selectedTab != null)
				{
					_selectedTab.Selected = true;

					Title = GetTitleByTabName(_selectedTab.name);

					if (_selectedTab.name == TabWarehouse)
					{
						AddWarehouseItems();
					}
					else
					{
						AddItemsForTab(_selectedTab.name);
					}

					// The plates were just returned to the pool, so the previous index means
					// nothing; int.MinValue forces a relayout without sibling rotation.
					_minIndexPrev = int.MinValue;

					_listScrollRect.normalizedPosition = Vector2.zero;

					// Forces a layout pass so the viewport width and content position read by
					// OnScrollChanged reflect the reset scroll position.
					Canvas.ForceUpdateCanvases();

					OnScrollChanged(Vector2.zero);

					// Opening a tab clears its new-item counter and empties its badge.
					if (Singleton<LevelUpHandler>.Instance.GetCountOfNewItemsForTab(_selectedTab.name) > 0)
					{
						Singleton<LevelUpHandler>.Instance.ResetNewItemsForTab(_selectedTab.name);
						_selectedTab.SetBadgeValue(string.Empty);
					}
				}
				else
				{
					Title = BigFarmTexts.TXT_SHOP_TITLE;
				}
			}
		}

		/// <summary>
		/// Rebuilds the info panel from the item's data sections, each section adding its own
		/// icons, and decides which action button is shown. A null value shows the placeholder text
		/// and hides both buttons.
		/// </summary>
		public LibraryItem SelectedLibraryItem
		{
			get { return _selectedLibraryItem; }
			set
			{
				_selectedLibraryItem = value;

				_infoText.gameObject.SetActive(_selectedLibraryItem == null);
				_infoBlock.SetActive(_selectedLibraryItem != null);

				_infoIconsCache.ReturnToCacheAll();

				if (_selectedLibraryItem != null)
				{
					if (_selectedLibraryItem.useData != null)
					{
						ShowUseInfo(_selectedLibraryItem.useData.slots.args);
					}

					if (_selectedLibraryItem.buildingData != null && _selectedLibraryItem.buildingData.finishItems != null)
					{
						ShowFinishItems(_selectedLibraryItem.buildingData.finishItems.args);
					}

					if (_selectedLibraryItem.modifierData != null)
					{
						ShowModifiers(_selectedLibraryItem.modifierData);
					}

					// The header is reset first and each later matching branch overwrites it, so
					// the last branch that applies decides the text; a car with cargo, for
					// example, ends on the cargo header.
					_infoProduceText.text = BigFarmTexts.TXT_TOOLTIP_SHOP_PRODUCES;

					if (_selectedLibraryItem.buildingData != null && _selectedLibraryItem.buildingData.buildingType == 4)
					{
						ShowGeneratorItems(_selectedLibraryItem.buildingData.bonus.args, _selectedLibraryItem.buildingData.generationTime);

						_infoProduceText.text = BigFarmTexts.TXT_TOOLTIP_SHOP_GIVES;
					}

					if (_selectedLibraryItem.buildingData != null && _selectedLibraryItem.buildingData.buildingType == 3 &&
					    _selectedLibraryItem.buildingData.recipes != null)
					{
						ShowProductionItems(_selectedLibraryItem.buildingData.recipes.args);

						_infoProduceText.text = BigFarmTexts.TXT_TOOLTIP_SHOP_PRODUCES;
					}

					if (_selectedLibraryItem.growData != null && _selectedLibraryItem.growData.bonus != null)
					{
						ShowGeneratorItems(_selectedLibraryItem.growData.bonus.args, (int) _selectedLibraryItem.growData.growTime);

						_infoProduceText.text = BigFarmTexts.TXT_TOOLTIP_SHOP_GIVES;
					}

					if (_selectedLibraryItem.carData != null && _selectedLibraryItem.carData.availableCargo != null)
					{
						ShowAvailableCargo(_selectedLibraryItem.carData.availableCargo.args);

						_infoProduceText.text = BigFarmTexts.TXT_TOOLTIP_SHOP_CARGOS;
					}
				}

				bool canBuy = _selectedLibraryItem != null && GameController.instance.CanBuyItem(_selectedLibraryItem);
				bool canUse = _selectedLibraryItem != null && GameController.instance.CanUseItem(_selectedLibraryItem);

				// When both actions are allowed only the use button is shown; buy appears only
				// when using is not possible.
				_buyButton.gameObject.SetActive(canBuy && !canUse);
				_useButton.gameObject.SetActive(canUse);

				// Only active plates are searched, so an item scrolled out of view has no selected
				// plate.
				SelectedItem = _selectedLibraryItem == null? null : GetItemByLibraryItem(_selectedLibraryItem);
			}
		}

		/// <summary>
		/// Clears the highlight of the previous plate before marking the new one, so at most one
		/// plate is highlighted through this property.
		/// </summary>
		private ShopWindowItem SelectedItem
		{
			get { return _selectedItem; }
			set
			{
				if (_selectedItem != null)
				{
					_selectedItem.Selected = false;
				}

				_selectedItem = value;

				if (_selectedItem != null)
				{
					_selectedItem.Selected = true;
				}
			}
		}

		#endregion

		/// <summary>
		/// One icon per slot in the produce area, labelled "x" plus the count, e.g. "x3".
		/// </summary>
		private void ShowUseInfo(List<PriceVO> slots)
		{
			foreach (PriceVO priceItem in slots)
			{
				ShopWindowInfoIcon infoIcon = _infoIconsCache.GetFromCache();
				infoIcon.Reset();
				infoIcon.transform.SetParent(_infoProduceContainer, false);

				infoIcon.ResourceId = priceItem.item;
				infoIcon.Text = "x" + priceItem.cnt;
			}
		}

		/// <summary>
		/// Finish items go to the require area and show the bare count.
		/// </summary>
		private void ShowFinishItems(List<PriceVO> finishItems)
		{
			foreach (PriceVO priceItem in finishItems)
			{
				ShopWindowInfoIcon infoIcon = _infoIconsCache.GetFromCache();
				infoIcon.Reset();
				infoIcon.transform.SetParent(_infoRequireContainer, false);

				infoIcon.ResourceId = priceItem.item;
				infoIcon.Text = priceItem.cnt.ToString();
			}
		}

		/// <summary>
		/// The sign of each modifier chooses the area: positive values go under produce, negative
		/// ones under require with the sign removed, and zero shows nothing. Example: electricity
		/// -5 adds a require icon with text "5".
		/// </summary>
		private void ShowModifiers(LibraryItemModifierData mod)
		{
			if (mod.population > 0)
			{
				ShowModifiersProduce("item_people", mod.population);
			}

			if (mod.electricity > 0)
			{
				ShowModifiersProduce("item_energy", mod.electricity);
			}

			if (mod.capacity > 0)
			{
				ShowModifiersProduce("virtual_item_capacity", mod.capacity);
			}

			if (mod.warehouseCapacity > 0)
			{
				ShowModifiersProduce("virtual_item_warehouse_space", mod.warehouseCapacity);
			}

			if (mod.government > 0)
			{
				ShowModifiersProduce("virtual_item_government", mod.government);
			}

			if (mod.commerce > 0)
			{
				ShowModifiersProduce("virtual_item_commerce", mod.commerce);
			}

			if (mod.population < 0)
			{
				ShowModifiersRequire("item_people", -mod.population);
			}

			if (mod.electricity < 0)
			{
				ShowModifiersRequire("item_energy", -mod.electricity);
			}

			if (mod.capacity < 0)
			{
				ShowModifiersRequire("virtual_item_capacity", -mod.capacity);
			}

			if (mod.warehouseCapacity < 0)
			{
				ShowModifiersRequire("virtual_item_warehouse_space", -mod.warehouseCapacity);
			}

			if (mod.government < 0)
			{
				ShowModifiersRequire("virtual_item_government", -mod.government);
			}

			if (mod.commerce < 0)
			{
				ShowModifiersRequire("virtual_item_commerce", -mod.commerce);
			}
		}

		private void ShowModifiersProduce(string modifier, int cnt)
		{
			ShopWindowInfoIcon infoIcon = _infoIconsCache.GetFromCache();
			infoIcon.Reset();
			infoIcon.transform.SetParent(_infoProduceContainer, false);

			infoIcon.ResourceId = modifier;
			infoIcon.Text = cnt.ToString();
		}

		private void ShowModifiersRequire(string modifier, int cnt)
		{
			ShopWindowInfoIcon infoIcon = _infoIconsCache.GetFromCache();
			infoIcon.Reset();
			infoIcon.transform.SetParent(_infoRequireContainer, false);

			infoIcon.ResourceId = modifier;
			infoIcon.Text = cnt.ToString();
		}

		/// <summary>
		/// Every icon shows the same formatted duration above its own count, on two lines.
		/// </summary>
		private void ShowGeneratorItems(List<PriceVO> bonusItems, int seconds)
		{
			string timeHuman = Utils.secondsLeftToHuman2(seconds);

			foreach (PriceVO priceItem in bonusItems)
			{
				ShopWindowInfoIcon infoIcon = _infoIconsCache.GetFromCache();
				infoIcon.Reset();
				infoIcon.transform.SetParent(_infoProduceContainer, false);

				infoIcon.ResourceId = priceItem.item;
				infoIcon.Text = timeHuman + "\n" + priceItem.cnt.ToString();
			}
		}

		/// <summary>
		/// Counts how many enabled recipes yield each item, as either product or product2, not the
		/// quantity produced. Example: three recipes making one item, one of which also yields a
		/// second item as product2, give "x3" and "x1".
		/// </summary>
		private void ShowProductionItems(List<RecipeVO> recipes)
		{
			Dictionary<string, int> recipeItems = new Dictionary<string, int>();

			foreach (RecipeVO recipe in recipes)
			{
				if (recipe.disabled)
				{
					continue;
				}

				if (recipe.product != null)
				{
					if (!recipeItems.ContainsKey(recipe.product.item))
					{
						recipeItems.Add(recipe.product.item, 0);
					}

					recipeItems[recipe.product.item]++;
				}

				if (recipe.product2 != null)
				{
					if (!recipeItems.ContainsKey(recipe.product2.item))
					{
						recipeItems.Add(recipe.product2.item, 0);
					}

					recipeItems[recipe.product2.item]++;
				}
			}

			foreach (KeyValuePair<string, int> item in recipeItems)
			{
				ShopWindowInfoIcon infoIcon = _infoIconsCache.GetFromCache();
				infoIcon.transform.SetParent(_infoProduceContainer, false);

				infoIcon.ResourceId = item.Key;
				infoIcon.Text = "x" + item.Value;
			}
		}

		/// <summary>
		/// Lists each enabled cargo id as an icon with no text.
		/// </summary>
		private void ShowAvailableCargo(List<CargoVO> cargos)
		{
			foreach (CargoVO cargo in cargos)
			{
				if (cargo.disabled)
				{
					continue;
				}

				ShopWindowInfoIcon infoIcon = _infoIconsCache.GetFromCache();
				infoIcon.transform.SetParent(_infoProduceContainer, false);

				infoIcon.ResourceId = cargo.id;
				infoIcon.Text = string.Empty;
			}
		}

		/// <summary>
		/// Returns a new list in library order holding items that have shop data, are not hidden
		/// and have a non-zero position in the tab; sorting is left to the caller.
		/// </summary>
		private List<LibraryItem> GetItemsFromLibrary(string tabName)
		{
			Library library = Library.instance;

			List<LibraryItem> allLibraryItems = library.items.args;
			List<LibraryItem> itemsOnTab = new List<LibraryItem>(200);

			// find all items for this tab
			foreach (LibraryItem item in allLibraryItems)
			{
				if (item.shopData == null)
				{
					continue;
				}

				if (item.shopData.hidden > 0)
				{
					continue;
				}

				if (item.shopData.positionInsideTab(tabName) == 0)
				{
					continue;
				}

				itemsOnTab.Add(item);
			}

			return itemsOnTab;
		}

		/// <summary>
		/// Sorts with a time from the social network, so items whose newTill lies after it come
		/// first, then by position. ElementsCount sizes the scrollable content for all items
		/// although only a few plates exist.
		/// </summary>
		private void AddItemsForTab(string tabName)
		{
			uint time = SocialManager.instance.socialNetwork.getSocialFixedUnixTime();

			_itemsOnTab.AddRange(GetItemsFromLibrary(tabName));
			_itemsOnTab.Sort(new LibraryItemsComparer(tabName, time));

			_layoutGroup.ElementsCount = _itemsOnTab.Count;
		}

		/// <summary>
		/// Lays out owned warehouse-type inventory items, then empty slots up to the allowed count,
		/// then one buy slot. Example: 5 allowed and 3 owned give 3 items, 2 empty slots and 1 buy
		/// slot, 6 = max(5, 3) + 1; with 7 owned there are no empty slots and 8 elements.
		/// </summary>
		private void AddWarehouseItems()
		{
			// Get warehouse slots count
			int allowedSlotsCount = GameController.instance.playerSelf.warehouse2CapacityWithMultiplier;

			// Will show buy button
			const int buyWarehouseSlotsCount = 1;

			// Get warehouses in inventory
			var inventoryItems = GameController.instance.playerSelf.inventory.Items;

			foreach (InventoryItem inventoryWarehouseItem in inventoryItems)
			{
				if (inventoryWarehouseItem.hidden || inventoryWarehouseItem.qty <= 0)
				{
					continue;
				}

				LibraryItem li = Library.instance.getItemById(inventoryWarehouseItem.libraryItemId);

				// Only inventory items whose modifier has a negative warehouse2Capacity are listed
				// as warehouse contents.
				if (li.modifierData == null || li.modifierData.warehouse2Capacity >= 0)
				{
					continue;
				}

				_warehouseItems.Add(inventoryWarehouseItem);
			}

			// Owned items may exceed the allowed count, so the larger of the two sets the slot
			// total before the buy slot is added.
			int slotsCount = Math.Max(allowedSlotsCount, _warehouseItems.Count) + buyWarehouseSlotsCount;

			int index = 0;
			float width = _layoutGroup.ElementSize.x;

			foreach (InventoryItem warehouseInventoryWarehouseItem in _warehouseItems)
			{
				LibraryItem libraryItem = Library.instance.getItemById(warehouseInventoryWarehouseItem.libraryItemId);

				if (libraryItem == null)
				{
					continue;
				}

				ShopWindowItem item = _itemsCache.GetFromCache();
				item.transform.SetParent(_listContainer, false);
				item.Initialize(warehouseInventoryWarehouseItem);

				item.gameObject.SetActive(true);
				item.Selected = false;

				// Fix size (required when enother tab with items cahced)
				RectTransform rect = item.GetComponent<RectTransform>();
				rect.anchoredPosition = new Vector2(index * width, rect.anchoredPosition.y);

				index++;
			}

			while (index < allowedSlotsCount)
			{
				ShopWindowItemEmpty item = _emptySlotsCache.GetFromCache();
				item.transform.SetParent(_listContainer, false);

				// Fix size (required when enother tab with items cahced)
				RectTransform rect = item.GetComponent<RectTransform>();
				rect.anchoredPosition = new Vector2(index * width, rect.anchoredPosition.y);

				index++;
			}

			for (int i = 0; i < buyWarehouseSlotsCount; i++)
			{
				ShopWindowItemBuySlot item = _buySlotCache.GetFromCache();
				item.transform.SetParent(_listContainer, false);

				// Fix size (required when enother tab with items cahced)
				RectTransform rect = item.GetComponent<RectTransform>();
				rect.anchoredPosition = new Vector2(index * width, rect.anchoredPosition.y);

				index++;
			}

			_layoutGroup.ElementsCount = slotsCount;
		}

		/// <summary>
		/// Selection happens only after the tutorial check; the arrow is removed unless it is
		/// suspended, then the item is selected and the plate notified.
		/// </summary>
		private void ShopItemOnClick(ShopWindowItem shopItem)
		{
			if (!IsClickTargetCorrect(shopItem))
			{
				BigFarmSounds.instance.playWrongAction();
				return;
			}

			if (!Game.Facade.TutorialManager.TutorialArrow.Suspended)
			{
				UserInterface.TutorialArrow.Kill ();
			}

			BigFarmSounds.instance.playClick();

			SelectedLibraryItem = shopItem.LibraryItem;
			shopItem.OnSelect();
		}

		/// <summary>
		/// Ignored entirely while an arrow blocks input. Uses the first warehouse entry in the
		/// library and its top parent object: if no such object is on the field the shop is
		/// reopened on that item with an arrow, otherwise this window closes and the upgrade window
		/// opens for the field object.
		/// </summary>
		private void BuySlotOnClick()
		{
			if (TutorialManager.BlockedByTutorialArrow)
			{
				return;
			}
			
			Debug.Log("CLICK: Buy new warehouse slot");

			BigFarmSounds.instance.playClick();

			List<LibraryItem> warehouse2List = Library.instance.warehouse2List.args;

			LibraryItem li = warehouse2List.Count > 0? warehouse2List[0] : null;

			if (li == null)
			{
				Debug.LogWarning("No warehouses found in library");
				return;
			}
			
			LibraryItem mostParentObject = Library.instance.getMostParentObject(li.id);
			
			GameFieldObject gameFieldObject = mostParentObject.GetFirstGameFieldObject();

			if (gameFieldObject == null)
			{
				Debug.Log("Warehouse object not found on field");
				// showArrow true and inventoryItem false make the reopened shop navigate to the
				// item as a buyable one and point at its button.
				UserInterface.ShowShopWindow(mostParentObject.id, null, true, false);

				return;
			}

			WindowsManager.CloseWindow();
			UserInterface.ShowUpgradeWindow(gameFieldObject);
		}

		/// <summary>
		/// True for the listed state values or when the library item has no child_id; false when
		/// the warehouse or its buildingData is null.
		/// </summary>
		public static bool IsWarehouseUpgrading(GameFieldObject warehouse)
		{
			return warehouse != null && warehouse.buildingData != null &&
			       (warehouse.buildingData.state == 6  ||
			        warehouse.buildingData.state == 7  ||
			        warehouse.buildingData.state == 15 ||
			        warehouse.libraryItem.child_id == null);
		}

		/// <summary>
		/// True only for the listed state values; false when the warehouse or its buildingData is
		/// null.
		/// </summary>
		public static bool IsWarehouseUnderConstruction(GameFieldObject warehouse)
		{
			return warehouse != null && warehouse.buildingData != null &&
			       (warehouse.buildingData.state == 10 ||
				   warehouse.buildingData.state == 2 ||
				   warehouse.buildingData.state == 11 ||
				   warehouse.buildingData.state == 1);
		}

		/// <summary>
		/// The warehouse tab is rebuilt by reassigning the same tab, which also clears the
		/// selection. Other tabs refresh their active plates in place, keeping scroll position and
		/// selection.
		/// </summary>
		private void RefreshItems()
		{
			if (_selectedTab == null)
			{
				return;
			}

			if (_selectedTab.name == TabWarehouse)
			{
				SelectedTab = _selectedTab;
				return;
			}
			
			List<ShopWindowItem> items = _itemsCache.ActiveItems;
			
			foreach (ShopWindowItem item in items)
			{
				// Plates past the end of the tab are hidden by OnScrollChanged and hold no item.
				if (item != null && item.gameObject.activeSelf)
				{
					item.Refresh();
				}
			}
		}

		private void RefreshResources()
		{
			GameController gc = GameController.instance;

			_coinsText.text = gc.getResourceValue("item_coin").ToString();
			_realText.text = gc.getResourceValue("item_money").ToString();

			int oil = gc.getResourceValue("item_oil");
			// The maximum is truncated to an int, so 12 oil with a max of 50.0 shows "12/50".
			int maxOil = (int) gc.OilRefiller.MaxValue;

			_oilText.text = String.Format("{0}/{1}", oil.ToString(), maxOil.ToString());
		}

		/// <summary>
		/// Closing is allowed only when TargetChecker accepts a close-button target for the current
		/// tutorial state.
		/// </summary>
		public override bool CanClose
		{
			get
			{
				return TargetChecker.Check(TutorialArrow.TargetTypeEnum.CloseButton);
			}
		}

		private ShopWindowItem GetItemByLibraryItem(LibraryItem libraryItem)
		{
			foreach (ShopWindowItem item in _itemsCache.ActiveItems)
			{
				if (item.LibraryItem == libraryItem)
				{
					return item;
				}
			}

			return null;
		}

		/// <summary>
		/// Puts the item at the left edge: index 4 with element width 120 gives content x = -480,
		/// and OnScrollChanged then computes minIndex 4. An item not on the tab has index -1,
		/// giving x = 120, which OnScrollChanged clamps to index 0.
		/// </summary>
		private void ScrollToItem(ScrollRect scrollRect, LibraryItem libraryItem)
		{
			int idx = _itemsOnTab.IndexOf(libraryItem);
			Debug.LogFormat("Scroll to item: {0}, idx: {1}", libraryItem.id, idx);
			scrollRect.StopMovement();
			scrollRect.content.anchoredPosition = new Vector3(-idx* _layoutGroup.ElementSize.x, 0);
			Debug.LogFormat("Scroll to item: {0}, idx: {1}, position {2}", libraryItem.id, idx, scrollRect.content.anchoredPosition);
			OnScrollChanged(Vector2.zero);
		}

		/// <summary>
		/// An item id replaces NavToTab with the item's default tab, and an inventory id selects
		/// the warehouse tab. Without a tab name the houses tab is chosen the first time, otherwise
		/// the current tab is refreshed. A found item is then scrolled to and selected, and an
		/// arrow may be added. All Nav fields are reset at the end, so the next showing does not
		/// repeat the request.
		/// </summary>
		public void NavigateTo()
		{
			Debug.Log("ShopWindow.NavigateTo()");
			Initialize();

			LibraryItem item = null;

			if (!String.IsNullOrEmpty(NavItemId))
			{
				item = Library.instance.getItemById(NavItemId);

				if (item != null && item.shopData != null)
				{
					NavToTab = item.shopData.getDefaultTab();
				}
			}
			else if (!String.IsNullOrEmpty(NavInventoryItemId))
			{
				item = Library.instance.getItemById(NavInventoryItemId);

				if (item != null)
				{
					NavToTab = TabWarehouse;
				}
			}

			if (!String.IsNullOrEmpty(NavToTab))
			{
				SelectedTab = GetTabByName(NavToTab);
			}
			else if (SelectedTab == null)
			{
				SelectedTab = GetTabByName(TabHouses);
			}
			else
			{
				RefreshItems();
			}

			if (item != null)
			{
				ScrollToItem(_listScrollRect, item);

				SelectedLibraryItem = item;

				if (NavShowArrow)
				{
					// The arrow is shown in tutorial mode only when the requirement belongs to a
					// tutorial mission.
					bool tutorial = NavMissionRequirement != null && NavMissionRequirement.mission.tutorial;

					bool useItem = GameController.instance.CanUseItem(item);

					TutorialArrow.TargetTypeEnum targetType = useItem ? TutorialArrow.TargetTypeEnum.ShopUseButton : TutorialArrow.TargetTypeEnum.ShopBuyButton;

					GameObject target = useItem ? _useButton.gameObject : _buyButton.gameObject;

					// The button is visible only if the SelectedLibraryItem setter just allowed
					// that action; otherwise no arrow is shown.
					if (target.activeInHierarchy)
						UserInterface.TutorialArrow.ShowOnGui(NavMissionRequirement, target, targetType, tutorial, TutorialArrow.RotationEnum.Top, item, 0f);
				}
			}

			NavToTab = null;
			NavItemId = null;
			NavInventoryItemId = null;
			NavShowArrow = false;
			NavMissionRequirement = null;
		}

		/// <summary>
		/// Each badge gets the tab's current count as text; the SelectedTab setter empties the
		/// badge of the tab being opened.
		/// </summary>
		private void RefreshTabsBadges()
		{
			foreach (ShopWindowTab tab in _tabs)
			{
				tab.SetBadgeValue(Singleton<LevelUpHandler>.Instance.GetCountOfNewItemsForTab(tab.name).ToString());
			}
		}

		/// <summary>
		/// Resources and badges are set before NavigateTo, which may then clear the badge of the
		/// tab it opens.
		/// </summary>
		public void beforeWindowShown()
		{
			Initialize();
			RefreshResources();
			RefreshTabsBadges();

			NavigateTo();
		}

		public void afterWindowShown()
		{
			TutorialManager.TutorialArrow.UpdateSuspended();
		}

		public void beforeWindowHidden()
		{

		}

		/// <summary>
		/// Clears the garage restriction so that a later opening of the shop is not limited to one
		/// garage type.
		/// </summary>
		public void afterWindowHidden()
		{
			requiredGarageType = 0;
			UserInterface.TutorialArrow.UpdateSuspended();
		}

		public void onFaderClick()
		{

		}

		/// <summary>
		/// "tab_field" is treated as the warehouse tab; any other unknown name logs an error and
		/// returns _tabs[1].
		/// </summary>
		private ShopWindowTab GetTabByName(string tabName)
		{
			if (tabName == "tab_field")
			{
				tabName = TabWarehouse;
			}

			foreach (ShopWindowTab tab in _tabs)
			{
				if (tab.name == tabName)
				{
					return tab;
				}
			}

			Debug.LogErrorFormat("Tab with name {0} not found", tabName);

			return _tabs[1];
		}

		/// <summary>
		/// Get title, that is same with tab's header
		/// </summary>
		public static string GetTitleByTabName(string tabName)
		{
			// Names not listed, including null, fall through to the general shop title.
			switch (tabName)
			{
				case TabWarehouse:
					return BigFarmTexts.TXT_INVENTORY_BUILDINGS_TITLE;

				case TabHouses:
					return BigFarmTexts.TXT_SHOP_TAB_HOUSES;

				case TabProduction:
					return BigFarmTexts.TXT_SHOP_TAB_PRODUCTION;

				case TabCommerce:
					return BigFarmTexts.TXT_SHOP_TAB_COMMERCE;

				case TabFarm:
					return BigFarmTexts.TXT_SHOP_TAB_FARM;

				case TabTransport:
					return BigFarmTexts.TXT_SHOP_TAB_TRANSPORT;

				case TabElectricity:
					return BigFarmTexts.TXT_SHOP_TAB_ELECTRICITY;
				
				case TabMunicipal:
					return BigFarmTexts.TXT_SHOP_TAB_MUNICIPAL;

				case TabDecor:
					return BigFarmTexts.TXT_SHOP_TAB_DECOR;

				case TabMisc:
					return BigFarmTexts.TXT_SHOP_TAB_MISC;

				case TabSpecial:
					return BigFarmTexts.TXT_SHOP_TAB_BOOSTERS;
			}

			return BigFarmTexts.TXT_SHOP_TITLE;
		}

		#region Sorting

		/// <summary>
		/// Orders plates by their item's position in the tab, ascending; a null plate compares
		/// equal to anything.
		/// </summary>
		private class ItemsComparer : IComparer<ShopWindowItem>
		{
			private readonly string _tabName;

			public ItemsComparer(string tabName)
			{
				_tabName = tabName;
			}

			public int Compare(ShopWindowItem x, ShopWindowItem y)
			{
				if (x == null || y == null)
				{
					return 0;
				}

				int xPos = x.LibraryItem.shopData.positionInsideTab(_tabName);
				int yPos = y.LibraryItem.shopData.positionInsideTab(_tabName);

				if (xPos > yPos)
				{
					return 1;
				}

				if (xPos < yPos)
				{
					return -1;
				}

				return 0;
			}
		}

		/// <summary>
		/// Items still marked new at the captured time come before the rest; within each group
		/// lower positions come first. Example: a new until after the time and b not gives -1, so a
		/// comes first.
		/// </summary>
		private class LibraryItemsComparer : IComparer<LibraryItem>
		{
			private readonly string _tabName;
			private readonly uint _time;

			public LibraryItemsComparer(string tabName, uint time)
			{
				_tabName = tabName;
				_time = time;
			}

			public int Compare(LibraryItem a, LibraryItem b)
			{
				if (a == null || b == null)
				{
					return 0;
				}

				// Uses the single time captured in AddItemsForTab, so every comparison in one sort
				// sees the same moment.
				bool aHit = a.shopData.newTill > _time;
				bool bHit = b.shopData.newTill > _time;

				if (aHit == bHit)
				{
					int aPos = a.shopData.positionInsideTab(_tabName);
					int bPos = b.shopData.positionInsideTab(_tabName);

					if (aPos > bPos)
					{
						return 1;
					}

					if (aPos < bPos)
					{
						return -1;
					}
				}
				else
				{
					if (bHit)
					{
						return 1;
					}

					if (aHit)
					{
						return -1;
					}
				}

				return 0;
			}
		}

		#endregion

		#region Buttons events

		/// <summary>
		/// Takes the arrow's requirement before the checks so the arrow can be moved to the close
		/// button after buying. Cars that do not fit the required garage are rejected with a
		/// message, the item source tag is chosen, and the plate's world position goes to
		/// handlerShopBuyItem. On success the plate, selection and resources are refreshed.
		/// </summary>
		public void OnBuyClick()
		{
			MissionRequirement requirement = Game.Facade.TutorialManager.TutorialArrow.Requirement;

			if (!Game.Facade.TargetChecker.Check(TutorialArrow.TargetTypeEnum.ShopBuyButton))
			{
				return;
			}

			LibraryItem item = SelectedLibraryItem;
			// Applies only when both garage types are non-zero: required type 2 with a car of type
			// 3 shows the message, while a car of type 0 passes.
			if (item.carData != null && requiredGarageType != 0 && item.modifierData.garageType != 0
				&& requiredGarageType != item.modifierData.garageType)
			{
				UserInterface.ShowMessageWindow(null,
					BigFarmTexts.TXT_CAR_TYPE_NOT_EQUALS_GARAGE,
					GarageType.getNPCbyGarageType(requiredGarageType), true, null);

				return;
			}

			string itemSource = "default";
			if (BoostManager.checkItemIsBooster(item.id))
			{
				itemSource = "booster";
			}
			else if (item.id == "item_oil_canister" || item.id == "item_oil_barrel" || item.id == "item_oil_barrels")
			{
				itemSource = "oil";
			}

			Point itemPosition = null;

			ShopWindowItem shopItem = GetItemByLibraryItem(item);
			if (shopItem != null)
			{
				RectTransform rectTransform = shopItem.transform as RectTransform;

				// localPosition plus the rect's center gives the plate's center in parent space,
				// and TransformPoint turns it into world coordinates.
				Vector3 p = rectTransform.localPosition;
				p.x += rectTransform.rect.center.x;
				p.y += rectTransform.rect.center.y;

				Vector3 g = rectTransform.parent.TransformPoint(p);
				itemPosition = new Point(g.x, g.y);
			}

			if (BigFarm.instance.handlerShopBuyItem(item, itemPosition, itemSource))
			{
				if (shopItem != null)
				{
					shopItem.Refresh();
				}

				// Reassigning the same item recomputes canBuy and canUse, so the buttons follow
				// limits reached by the purchase.
				SelectedLibraryItem = item;

				RefreshResources();
			}

			if (BuyClick != null)
			{
				BuyClick(item);
			}

			// tutorial
			if (WindowsManager.WindowOnTop == this && requirement != null && ! requirement.isFulfilled())
			{
				GameObject closeButton = GameObject.Find("Content/CloseButton");
				Game.Facade.TutorialManager.TutorialArrow.ShowOnGui(requirement, closeButton, TutorialArrow.TargetTypeEnum.CloseButton, requirement.mission.tutorial, TutorialArrow.RotationEnum.Left, null, 0f);
			}
		}

		/// <summary>
		/// Uses the selected item at the center of its plate, or at Vector2.zero when no visible
		/// plate shows it, then refreshes the plate, selection and resource counters.
		/// </summary>
		public void OnUseClick()
		{
			if (!IsClickTargetCorrect(TutorialArrow.TargetTypeEnum.ShopUseButton))
			{
				UserInterface.ShowVignetteOnArrowObject();
				BigFarmSounds.instance.playWrongAction();
				return;
			}

			BigFarmSounds.instance.playClick();
			UserInterface.TutorialArrow.Kill();

			LibraryItem item = SelectedLibraryItem;

			Vector2? position = null;

			ShopWindowItem shopItem = GetItemByLibraryItem(item);
			if (shopItem != null)
			{
				RectTransform rectTransform = shopItem.transform as RectTransform;

				Vector3 p = rectTransform.localPosition;
				p.x += rectTransform.rect.center.x;
				p.y += rectTransform.rect.center.y;
				
				position = (Vector2) rectTransform.parent.TransformPoint(p);
			}

			// Vector2.zero stands in when the item has no visible plate.
			GameController.instance.UseInventoryObject(item, position ?? Vector2.zero);

			if (shopItem != null)
			{
				shopItem.Refresh();
			}

			SelectedLibraryItem = item;

			RefreshResources();

			if (UseClick != null)
			{
				UseClick(item);
			}
		}

		/// <summary>
		/// A click allowed by the tutorial check opens the bank on the item_money resource, then
		/// raises BankClick.
		/// </summary>
		public void OnBankClick()
		{
			if (!IsClickTargetCorrect(TutorialArrow.TargetTypeEnum.ShopBankButton))
			{
				BigFarmSounds.instance.playWrongAction();
				UserInterface.ShowVignetteOnArrowObject();
				return;
			}
			
			BigFarmSounds.instance.playClick();
			UserInterface.TutorialArrow.Kill();

			UserInterface.ShowBankWindow("item_money", null, true);

			if (BankClick != null)
			{
				BankClick();
			}
		}

		#endregion
	}
}
