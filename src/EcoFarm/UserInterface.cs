/*
 * Creates and hands out the game's screen UI: HUDs, panels, windows and popups are instantiated
 * from PrefabsList prefabs on first use, cached in fields, and passed to the WindowsManager to be
 * opened. Most Show/Open methods follow the same order: fetch or create the instance, push the
 * caller's data into it through an initializer or properties, then open it as a regular window, as
 * a child, or only when it is not already in the stack or on top. Windows are created under
 * _disabledTransform, HUDs under _hudTransform, and the login, connection-lost and progress panels
 * under _topLevelWindowsTransform. After a BuildingSpeedupWindow finishes showing, the camera is
 * shifted so the window fits inside the manager's inner border. A shared round vignette can also
 * be pointed at vehicles, tutorial-arrow targets or world positions, and a counter of open message
 * windows marks later message windows as queued.
 */
using System;
using System.Collections.Generic;
using EcoFarm.Billing;
using EcoFarm.Core;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace EcoFarm
{
    /// <summary>
    /// Single scene object that owns every lazily created UI instance listed below; other code
    /// reaches it through the Singleton base and calls its Show/Open methods instead of
    /// instantiating windows itself.
    /// </summary>
    public class UserInterface : Singleton<UserInterface>
    {
		#region unity references
		/// <summary>
		/// Parent transforms assigned in the inspector; each lazy getter picks one of them as the
		/// parent for its new instance, so the choice of parent decides which layer an instance
		/// lives in.
		/// </summary>
		[SerializeField] RectTransform _onFieldTransform;
        [SerializeField] RectTransform _hudTransform;
        [SerializeField] RectTransform _loadingTransform;
        [SerializeField] RectTransform _topLevelWindowsTransform;
        [SerializeField] RectTransform _disabledTransform;
        /// <summary>
        /// Exposed unchanged through BonusesLayer; nothing in this class instantiates under it.
        /// </summary>
        [SerializeField] RectTransform _bonusesLayer;

        /// <summary>
        /// Every window in this class is opened through this manager, and its WindowShowFinish
        /// event drives the camera correction in HandlerWindowShowFinish.
        /// </summary>
        [SerializeField] WindowsManager _windowsManager;
        /// <summary>
        /// Shared vignette used by the vignette methods at the end of the class; HideVignette
        /// tolerates it being unassigned, while the Show methods use it directly.
        /// </summary>
        [SerializeField] RoundVingetteController _roundVignette;
		#endregion

		/// <summary>
		/// Cached single instances; each stays null until its getter or Show method first runs, and
		/// is then reused by every later call.
		/// </summary>
		private LoadingScreen _loadingScreen;
		private LoginPanel _loginPanel;
        private ConnectionLostPanel _connectionLostPanel;
		private CommonHud _commonHud;
		private IHomeHud _homeHud;
		private IFriendHud _friendHud;
        [SerializeField] InputEventManager _inputEventManager;
        /// <summary>
        /// Built on first access of CacheMulti from the window manager's CacheContainer; serves the
        /// windows taken through GetFromCache instead of a dedicated field.
        /// </summary>
        private CacheMulti _cacheMulti;
        private FriendsWindow _friendsWindow;
        private MissionsListWindow _missionsListWindow;
        private MissionBriefingWindow _missionBriefingWindow;
		private DailyBonusWindow _dailyBonusWindow;
        private BuyOilWindow _buyOilWindow;
        private BuyItemsWindow _buyItemsWindow;
        private BankWindow _bankWindow;
        private BankWindow2 _bankWindow2;
        private SettingsWindow _settingsWindow;
        private ShopWindow _shopWindow;
        private TripsWindow _tripsWindow;
        private GarageWindow _garageWindow;
        private NotificationsWindow _notificationsWindow;
        private UpgradeWindow _upgradeWindow;
        private InventoryWindow _inventoryWindow;
        private ProductionWindow _productionWindow;
        private StatisticsWindow _statisticsWindow;
        private PackagingPlantWindow _packagingPlantWindow;
        private InsufficientStorageWindow _insufficientStorageWindow;
        private LevelUpWindow _levelUpWindow;
        private ComixWindow _comixWindow;
        private SendGiftsWindow _sendGiftsWindow;
        private BuyFertilizerWindow _buyFertilizerWindow;
        private DestroyConfirmWindow _destroyConfirmWindow;
        private BuildingSpeedupWindow _buildingSpeedupWindow;
        private ConnectionWindow _connectionWindow;
        private BuyExtensionWindow _buyExtensionWindow;
        private ExitWindow _exitWindow;
        private LogoutWindow _logoutWindow;
        private FacebookProgressPanel _facebookProgressPanel;
        private NewVehicleWindow _newVehicleWindow;
        private PurchaseCompleteWindow _purchaseCompleteWindow;
        private FortuneWheelWindow _fortuneWheelWindow;
        private ExchangeWindow _exchangeWindow;
        private PendingBonusWindow _pendingBonusWindow;
        private PurchaseCompleteWindow2 _purchaseCompleteWindow2;
        private FriendSelectorWindow _friendSelectorWindow;
        private GDPRWarningStartupWindow _gdprWarningStartupWindow;
        private AnimatedTutorialWindow _animatedTutorialWindow;
        private MoneyOfferWindow _moneyOfferWindow;
        private CoinsOfferWindow _coinsOfferWindow;
        /// <summary>
        /// Typed as the IWindow interface, so the null test in ShowWaitTimer is a plain C#
        /// reference check, not the UnityEngine.Object comparison that also treats destroyed
        /// objects as null.
        /// </summary>
        private IWindow _waitTimer;
        private RefillOilPopup _refillOilPopup;
            private QuickBuyItemPopup _quickBuyItemPopup;
        private AnnouncementWindow _announcementWindow;




        private InteractiveContainer _interactiveContainer;
        private FreeOilWindow _freeOilWindow;
        
        /// <summary>
        /// Created on first access of TutorialArrow; ShowVignetteOnArrowObject reads this field
        /// directly rather than through the property.
        /// </summary>
        private TutorialArrow _tutorialArrow;

        /// <summary>
        /// Number of message windows opened through ShowMessageWindow and not yet reported closed
        /// through OnMessageWindowClose; a value above 1 means a new message window is queued
        /// behind another.
        /// </summary>
        private int _openMessageWindows;

        /// <summary>
        /// The interface object is the screen canvas its HUD, windows and input sit on (read through
        /// GetComponent&lt;Canvas&gt;()).
        /// </summary>
        void Awake()
        {
            // A Canvas is added only when none is attached, so one already present on the object
            // keeps its settings.
            if (GetComponent<Canvas>() == null)
            {
                gameObject.AddComponent<Canvas>();
            }
        }

        void Start()
        {
            // Subscribed in Start, after all Awake calls, so the serialized window manager is
            // available by then.
            _windowsManager.WindowShowFinish += HandlerWindowShowFinish;
        }

        /// <summary>
        /// Корректируем камеру если окно слишком близко к краю
        /// </summary>
        private void HandlerWindowShowFinish(WindowsManager.StackItem stackItem)
        {
            // Only the building speedup window triggers a camera move; every other window that
            // finishes showing is ignored here.
            if (stackItem.Window is BuildingSpeedupWindow)
            {
                var wnd = stackItem.Window as BuildingSpeedupWindow;
                var wndCorners = wnd.GetWorldCorners();
                var borderCorners = _windowsManager.GetInnerBorderWorldCorners();

                // The code reads corner 0 as lower-left, 1 as upper-left and 2 as upper-right. The
                // camera moves only when the window is both narrower and shorter than the inner
                // border, since a larger window could not be brought inside by any shift.
                if (wndCorners[2].x - wndCorners[1].x < borderCorners[2].x - borderCorners[1].x &&
                    wndCorners[1].y - wndCorners[0].y < borderCorners[1].y - borderCorners[0].y)
                {
                    // Each axis gets the overshoot past whichever border edge the window crosses,
                    // or zero if it is inside. Example: window left edge at x=40 and border left
                    // at x=100 give offset.x = -60; a right edge of 900 against a border edge of
                    // 860 would give +40. The left and bottom edges are tested before the right
                    // and top ones.
                    Vector3 offset = new Vector3();
                    if (wndCorners[0].x < borderCorners[0].x)
                    {
                        offset.x = wndCorners[0].x - borderCorners[0].x;
                    }
                    else if (wndCorners[2].x > borderCorners[2].x)
                    {
                        offset.x = wndCorners[2].x - borderCorners[2].x;
                    }

                    if (wndCorners[0].y < borderCorners[0].y)
                    {
                        offset.y = wndCorners[0].y - borderCorners[0].y;
                    }
                    else if (wndCorners[1].y > borderCorners[1].y)
                    {
                        offset.y = wndCorners[1].y - borderCorners[1].y;
                    }

                    // The offset is treated as a screen-space vector: both the origin and the
                    // offset point are projected through the main camera, and subtracting the
                    // results turns the pixel offset into a world-space displacement.
                    Vector3 p1Tmp = Camera.main.ScreenToWorldPoint(Vector3.zero);
                    Vector3 p2Tmp = Camera.main.ScreenToWorldPoint(offset);

                    Vector3 resOffset = p2Tmp - p1Tmp;

                    // Only x and y of the displacement are added, so the camera's z stays as it
                    // was.
                    Vector3 cameraCenter = Game.Facade.CameraController.currentPosition;
                    cameraCenter.x += resOffset.x;
                    cameraCenter.y += resOffset.y;

                    // The camera moves smoothly toward the shifted center instead of jumping to
                    // it.
                    Game.Facade.CameraController.SmoothLookAt(cameraCenter);
                }
            }
        }

        /// <summary>
        /// Returns the inspector-assigned input manager; unlike most members here, it is never
        /// instantiated lazily.
        /// </summary>
        public InputEventManager EventManager
        {
            get 
            {
                return _inputEventManager;
            }
        }

        #region LoadingScreen

        /// <summary>
        /// Created under _loadingTransform on first access; later reads return the same instance.
        /// </summary>
        public LoadingScreen LoadingScreen
        {
			get
			{
				if (_loadingScreen == null)
				{
					_loadingScreen = Instantiate(Singleton<PrefabsList>.Instance.LoadingScreen, _loadingTransform);
				}
				return _loadingScreen;
			}
		}

		#endregion

		#region LoginPanel

        /// <summary>
        /// The panel is created under the top-level layer on first call, and ShowPanel runs on
        /// every call, including repeated ones.
        /// </summary>
        public void ShowLoginPanel()
		{
			if (_loginPanel == null)
			{
				_loginPanel = Instantiate(Singleton<PrefabsList>.Instance.LoginPanel, _topLevelWindowsTransform);
			}
			_loginPanel.ShowPanel();
		}

		/// <summary>
		/// Does nothing if the panel was never created, so it can be called before any
		/// ShowLoginPanel.
		/// </summary>
		public void HideLoginPanel()
		{
			if (_loginPanel != null)
				_loginPanel.HidePanel();
		}

		#endregion

        #region ConnectionLostPanel

        /// <summary>
        /// Only creates the panel under the top-level layer; showing and hiding are left to the
        /// caller.
        /// </summary>
        public ConnectionLostPanel ConnectionLostPanel
        {
            get
            {
                if (_connectionLostPanel == null)
                {
                    _connectionLostPanel = Instantiate(Singleton<PrefabsList>.Instance.ConnectionLostPanel, _topLevelWindowsTransform);
                }
                return _connectionLostPanel;
            }
        }

        #endregion
        #region FacebookProgressPanel

        /// <summary>
        /// Same create-once-then-ShowPanel pattern as the login panel, on the same top-level layer.
        /// </summary>
        public void ShowFacebookProgressPanel()
		{
			if (_facebookProgressPanel == null)
			{
				_facebookProgressPanel = Instantiate(Singleton<PrefabsList>.Instance.FacebookProgressPanel, _topLevelWindowsTransform);
			}
			_facebookProgressPanel.ShowPanel();
		}

		/// <summary>
		/// Does nothing if the panel was never created.
		/// </summary>
		public void HideFacebookProgressPanel()
		{
			if (_facebookProgressPanel != null)
				_facebookProgressPanel.HidePanel();
		}

		#endregion


		#region cache

		/// <summary>
		/// The cache is bound to the window manager's CacheContainer at first use, so it must not
		/// be read before _windowsManager is assigned.
		/// </summary>
		public CacheMulti CacheMulti
        {
            get
            {
                if (_cacheMulti == null)
                    _cacheMulti = new CacheMulti(_windowsManager.CacheContainer);
                return _cacheMulti;
            }
        }

        #endregion

        #region Friends


        /// <summary>
        /// Window getters in this class share one pattern: instantiate the PrefabsList prefab under
        /// _disabledTransform on first access, then return the cached instance. The
        /// UnityEngine.Object null check also recreates a window whose object was destroyed.
        /// </summary>
        public FriendsWindow FriendsWindow
        {
            get
            {
                if (_friendsWindow == null)
                {
                    _friendsWindow = Instantiate(Singleton<PrefabsList>.Instance.FriendsWindow, _disabledTransform);
                }
                return _friendsWindow;
            }
        }

        /// <summary>
        /// Initialize is called on each show, before the window is opened.
        /// </summary>
        public void ShowFriendsWindow()
        {
            var wnd = FriendsWindow;
            wnd.Initialize();
            _windowsManager.Open(wnd);
        }

        #endregion

        #region Friends

        public SendGiftsWindow SendGiftsWindow
        {
            get
            {
                if (_sendGiftsWindow == null)
                {
                    _sendGiftsWindow = Instantiate(Singleton<PrefabsList>.Instance.SendGiftsWindow, _disabledTransform);
                }
                return _sendGiftsWindow;
            }
        }

        /// <summary>
        /// The child flag is handed to the window manager unchanged, so the caller chooses whether
        /// the window opens as a child.
        /// </summary>
        public void ShowSendGiftsWindow(com.evvidor.bigfarm.data.Player player, bool child)
        {
            var wnd = SendGiftsWindow;
            wnd.Initialize(player);
            _windowsManager.Open(wnd, child);
        }

        #endregion

        #region BuyFertilizer

        public BuyFertilizerWindow BuyFertilizerWindow
        {
            get
            {
                if (_buyFertilizerWindow == null)
                {
                    _buyFertilizerWindow = Instantiate(Singleton<PrefabsList>.Instance.BuyFertilizerWindow, _disabledTransform);
                }
                return _buyFertilizerWindow;
            }
        }

        /// <summary>
        /// No data is pushed into this window; it is opened as it stands.
        /// </summary>
        public void ShowBuyFertilizerWindow(bool child = false)
        {
            var wnd = BuyFertilizerWindow;
            _windowsManager.Open(wnd, child);
        }
        #endregion

        #region Missions

        public MissionsListWindow MissionsListWindow
        {
            get
            {
                if (_missionsListWindow == null)
                {
                    _missionsListWindow = Instantiate(Singleton<PrefabsList>.Instance.MissionsListWindow, _disabledTransform);
                }
                return _missionsListWindow;
            }
        }

        public void ShowMissionsListWindow()
        {
            _windowsManager.Open(MissionsListWindow);
        }

        public MissionBriefingWindow MissionBriefingWindow
        {
            get
            {
                if (_missionBriefingWindow == null)
                {
                    _missionBriefingWindow = Instantiate(Singleton<PrefabsList>.Instance.MissionBriefingWindow, _disabledTransform);
                }
                return _missionBriefingWindow;
            }
        }

        /// <summary>
        /// The mission is set on the shared briefing window before it is opened as a child; a
        /// second briefing replaces the mission of the first, since both use one instance.
        /// </summary>
        public void ShowMissionBriefingWindow(com.evvidor.bigfarm.missions.Mission mission)
        {
            MissionBriefingWindow.Mission = mission;
            _windowsManager.OpenChild(MissionBriefingWindow);
        }

        public void ShowLevelUpWindow(int level)
        {
            // Level-up and mission-complete windows come from CacheMulti rather than a single
            // cached field, and each is initialized before it is opened.
            var wnd = CacheMulti.GetFromCache(Singleton<PrefabsList>.Instance.LevelUpWindow);
            wnd.Initialize(level);
            _windowsManager.Open(wnd);
        }

        public void ShowMissionCompleteWindow(com.evvidor.bigfarm.missions.Mission mission)
        {
            var wnd = CacheMulti.GetFromCache(Singleton<PrefabsList>.Instance.MissionCompleteWindow);
            wnd.Initialize(mission);
            _windowsManager.Open(wnd);
        }

        #endregion

        #region Comix

        /// <summary>
        /// The window is returned after opening so the caller can keep working with the instance it
        /// was given.
        /// </summary>
        public ComixWindow ShowComixWindow(string url, string text)
        {
            var wnd = CacheMulti.GetFromCache(Singleton<PrefabsList>.Instance.ComixWindow);
            wnd.SetData(url, text);
            _windowsManager.Open(wnd);
            return wnd;
        }

        #endregion
        #region Announcement

        /// <summary>
        /// Title defaults to an empty string; url and text are passed through as given.
        /// </summary>
        public AnnouncementWindow ShowAnnouncementWindow(string url, string text, string title = "")
        {
            var wnd = CacheMulti.GetFromCache(Singleton<PrefabsList>.Instance.AnnouncementWindow);
            wnd.SetData(url, text, title);
            _windowsManager.Open(wnd);
            return wnd;
        }

        #endregion

        #region Production

        public ProductionWindow ProductionWindow
        {
            get
            {
                if (_productionWindow == null)
                {
                    _productionWindow = Instantiate(Singleton<PrefabsList>.Instance.ProductionWindow, _disabledTransform);
                }
                return _productionWindow;
            }
        }

        /// <summary>
        /// The field object is assigned through a property before the window opens as a child.
        /// </summary>
        public void ShowProductionWindow(com.evvidor.bigfarm.field.GameFieldObject gameFieldObject)
        {
            var wnd = ProductionWindow;
            wnd.GameFieldObject = gameFieldObject;
            _windowsManager.OpenChild(wnd);
        }

        #endregion

        #region PackagingPlant

        public PackagingPlantWindow PackagingPlantWindow
        {
            get
            {
                if (_packagingPlantWindow == null)
                {
                    _packagingPlantWindow = Instantiate(Singleton<PrefabsList>.Instance.PackagingPlantWindow, _disabledTransform);
                }
                return _packagingPlantWindow;
            }
        }

        /// <summary>
        /// Both the field object and the recipe go through Initialize before the window opens as a
        /// child.
        /// </summary>
        public void ShowPackagingPlantWindow(com.evvidor.bigfarm.field.GameFieldObject gameFieldObject, com.evvidor.bigfarm.data.RecipeVO recipe)
        {
            var wnd = PackagingPlantWindow;
            wnd.Initialize(gameFieldObject, recipe);
            _windowsManager.OpenChild(wnd);
        }

        #endregion

        #region Statistics

        public StatisticsWindow StatisticsWindow
        {
            get
            {
                if (_statisticsWindow == null)
                {
                    _statisticsWindow = Instantiate(Singleton<PrefabsList>.Instance.StatisticsWindow, _disabledTransform);
                }
                return _statisticsWindow;
            }
        }

        /// <summary>
        /// Refresh runs before gameFieldObject is assigned; the window then opens as a child.
        /// </summary>
        public void ShowStatisticsWindow(com.evvidor.bigfarm.field.GameFieldObject gameFieldObject)
        {
            var wnd = StatisticsWindow;
            wnd.Refresh();
            wnd.gameFieldObject = gameFieldObject;
            _windowsManager.OpenChild(wnd);
        }

        #endregion

        #region DailyBonus

        public DailyBonusWindow DailyBonusWindow
        {
            get
            {
                if (_dailyBonusWindow == null)
                {
                    _dailyBonusWindow = Instantiate(Singleton<PrefabsList>.Instance.DailyBonusWindow, _disabledTransform);
                }
                return _dailyBonusWindow;
            }
        }

        /// <summary>
        /// The day number is stored on the window before it opens.
        /// </summary>
        public void ShowDailyBonusWindow(int day)
        {
            var wnd = DailyBonusWindow;
            wnd.CurrentDay = day;
            _windowsManager.Open(wnd);
        }
        #endregion

        #region Oil

        public BuyOilWindow BuyOilWindow
        {
            get
            {
                if (_buyOilWindow == null)
                {
                    _buyOilWindow = Instantiate(Singleton<PrefabsList>.Instance.BuyOilWindow, _disabledTransform);
                }
                return _buyOilWindow;
            }
        }

        /// <summary>
        /// Opened without any initialization; only the child flag varies.
        /// </summary>
        public void ShowBuyOilWindow(bool child = false)
        {
            _windowsManager.Open(BuyOilWindow, child);
        }
        #endregion

        #region Items

        public BuyItemsWindow BuyItemsWindow
        {
            get
            {
                if (_buyItemsWindow == null)
                {
                    _buyItemsWindow = Instantiate(Singleton<PrefabsList>.Instance.BuyItemsWindow, _disabledTransform);
                }
                return _buyItemsWindow;
            }
        }

        /// <summary>
        /// The four buy-items entry points share one BuyItemsWindow instance and differ only in how
        /// they initialize it; each call overwrites the state left by the previous one. This one
        /// puts it in refill mode for the given field object.
        /// </summary>
        public void ShowRefillBuildingWindow(com.evvidor.bigfarm.field.GameFieldObject gameFieldObject, bool child = false)
        {
            BuyItemsWindow.InitializeAsRefillWindow(gameFieldObject);
            _windowsManager.Open(BuyItemsWindow, child);
        }

        /// <summary>
        /// Initializes the shared window from a field object instead of an item list.
        /// </summary>
        public void ShowBuyItemsWindow(com.evvidor.bigfarm.field.GameFieldObject gameFieldObject, bool child = false)
        {
            BuyItemsWindow.Initialize(gameFieldObject);
            _windowsManager.Open(BuyItemsWindow, child);
        }

        /// <summary>
        /// Mode BuyItems with the list of needed prices; the callback is handed to the window.
        /// </summary>
        public void ShowBuyItemsWindow(List<com.evvidor.bigfarm.data.PriceVO> neededItems, Action callback, bool child = false)
        {
            BuyItemsWindow.Initialize(neededItems, BuyItemsWindow.ModeEnum.BuyItems, callback);
            _windowsManager.Open(BuyItemsWindow, child);
        }

        /// <summary>
        /// Same as the overload above but with mode BuyCollectionItem and an extra false argument
        /// to Initialize.
        /// </summary>
        public void ShowBuyCollectionItemWindow(List<com.evvidor.bigfarm.data.PriceVO> neededItems, Action callback, bool child = false)
        {
            BuyItemsWindow.Initialize(neededItems, BuyItemsWindow.ModeEnum.BuyCollectionItem, callback, false);
            _windowsManager.Open(BuyItemsWindow, child);
        }

        #endregion

        #region Bank

        public BankWindow BankWindow
        {
            get
            {
                if (_bankWindow == null)
                {
                    _bankWindow = Instantiate(Singleton<PrefabsList>.Instance.BankWindow, _disabledTransform);
                }
                return _bankWindow;
            }
        }


        /// <summary>
        /// A second bank window type with its own cached instance; ShowBankWindow opens this one,
        /// not the BankWindow property above.
        /// </summary>
        public BankWindow2 BankWindow2
        {
            get
            {
                if (_bankWindow2 == null)
                {
                    _bankWindow2 = Instantiate(Singleton<PrefabsList>.Instance.BankWindow2, _disabledTransform);
                }
                return _bankWindow2;
            }
        }

        public void ShowBankWindow(string resourceId, Action callback, bool child = false)
        {
            var bankWindow = BankWindow2;
            // A null resource id falls back to "item_money"; any other value, including an empty
            // string, is passed through.
            bankWindow.Initialize(resourceId ?? "item_money", callback);
            _windowsManager.Open(bankWindow, child);
        }

        #endregion

        #region Inventory

        public InventoryWindow InventoryWindow
        {
            get
            {
                if (_inventoryWindow == null)
                {
                    _inventoryWindow = Instantiate(Singleton<PrefabsList>.Instance.InventoryWindow, _disabledTransform);
                }
                return _inventoryWindow;
            }
        }
        

        /// <summary>
        /// Initialize runs on every call; the navigation fields are written only when at least one
        /// of helpItem, req or tab is non-null, and in that case the help arrow is switched on.
        /// </summary>
        public void ShowInventoryWindow(string helpItem = null, com.evvidor.bigfarm.missions.MissionRequirement req = null, string tab = null)
        {
            var wnd = InventoryWindow;
            wnd.Initialize();
            if (helpItem != null || req != null || tab != null)
            {
                wnd.NavItemId = helpItem;
                wnd.NavMissionRequirement = req;
                wnd.NavToTab = tab;
                wnd.NavShowArrow = true;
            }
            // Opened through the property, which returns the same instance held in wnd.
            _windowsManager.Open(InventoryWindow);
        }

        /// <summary>
        /// Because tab is always non-null here, the navigation block in ShowInventoryWindow always
        /// runs and the arrow is shown even when helpItem is null.
        /// </summary>
        public void ShowCollectionsWindow(string helpItem = null)
        {
            this.ShowInventoryWindow(helpItem, null, "tab_collection");
        }


        #endregion

        #region Discount

        /// <summary>
        /// Показывает окно скидки.
        /// </summary>
        /// <param name="discount">Описание скидки</param>
        public com.evvidor.bigfarm.Discounts.IDiscountWindow ShowDiscountWindow(com.evvidor.bigfarm.data.DiscountVO discount)
        {
            // No cached field: each call instantiates a new discount window under
            // _disabledTransform.
            var wnd = Instantiate(Singleton<PrefabsList>.Instance.DiscountWindow, _disabledTransform);
            wnd.Initialize(discount);
            _windowsManager.Open(wnd);
            return wnd;
        }

        #endregion

        #region Upgrade

        /// <summary>
        /// The window is created on first call without a separate getter, and initialized with the
        /// field object even when it is already open.
        /// </summary>
        public void ShowUpgradeWindow(com.evvidor.bigfarm.field.GameFieldObject gameFieldObject)
        {
            if (_upgradeWindow == null)
            {
                _upgradeWindow = Instantiate(Singleton<PrefabsList>.Instance.UpgradeWindow, _disabledTransform);
            }
            _upgradeWindow.Initialize(gameFieldObject);
            // Opened only when the manager reports the window is not already in its stack.
            _windowsManager.OpenIfNotInStack(_upgradeWindow);
        }

        #endregion

        #region Settings

        public SettingsWindow SettingsWindow
        {
            get
            {
                if (_settingsWindow == null)
                {
                    _settingsWindow = Instantiate(Singleton<PrefabsList>.Instance.SettingsWindow, _disabledTransform);
                }
                return _settingsWindow;
            }
        }

        public void ShowSettingsWindow()
        {
            _windowsManager.Open(SettingsWindow);
        }

        #endregion

        #region Shop

        public ShopWindow ShopWindow
        {
            get
            {
                if (_shopWindow == null)
                {
                    _shopWindow = Instantiate(Singleton<PrefabsList>.Instance.ShopWindow, _disabledTransform);
                }
                return _shopWindow;
            }
        }

        /// <summary>
        /// Initialize runs first in every case. If the shop is not the top window it is opened; if
        /// it is on top and active, NavigateTo runs instead; if it is on top but not active,
        /// nothing more happens.
        /// </summary>
        public void ShowShopWindow(string itemId = null, com.evvidor.bigfarm.missions.MissionRequirement requirement = null, bool showArrow = true, bool inventory = false)
        {
            var wnd = ShopWindow;
            wnd.Initialize(itemId, requirement, showArrow, inventory);
            if (!_windowsManager.IsWindowOnTop(wnd))
            {
                _windowsManager.OpenIfNotOnTop(wnd);
            }
            else if (_windowsManager.IsWindowOnTopAndActive(wnd))
            {
                ShopWindow.NavigateTo();
            }
        }

        /// <summary>
        /// Same three-way branch as ShowShopWindow, but the window is initialized with a tab name.
        /// </summary>
        public void ShowShopWindowOnTab(string tabName)
        {
            var wnd = ShopWindow;
            wnd.InitializeWithTabName(tabName);
            if (!_windowsManager.IsWindowOnTop(wnd))
            {
                _windowsManager.OpenIfNotOnTop(wnd);
            }
            else if (_windowsManager.IsWindowOnTopAndActive(wnd))
            {
                ShopWindow.NavigateTo();
            }
        }

        /// <summary>
        /// No on-top test here beyond OpenIfNotOnTop, and NavigateTo is not called.
        /// </summary>
        public void ShowShopWindowFromGarage(int garageType)
        {
            var wnd = ShopWindow;
            wnd.InitializeWithGarageType(garageType);
            _windowsManager.OpenIfNotOnTop(wnd);
        }
        #endregion

        #region InsufficientStorage

        public InsufficientStorageWindow InsufficientStorageWindow
        {
            get
            {
                if (_insufficientStorageWindow == null)
                {
                    _insufficientStorageWindow = Instantiate(Singleton<PrefabsList>.Instance.InsufficientStorageWindow, _disabledTransform);
                }
                return _insufficientStorageWindow;
            }
        }

        /// <summary>
        /// The item is set through SetData, and the window always opens as a child.
        /// </summary>
        public void ShowInsufficientStorageWindow(com.evvidor.bigfarm.library.LibraryItem item)
        {
            var wnd = InsufficientStorageWindow;
            wnd.SetData(item);
            _windowsManager.Open(wnd, true);
        }

        #endregion

        #region DestroyConfirm

        /// <summary>
        /// Private getter; destroy and move-to-warehouse confirmations share this one instance.
        /// </summary>
        DestroyConfirmWindow DestroyConfirmWindow
        {
            get
            {
                if (_destroyConfirmWindow == null)
                {
                    _destroyConfirmWindow = Instantiate(Singleton<PrefabsList>.Instance.DestroyConfirmWindow, _disabledTransform);
                }
                return _destroyConfirmWindow;
            }
        }

        /// <summary>
        /// Mode Destroy; the mode decides which action the shared confirmation window is set up
        /// for.
        /// </summary>
        public void ShowDestroyConfirmWindow(com.evvidor.bigfarm.field.GameFieldObject fieldObject)
        {
            var wnd = DestroyConfirmWindow;
            wnd.Initialize(fieldObject, DestroyConfirmWindow.ModeEnum.Destroy);
            _windowsManager.Open(wnd);
        }

        /// <summary>
        /// Same window and field object as the destroy confirmation, with mode MoveToWarehouse.
        /// </summary>
        public void ShowMoveToWarehouseConfirmWindow(com.evvidor.bigfarm.field.GameFieldObject fieldObject)
        {
            var wnd = DestroyConfirmWindow;
            wnd.Initialize(fieldObject, DestroyConfirmWindow.ModeEnum.MoveToWarehouse);
            _windowsManager.Open(wnd);
        }


        #endregion

        #region Building speedup

        public BuildingSpeedupWindow BuildingSpeedupWindow
        {
            get
            {
                if (_buildingSpeedupWindow == null)
                {
                    _buildingSpeedupWindow = Instantiate(Singleton<PrefabsList>.Instance.BuildingSpeedupWindow, _disabledTransform);
                }
                return _buildingSpeedupWindow;
            }
        }

        /// <summary>
        /// Once this window finishes showing, HandlerWindowShowFinish may move the camera to keep
        /// it inside the border.
        /// </summary>
        public void ShowBuildingSpeedupWindow(com.evvidor.bigfarm.field.GameFieldObject gameFieldObject)
        {
            var wnd = BuildingSpeedupWindow;
            wnd.Initialize(gameFieldObject);
            _windowsManager.Open(wnd);
        }

        #endregion

        #region Trips window

        /// <summary>
        /// Only the getter lives here; the trips Show methods are in the Trips region further down.
        /// </summary>
        public TripsWindow TripsWindow
        {
            get
            {
                if (_tripsWindow == null)
                {
                    _tripsWindow = Instantiate(Singleton<PrefabsList>.Instance.TripsWindow, _disabledTransform);
                }
                return _tripsWindow;
            }
        }

        #endregion

        #region Garage window

        public GarageWindow GarageWindow
        {
            get
            {
                if (_garageWindow == null)
                {
                    _garageWindow = Instantiate(Singleton<PrefabsList>.Instance.GarageWindow, _disabledTransform);
                }
                return _garageWindow;
            }
        }

        /// <summary>
        /// The window is opened first and initialized afterwards, the reverse of most Show methods
        /// in this class.
        /// </summary>
        public void ShowGarageWindow(com.evvidor.bigfarm.field.GameFieldObject gameFieldObject)
        {
            _windowsManager.Open(GarageWindow);
            GarageWindow.Initialize(gameFieldObject);
        }

        /// <summary>
        /// Opens the garage window, then fills it from the given vehicle list.
        /// </summary>
        public void ShowVehiclesWindow(List<com.evvidor.bigfarm.transport.VehicleVO> vehicles)
        {
            _windowsManager.Open(GarageWindow);
            GarageWindow.Initialize(vehicles);
        }
        
        /// <summary>
        /// A single vehicle is wrapped in a one-element list; scrolling and the optional help arrow
        /// run after Initialize has filled the list.
        /// </summary>
        public void ShowVehiclesWindow(com.evvidor.bigfarm.transport.VehicleVO vehicle, bool showArrow = false, com.evvidor.bigfarm.missions.MissionRequirement req = null)
        {
            var wnd = this.GarageWindow;
            _windowsManager.Open(wnd);
            wnd.Initialize(new List<com.evvidor.bigfarm.transport.VehicleVO>() { vehicle });
            wnd.ScrollToVehicle(vehicle);
            if (showArrow)
            {
                wnd.ShowHelpArrowOnElement(vehicle, req);
            }
        }
        #endregion

        #region BuyExtension window

        BuyExtensionWindow BuyExtensionWindow
        {
            get
            {
                if (_buyExtensionWindow == null)
                {
                    _buyExtensionWindow = Instantiate(Singleton<PrefabsList>.Instance.BuyExtensionWindow, _disabledTransform);
                }
                return _buyExtensionWindow;
            }
        }

        /// <summary>
        /// The extension number and area coordinates go through Initialize before the window opens.
        /// </summary>
        public void OpenBuyExtensionWindow(int extensionNumber, int areaX, int areaY)
        {
            var wnd = BuyExtensionWindow;
            wnd.Initialize(extensionNumber, areaX, areaY);
            _windowsManager.Open(wnd);
        }
        #endregion

        #region ExitWindow window

        ExitWindow ExitWindow
        {
            get
            {
                if (_exitWindow == null)
                {
                    _exitWindow = Instantiate(Singleton<PrefabsList>.Instance.ExitWindow, _disabledTransform);
                }
                return _exitWindow;
            }
        }

        /// <summary>
        /// Initialize runs each time before the window is opened.
        /// </summary>
        public void OpenExitWindow()
        {
            var wnd = ExitWindow;
            wnd.Initialize();
            _windowsManager.Open(wnd);
        }
        #endregion

        #region LogoutWindow window

        LogoutWindow LogoutWindow
        {
            get
            {
                if (_logoutWindow == null)
                {
                    _logoutWindow = Instantiate(Singleton<PrefabsList>.Instance.LogoutWindow, _disabledTransform);
                }
                return _logoutWindow;
            }
        }

        /// <summary>
        /// Same create, initialize and open order as the exit window.
        /// </summary>
        public void OpenLogoutWindow()
        {
            var wnd = LogoutWindow;
            wnd.Initialize();
            _windowsManager.Open(wnd);
        }
        #endregion

        #region New vehicle window

        NewVehicleWindow NewVehicleWindow
        {
            get
            {
                if (_newVehicleWindow == null)
                {
                    _newVehicleWindow = Instantiate(Singleton<PrefabsList>.Instance.NewVehicleWindow, _disabledTransform);
                }
                return _newVehicleWindow;
            }
        }

        /// <summary>
        /// shareButton is passed to the window's initializer; child is passed to the window
        /// manager.
        /// </summary>
        public void OpenNewVehicleWindow(com.evvidor.bigfarm.library.LibraryItem vehicle, bool shareButton, bool child = false)
        {
            var wnd = NewVehicleWindow;
            wnd.Initialize(vehicle, shareButton);
            _windowsManager.Open(wnd, child);
        }
        #endregion

        #region PurchaseComplete window

        /// <summary>
        /// Window used only by the obsolete currency-purchase overload below; the two newer
        /// overloads use PurchaseCompleteWindow2.
        /// </summary>
        PurchaseCompleteWindow PurchaseCompleteWindow
        {
            get
            {
                if (_purchaseCompleteWindow == null)
                {
                    _purchaseCompleteWindow = Instantiate(Singleton<PrefabsList>.Instance.PurchaseCompleteWindow, _disabledTransform);
                }
                return _purchaseCompleteWindow;
            }
        }

        PurchaseCompleteWindow2 PurchaseCompleteWindow2
        {
            get
            {
                if (_purchaseCompleteWindow2 == null)
                {
                    _purchaseCompleteWindow2 = Instantiate(Singleton<PrefabsList>.Instance.PurchaseCompleteWindow2, _disabledTransform);
                }
                return _purchaseCompleteWindow2;
            }
        }



        /// <summary>
        /// The totals come in as uint, so negative counts cannot be expressed; gift is optional.
        /// </summary>
        [Obsolete("Используется старым окном покупки валюты")]
        public void OpenPurchaseCompleteWindow(string itemId, uint total, uint bonus, uint coupons, com.evvidor.bigfarm.data.PriceVO gift = null, bool child = false)
        {
            var wnd = PurchaseCompleteWindow;
            wnd.Initialize(itemId, total, bonus, coupons, gift);
            _windowsManager.Open(wnd, child);
        }

        /// <summary>
        /// Initializes PurchaseCompleteWindow2 from a billing product and its payment record.
        /// </summary>
        public void OpenPurchaseCompleteWindow(IBillingProduct product, com.evvidor.bigfarm.data.PaymentVO payment, bool child = false)
        {
            var wnd = PurchaseCompleteWindow2;
            wnd.Initialize(product, payment);
            _windowsManager.Open(wnd, child);
        }

        /// <summary>
        /// Uses the same PurchaseCompleteWindow2 instance as the overload above, initialized from a
        /// main price and a list of extra ones.
        /// </summary>
        public void OpenPurchaseCompleteWindow(com.evvidor.bigfarm.data.PriceVO product, List<com.evvidor.bigfarm.data.PriceVO> additionalProducts, bool child = false)
        {
            var wnd = PurchaseCompleteWindow2;
            wnd.Initialize(product, additionalProducts);
            _windowsManager.Open(wnd, child);
        }

        #endregion

        #region Fortune wheel

        FortuneWheelWindow FortuneWheelWindow
        {
            get
            {
                if (null == _fortuneWheelWindow)
                {
                    _fortuneWheelWindow = Instantiate(Singleton<PrefabsList>.Instance.FortuneWheelWindow,
                                                      _disabledTransform);
                }
                return _fortuneWheelWindow;
            }
        }

        /// <summary>
        /// Initialize runs before each opening.
        /// </summary>
        public void OpenFortuneWheelWindow()
        {
            var wnd = FortuneWheelWindow;
            wnd.Initialize();
            _windowsManager.Open(wnd);
        }
        #endregion

        #region GDPRWindow

        /// <summary>
        /// The window is created on the first call only, and the callback is attached only at that
        /// moment; later calls open the same instance with the callback it already has and ignore
        /// their onAgree argument.
        /// </summary>
        public void ShowGDPRWindow(System.Action onAgree)
        {
            if (_gdprWarningStartupWindow == null)
            {
                _gdprWarningStartupWindow = Instantiate(Singleton<PrefabsList>.Instance.GDPRWarningStartupWindow,
                                                      _disabledTransform);
                _gdprWarningStartupWindow.OnAgree = onAgree;
            }
            _windowsManager.Open(_gdprWarningStartupWindow);
        }

        #endregion
        #region WaitTimerWindow

        /// <summary>
        /// Окно слоя, которое крутится по кругу и блокирует взаимодействие.
        /// </summary>
        public void ShowWaitTimer()
        {
            // The single instance is opened as a child on every call; no test against the stack is
            // made here.
            if (_waitTimer == null)
            {
                _waitTimer = Instantiate(Singleton<PrefabsList>.Instance.WaitTimer,
                                          _disabledTransform);
            }
            _windowsManager.OpenChild(_waitTimer);
        }


        #endregion
        #region AnimatedTutorialWindow

        /// <summary>
        /// The window is opened before ShowTutorial is given the id.
        /// </summary>
        public void ShowAnimatedTutorial(string TutorialID)
        {                        
            if (_animatedTutorialWindow ==null)
            {                
                _animatedTutorialWindow = Instantiate(Singleton<PrefabsList>.Instance.AnimatedTutorialWindow, _disabledTransform);                
            }
            _windowsManager.Open(_animatedTutorialWindow);
            _animatedTutorialWindow.ShowTutorial(TutorialID);
        }

        #endregion


        #region Trips

        /// <summary>
        /// Initialize gets the tab, a null vehicle and true; it scrolls to the trip before opening,
        /// and the help arrow is added only after the window is in the stack.
        /// </summary>
        public void ShowTripsWindow(com.evvidor.bigfarm.data.TripVO trip = null, bool showArrow = false, com.evvidor.bigfarm.missions.MissionRequirement req = null, string tab = "trips")
        {
            TripsWindow.Initialize(tab, null, true);
            TripsWindow.ScrollToTrip(trip);
            // Does not reopen the window if it is already in the stack, but the Initialize and
            // scroll calls above still reset its content.
            _windowsManager.OpenIfNotInStack(TripsWindow);
            if (showArrow)
            {
                TripsWindow.ShowHelpArrowOnElement(trip, req);
            }
        }

        /// <summary>
        /// Same flow as ShowTripsWindow, but on the "garage" tab, scrolled to a vehicle.
        /// </summary>
        public void ShowTripsWindowOnVehicle(com.evvidor.bigfarm.transport.VehicleVO vehicle, bool showArrow = false, com.evvidor.bigfarm.missions.MissionRequirement req = null)
        {
            TripsWindow.Initialize("garage", null, true);
            TripsWindow.ScrollToVehicle(vehicle);
            _windowsManager.OpenIfNotInStack(TripsWindow);
            if (showArrow)
            {
                TripsWindow.ShowHelpArrowOnElement(vehicle, req);
            }
        }

        /// <summary>
        /// Initialize is given the vehicle and false, unlike the two methods above, which pass null
        /// and true.
        /// </summary>
        public void ShowTripsForSpecificVehicle(com.evvidor.bigfarm.transport.VehicleVO vehicle)
        {
            // When the window on top is a GarageWindow, CloseWindow() is called on the facade's
            // WindowsManager before the trips window is opened.
            if (Singleton<WindowsManager>.Instance.WindowOnTop is GarageWindow)
            {
                Game.Facade.WindowsManager.CloseWindow();
            }

            TripsWindow.Initialize("trips", vehicle, false);
            _windowsManager.OpenIfNotInStack(TripsWindow);
        }

        /// <summary>
        /// dynamicCount defaults to 0; all arguments go to InitializeWithSpecialTrip before the
        /// window is opened if not in the stack.
        /// </summary>
        public void ShowTripsForSpecialVehicle(com.evvidor.bigfarm.transport.VehicleVO vehicle, com.evvidor.bigfarm.field.GameFieldObject gameFieldObject, Data.RecipeNew recipe, string dynamicType, int dynamicCount = 0)
        {
            TripsWindow.InitializeWithSpecialTrip(vehicle, gameFieldObject, recipe, dynamicType, dynamicCount);
            _windowsManager.OpenIfNotInStack(TripsWindow);
        }


        #endregion

        #region MessageWindow

        /// <summary>
        /// Message windows come from CacheMulti. The title falls back to an empty string when null,
        /// but text is assigned as given.
        /// </summary>
        public MessageWindow ShowMessageWindow(string title, string text, string npc, bool child = false, Action closeCallback=null)
        {
            var wnd = CacheMulti.GetFromCache(Singleton<PrefabsList>.Instance.MessageWindow);
            wnd.Title = title==null ? string.Empty : title;
            wnd.Text = text;
            wnd.Npc = com.evvidor.bigfarm.data.NPC.GetCorrectNPC(npc);
            // The static PreviousWindowNPC receives the raw npc argument, not the value returned
            // by GetCorrectNPC.
            MessageWindow.PreviousWindowNPC = npc;
            if (closeCallback != null)
            {
                // A null callback leaves whatever CloseCallback the window already held.
                wnd.CloseCallback = closeCallback;
            }

            _windowsManager.Open(wnd, child);

            // The count rises after Open. Example: first window 0→1, InQueue false; a second one
            // while the first is open, 1→2, InQueue true.
            _openMessageWindows++;
            wnd.InQueue = _openMessageWindows > 1;

            return wnd;
        }

        /// <summary>
        /// Must be called once for each message window that closes, or the counter stops matching
        /// the number of windows shown.
        /// </summary>
        public void OnMessageWindowClose(MessageWindow window)
        {
            // Continuing the example above: closing with a count of 2 calls HidePrevious on the
            // closing window, then the count drops to 1; closing the last one only decrements.
            if (_openMessageWindows > 1)
            {
                window.HidePrevious();
            }
            _openMessageWindows--;
        }

        #endregion
        #region NotificationsWindow

        private NotificationsWindow NotificationsWindow
        {
            get
            {
                if (_notificationsWindow == null)
                {
                    _notificationsWindow = Instantiate(Singleton<PrefabsList>.Instance.NotificationsWindow, _disabledTransform);
                }
                return _notificationsWindow;
            }
        }

        /// <summary>
        /// Private overload that takes the list; the public one below decides whether it runs.
        /// </summary>
        private void ShowNotificationsWindow(List<com.evvidor.bigfarm.data.NotificationVO> notifications)
        {
            var wnd = NotificationsWindow;
            wnd.Initialize(notifications);
            _windowsManager.Open(wnd);
        }

        /// <summary>
        /// Returns without creating or opening anything when the global notifications object, its
        /// args list, or that list's contents are missing or empty.
        /// </summary>
        public void ShowNotificationsWindow()
        {
            if (com.evvidor.bigfarm.BigFarmGlobals.NOTIFICATIONS == null ||
                com.evvidor.bigfarm.BigFarmGlobals.NOTIFICATIONS.args == null ||
                com.evvidor.bigfarm.BigFarmGlobals.NOTIFICATIONS.args.Count == 0)
            {
                return;
            }
            ShowNotificationsWindow(com.evvidor.bigfarm.BigFarmGlobals.NOTIFICATIONS.args);
        }

        #endregion

        #region ConnectionWindow

        ConnectionWindow ConnectionWindow
        {
            get
            {
                if (_connectionWindow == null)
                {
                    _connectionWindow = Instantiate(Singleton<PrefabsList>.Instance.ConnectionWindow, _disabledTransform);
                }
                return _connectionWindow;
            }
        }

        /// <summary>
        /// Initialize runs with the new reason even when the window is already shown, so an open
        /// connection window picks up the latest reason.
        /// </summary>
        public void ShowConnectionWindow(string reason = null)
        {
            var wnd = ConnectionWindow;
            wnd.Initialize(reason);
            // Opened as a child only when not already in the stack, so repeated connection errors
            // do not stack duplicates.
            if (!_windowsManager.IsWindowInStack(wnd))
            {
                _windowsManager.OpenChild(wnd);
            }
        }

        #endregion

        #region ExchangeWindow

        public ExchangeWindow ExchangeWindow
        {
            get
            {
                if (_exchangeWindow == null)
                {
                    _exchangeWindow = Instantiate(Singleton<PrefabsList>.Instance.ExchangeWindow, _disabledTransform);
                }
                return _exchangeWindow;
            }
        }

        /// <summary>
        /// The mission is passed to Initialize before opening; child defaults to false.
        /// </summary>
        public void OpenExchangeWindow(com.evvidor.bigfarm.missions.Mission mission, bool child = false)
        {
            var wnd = ExchangeWindow;
            wnd.Initialize(mission);
            _windowsManager.Open(wnd, child);
        }


        #endregion

        #region PendingBonusWindow


        /// <summary>
        /// Отложенный бонус.
        /// </summary>
        public void ShowPendingBonusWindow(com.evvidor.bigfarm.data.PendingBonusVO bonus)
        {
            // Like the discount window, a new pending-bonus window is instantiated on every call
            // instead of being cached.
            var wnd = Instantiate(Singleton<PrefabsList>.Instance.PendingBonusWindow, _disabledTransform);
            wnd.Initialize(bonus);
            _windowsManager.Open(wnd);
        }


        #endregion

        #region FriendSelectorWindow

        public FriendSelectorWindow FriendSelectorWindow
        {
            get
            {
                if (_friendSelectorWindow == null)
                {
                    _friendSelectorWindow = Instantiate(Singleton<PrefabsList>.Instance.FriendSelectorWindow, _disabledTransform);
                }
                return _friendSelectorWindow;
            }
        }

        /// <summary>
        /// Uses the Init method rather than Initialize, and always opens as a child through the
        /// named argument.
        /// </summary>
        public void ShowAskForItemFriendsWindow(com.evvidor.bigfarm.library.LibraryItem item, int callsLeft, Action<string[]> callbackOk)
        {
            var wnd = FriendSelectorWindow;
            wnd.Init(item, callsLeft, callbackOk);
            _windowsManager.Open(wnd, child: true);
        }
        #endregion

        #region MoneyOfferWindow
        /// <summary>
        /// Created on first call, then reinitialized with the given product before each opening.
        /// </summary>
        public void ShowMoneyOfferWindow(IBillingProduct product)
        {
            if (_moneyOfferWindow == null)
            {
                _moneyOfferWindow = Instantiate(Singleton<PrefabsList>.Instance.MoneyOfferWindow, _disabledTransform);
            }
            _moneyOfferWindow.Initialize(product);
            _windowsManager.Open(_moneyOfferWindow);

        }
        #endregion

        #region CoinsOfferWindow
        /// <summary>
        /// Same pattern as the money offer window, with its own instance.
        /// </summary>
        public void ShowCoinsOfferWindow(IBillingProduct product)
        {
            if (_coinsOfferWindow == null)
            {
                _coinsOfferWindow = Instantiate(Singleton<PrefabsList>.Instance.CoinsOfferWindow, _disabledTransform);
            }
            _coinsOfferWindow.Initialize(product);
            _windowsManager.Open(_coinsOfferWindow);
        }

        #endregion

        #region FreeOilWindow

        /// <summary>
        /// startTime and duration are unsigned and passed through to the window unchanged.
        /// </summary>
        public void ShowFreeOilWindow(uint startTime, uint duration)
        {           
            if (_freeOilWindow == null)
            {
                _freeOilWindow = Instantiate(Singleton<PrefabsList>.Instance.FreeOilWindow, _disabledTransform);
            }
            _freeOilWindow.Initialize(startTime, duration);
            _windowsManager.Open(_freeOilWindow);
        }

        #endregion

        #region RefillOilPopUp

        /// <summary>
        /// Opened as a child; parentElement defaults to null and requiredValue to 0.
        /// </summary>
        public void ShowOilRefillPopUp(RefillOilPopup.func callback, Transform parentElement = null, uint requiredValue = 0)
        {
            if (_refillOilPopup == null)
            {
                _refillOilPopup = Instantiate(Singleton<PrefabsList>.Instance.RefillOilPopup, _disabledTransform);
            }
            _refillOilPopup.Initialize(callback, parentElement, requiredValue);
            _windowsManager.OpenChild(_refillOilPopup);
        }

        #endregion

        #region QuickBuyItemPopup

        /// <summary>
        /// Both quick-buy methods share one popup instance and open it as a child; this one
        /// initializes it with an item count.
        /// </summary>
        public void ShowQuickBuyItemPopup(string itemId, int cnt, QuickBuyItemPopup.func callback, Transform parentElement = null)
        {
            if (_quickBuyItemPopup == null)
            {
                _quickBuyItemPopup = Instantiate(Singleton<PrefabsList>.Instance.QuickBuyItemPopup, _disabledTransform);
            }
            _quickBuyItemPopup.Initialize(itemId, cnt, callback, parentElement);
            _windowsManager.OpenChild(_quickBuyItemPopup);
        }
        /// <summary>
        /// Same popup, initialized through InitializeWithBooster with an index instead of a count.
        /// </summary>
        public void ShowQuickBuyBoosterPopup(string itemId, int idx, QuickBuyItemPopup.func callback, Transform parentElement = null)
        {
            if (_quickBuyItemPopup == null)
            {
                _quickBuyItemPopup = Instantiate(Singleton<PrefabsList>.Instance.QuickBuyItemPopup, _disabledTransform);
            }
            _quickBuyItemPopup.InitializeWithBooster(itemId, idx, callback, parentElement);
            _windowsManager.OpenChild(_quickBuyItemPopup);
        }
        #endregion

        /// <summary>
        /// All windows are closed first, then the vignette is placed on the vehicle; this path does
        /// not check whether the tutorial is complete.
        /// </summary>
        public void FocusOnSpeedUpVehicle(com.evvidor.bigfarm.transport.VehicleVO vehicle)
        {
            _windowsManager.CloseAllWindows();
            ShowVingetteOnVehicle(vehicle);
        }

        #region CommonHud

		/// <summary>
		/// Created under _hudTransform on first access.
		/// </summary>
		public CommonHud CommonHud
		{
			get
			{
				if (_commonHud == null)
				{
					_commonHud = Instantiate(Singleton<PrefabsList>.Instance.CommonHud, _hudTransform);
				}
				return _commonHud;
			}
		}

		#endregion

		#region Home Hud

        /// <summary>
        /// _homeHud is an interface field, so this null test is a plain reference check and a
        /// destroyed HUD object would not be recreated here.
        /// </summary>
        public IHomeHud HomeHud
        {
            get
            {
                if (_homeHud == null)
                {
                    _homeHud = Instantiate(Singleton<PrefabsList>.Instance.HomeHud, _hudTransform);
                }
                return _homeHud;
            }
        }

	    #endregion

		#region Friend Hud

		/// <summary>
		/// Same creation on first access under _hudTransform as the home HUD.
		/// </summary>
		public IFriendHud FriendHud
		{
			get
			{
				if (_friendHud == null)
				{
					_friendHud = Instantiate(Singleton<PrefabsList>.Instance.FriendHud, _hudTransform);
				}
				return _friendHud;
			}
		}

	    /// <summary>
	    /// Both HUD getters create their instance if needed, so the first call to either mode
	    /// method instantiates both HUDs.
	    /// </summary>
	    public void SetHomeHudMode()
	    {
            HomeHud.Show();
	        FriendHud.Hide();
			HomeHud.SetUseMode();
	    }

	    /// <summary>
	    /// Unlike SetHomeHudMode, no mode call follows the show.
	    /// </summary>
	    public void SetFriendHudMode()
	    {
            HomeHud.Hide();
            FriendHud.Show();
        }

        /// <summary>
        /// Works on the fields directly, so HUDs that were never created are skipped rather than
        /// instantiated.
        /// </summary>
        public void HideHuds()
        {
            if (_homeHud != null)
            {
                _homeHud.Hide();
            }
            if (_friendHud != null)
            {
                _friendHud.Hide();
            }
        }

		#endregion

		#region TutorialArrow

		/// <summary>
		/// Parented to this interface object rather than one of the layer transforms.
		/// </summary>
		public TutorialArrow TutorialArrow
		{
			get
			{
				if (_tutorialArrow == null)
				{
					_tutorialArrow = Instantiate(Singleton<PrefabsList>.Instance.TutorialArrow, transform);
					// Starts inactive; ShowVignetteOnArrowObject checks activeSelf and does
					// nothing while the arrow stays hidden.
					_tutorialArrow.gameObject.SetActive(false);
				}
				return _tutorialArrow;
			}
		}

        
		#endregion

        #region InteractiveContainer

        /// <summary>
        /// Created on first call under this object, then initialized with the resource and first
        /// target on each call.
        /// </summary>
        public void ShowInteractiveContainer(com.evvidor.bigfarm.library.LibraryItem resourceToUse, com.evvidor.bigfarm.field.GameFieldObject firstTarget)
        {
            if (_interactiveContainer == null)
            {
                _interactiveContainer = Instantiate(Singleton<PrefabsList>.Instance.InteractiveContainer, transform);
            }
            _interactiveContainer.Initialize(resourceToUse, firstTarget);
        }

        /// <summary>
        /// Hiding only deactivates the object; the instance is kept for the next
        /// ShowInteractiveContainer.
        /// </summary>
        public void HideInteractiveContainer()
        {
            if (_interactiveContainer == null) return;
            _interactiveContainer.gameObject.SetActive(false);
        }

        #endregion
        #region BonusesLayer
        /// <summary>
        /// Gives other code the inspector-assigned bonuses layer as a parent for its own objects.
        /// </summary>
        public RectTransform BonusesLayer
        {
            get
            {
                return _bonusesLayer;
            }
        }

        #endregion

        public void CloseBuildingSpeedupIfExists()
        {
        }

        #region vignette
        /// <summary>
        /// Safe to call when no vignette is assigned.
        /// </summary>
        public void HideVignette()
        {
            if (_roundVignette == null) return;
            _roundVignette.Hide();
        }

        /// <summary>
        /// The vignette is activated before Show and aimed at the vehicle sprite's target
        /// transform, with 0.3f as the second argument.
        /// </summary>
        public void ShowVingetteOnVehicle(com.evvidor.bigfarm.transport.VehicleVO vehicle)
        {
            Transform vehicleTarget = vehicle.vehicleSprite.target.transform;

            _roundVignette.gameObject.SetActive(true);
            _roundVignette.Show(vehicleTarget, 0.3f);
        }

        /// <summary>
        /// Returns early when the arrow is inactive, has no target, or the tutorial is complete;
        /// otherwise it resolves the target to a transform by its runtime type.
        /// </summary>
        public void ShowVignetteOnArrowObject()
        {
            if (!_tutorialArrow.gameObject.activeSelf) return;
            var tObj = _tutorialArrow.TargetObject;
            if (tObj == null) return;
            if (com.evvidor.bigfarm.missions.MissionManager.instance.tutorialComplete) return;
            Transform tTransform = null;
            if (tObj is com.evvidor.bigfarm.field.GameFieldObject)
            {
                tTransform = (tObj as com.evvidor.bigfarm.field.GameFieldObject).target.transform;
            }
            else if (tObj is GameObject)
            {
                tTransform = (tObj as GameObject).transform;
            }
            else if (tObj is flash.geom.Point)
            {
                // A point target is not a transform: its double coordinates are cast to float, and
                // it goes through ShowVignetteOnObject with z = 0, which repeats the tutorial
                // check.
                ShowVignetteOnObject(new Vector3((float)(tObj as flash.geom.Point).x, (float)(tObj as flash.geom.Point).y));
                return;
            }
            else if (tObj is com.evvidor.bigfarm.transport.VehicleVO)
            {
                tTransform = (tObj as com.evvidor.bigfarm.transport.VehicleVO).vehicleSprite.target.transform;
            }
            else if (tObj is TutorialArrow.ScrollRectSupport)
            {
                tTransform = (tObj as TutorialArrow.ScrollRectSupport).transform;
            }
            // Transform targets use Show with 1 and false, unlike the 0.3f used for vehicles.
            _roundVignette.gameObject.SetActive(true);
            _roundVignette.Show(tTransform, 1, false);
        }

        /// <summary>
        /// Skipped once the tutorial is complete; otherwise activates the vignette and centers it
        /// on the given world position.
        /// </summary>
        public void ShowVignetteOnObject(Vector3 worldPos)
        {
            if (com.evvidor.bigfarm.missions.MissionManager.instance.tutorialComplete) return;
            _roundVignette.gameObject.SetActive(true);
            _roundVignette.Show(worldPos);
        }
        #endregion
    }
}
