/*
 * Holds Inspector-assigned prefab references, exposed as public fields on the
 * Singleton<PrefabsList> instance, for the loading screen, HUDs, panels, windows, small UI pieces
 * and field objects. The Prefab attribute carries the path "Singleton/PrefabsList" for this
 * singleton. The Header attributes only group the fields in the Inspector and have no effect at
 * runtime. Adding a window type here means adding a field and assigning its prefab on the asset.
 */
using EcoFarm.Core;
using UnityEngine;

namespace EcoFarm
{
    [Prefab("Singleton/PrefabsList")]
    public class PrefabsList : Singleton<PrefabsList>
    {
        /// <summary>
        /// Loading screen prefab, kept outside the headed groups so that it appears first in the
        /// Inspector.
        /// </summary>
        [SerializeField] public LoadingScreen LoadingScreen;

        /// <summary>
        /// HUD prefabs: CommonHud is listed alongside the separate HomeHud and FriendHud types.
        /// </summary>
        [Header("Huds")]
        [SerializeField] public CommonHud CommonHud;
        [SerializeField] public HomeHud HomeHud;
        [SerializeField] public FriendHud FriendHud;

        /// <summary>
        /// Panels grouped as top level, kept apart from the ordinary windows in the Inspector.
        /// </summary>
        [Header("Top level windows")]
        [SerializeField] public LoginPanel LoginPanel;
        [SerializeField] public ConnectionLostPanel ConnectionLostPanel;
        [SerializeField] public FacebookProgressPanel FacebookProgressPanel;
        /// <summary>
        /// Window prefabs, one field per window type. PendingBonusWindow here is the window defined
        /// alongside these files. Numbered types such as BankWindow2 and PurchaseCompleteWindow2
        /// are distinct types with their own fields.
        /// </summary>
        [Header("Windows")]
        [SerializeField] public FriendsWindow FriendsWindow;
        [SerializeField] public MissionsListWindow MissionsListWindow;
        [SerializeField] public MissionBriefingWindow MissionBriefingWindow;
        [SerializeField] public DailyBonusWindow DailyBonusWindow;
        [SerializeField] public BuyOilWindow BuyOilWindow;
        [SerializeField] public BuyItemsWindow BuyItemsWindow;
        [SerializeField] public BankWindow BankWindow;
        [SerializeField] public DiscountWindow DiscountWindow;
        [SerializeField] public SettingsWindow SettingsWindow;
        [SerializeField] public ShopWindow ShopWindow;
        [SerializeField] public TripsWindow TripsWindow;
        [SerializeField] public GarageWindow GarageWindow;
        [SerializeField] public MessageWindow MessageWindow;
        [SerializeField] public NotificationsWindow NotificationsWindow;
        [SerializeField] public UpgradeWindow UpgradeWindow;
        [SerializeField] public InventoryWindow InventoryWindow;
        [SerializeField] public ProductionWindow ProductionWindow;
        [SerializeField] public StatisticsWindow StatisticsWindow;
        [SerializeField] public PackagingPlantWindow PackagingPlantWindow;
        [SerializeField] public InsufficientStorageWindow InsufficientStorageWindow;
        [SerializeField] public LevelUpWindow LevelUpWindow;
        [SerializeField] public ComixWindow ComixWindow;
        [SerializeField] public SendGiftsWindow SendGiftsWindow;
        [SerializeField] public BuyFertilizerWindow BuyFertilizerWindow;
        [SerializeField] public DestroyConfirmWindow DestroyConfirmWindow;
        [SerializeField] public BuildingSpeedupWindow BuildingSpeedupWindow;
        [SerializeField] public MissionCompleteWindow MissionCompleteWindow;
        [SerializeField] public ConnectionWindow ConnectionWindow;
        [SerializeField] public BuyExtensionWindow BuyExtensionWindow;
        [SerializeField] public ExitWindow ExitWindow;
        [SerializeField] public LogoutWindow LogoutWindow;
        [SerializeField] public NewVehicleWindow NewVehicleWindow;
		[SerializeField] public PurchaseCompleteWindow PurchaseCompleteWindow;
		[SerializeField] public FortuneWheelWindow FortuneWheelWindow;
		[SerializeField] public ExchangeWindow ExchangeWindow;
		[SerializeField] public PendingBonusWindow PendingBonusWindow;
        [SerializeField] public BankWindow2 BankWindow2;
		[SerializeField] public PurchaseCompleteWindow2 PurchaseCompleteWindow2;
		[SerializeField] public FriendSelectorWindow FriendSelectorWindow;
        [SerializeField] public GDPRWarningStartupWindow GDPRWarningStartupWindow;
        [SerializeField] public AnimatedTutorialWindow AnimatedTutorialWindow;
        [SerializeField] public MoneyOfferWindow MoneyOfferWindow;
        [SerializeField] public CoinsOfferWindow CoinsOfferWindow;
        [SerializeField] public RefillOilPopup RefillOilPopup;
        [SerializeField] public AnnouncementWindow AnnouncementWindow;
        [SerializeField] public QuickBuyItemPopup QuickBuyItemPopup;
        [SerializeField] public InteractiveContainer InteractiveContainer;
        [SerializeField] public FreeOilWindow FreeOilWindow;

        /// <summary>
        /// Miscellaneous pieces. PriceSprite is the price row component that PendingBonusWindow
        /// uses for its rewards. FieldObjectMaterial holds a Material asset rather than a
        /// component.
        /// </summary>
        [Header("Misc")]
        [SerializeField] public ShopWindowInfoIcon ShopWindowInfoIcon;
        [SerializeField] public PriceSprite PriceSprite;
        [SerializeField] public CollectionWidget CollectionWidget;
        [SerializeField] public TutorialArrow TutorialArrow;
        [SerializeField] public BonusObject BonusObject;
        [SerializeField] public Material FieldObjectMaterial;
        [SerializeField] public NewMark NewMark;
        [SerializeField] public WaitTimer WaitTimer;

        /// <summary>
        /// Field object prefab; the field's type is VisualCraneObject, but the field is named
        /// Crane.
        /// </summary>
        [Header("Field")]
        [SerializeField] public VisualCraneObject Crane;
    }
}
