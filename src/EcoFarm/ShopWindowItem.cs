/*
 * Drives one shop entry. Each Initialize overload stores the LibraryItem, sets whether the button
 * is interactable, the booster flag and the title, then calls Refresh and InitializeIcon. Refresh
 * asks GameController and MissionManager for counts and unlock state. It then shows at most one of
 * the condition, action or price blocks and updates the limit, inventory and new-mark widgets.
 * InitializeIcon places the icon and picks the background images once per Initialize, using
 * _iconInitialized as a guard. Clicks are raised through the Click event, and Selected is mirrored
 * into an Animator bool.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

using com.evvidor.bigfarm;
using com.evvidor.bigfarm.library;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.missions;

namespace EcoFarm {
  public class ShopWindowItem : MonoBehaviour {
    [SerializeField]
    private Button _button;
    [SerializeField]
    private Image _background;
    [SerializeField]
    private Image _objectBackground;
    [SerializeField]
    private Image _objectBackgroundBig;
    [SerializeField]
    private Image _objectBackgroundBigWater;
    [SerializeField]
    ShopAssetIcon _assetIcon; 

    [SerializeField]
    private Text _titleText;

    [SerializeField]
    private GameObject _conditionBlock;
    [SerializeField]
    private Text _conditionText;

    [SerializeField]
    private GameObject _limitBlock;
    [SerializeField]
    private Text _limitText;

    [SerializeField]
    private GameObject _inventoryBlock;
    [SerializeField]
    private Text _inventoryText;

    [SerializeField]
    private GameObject _containsBlock;
    [SerializeField]
    private Image _containsIcon;
    [SerializeField]
    private Text _containsText;

    [SerializeField]
    private PriceSprite _priceSprite;

    [SerializeField]
    private GameObject _actionBlock;
    [SerializeField]
    private Text _actionText;

    [SerializeField]
    private Image _ground;

    [SerializeField]
    private Text _textNew;

    [SerializeField]
    private Color _normalBackColor = Color.white;
    [SerializeField]
    private Color _selectedBackColor = Color.green;

    /// <summary>
    /// Raised by OnClick with this entry, so a single handler can serve every item in a list.
    /// </summary>
    public event Action<ShopWindowItem> Click;

    private LibraryItem _libraryItem;
    private bool _isBooster;
    private bool _selected;
    /// <summary>
    /// Cleared by both Initialize overloads and set by InitializeIcon. Later InitializeIcon calls
    /// then only recompute the offset and leave the background setup as it is.
    /// </summary>
    private bool _iconInitialized;

    private NewMark _newMark;

    /// <summary>
    /// Unity calls Reset in the editor when the component is added or reset. GetComponentInChildren
    /// also searches this GameObject, so the first Image found here or below becomes the
    /// background.
    /// </summary>
    private void Reset() {
      _background = gameObject.GetComponentInChildren<Image>();
    }

    /// <summary>
    /// The mark shows while shopData.newTill is strictly later than the rounded Unix time. For
    /// example, newTill 1000 shows it at time 999 and hides it at 1000. The NewMark prefab is
    /// instantiated as a child only once, and after that it is only toggled active or inactive.
    /// </summary>
    private void RefreshNewMark() {

      var shopData = _libraryItem.shopData;

      if (shopData.newTill > Core.Singleton<Core.TimeManager>.Instance.UnixTimeRound) {    

        if (_newMark == null) {
          _newMark = Instantiate(Core.Singleton<PrefabsList>.Instance.NewMark, transform, false);
          _newMark.Text = BigFarmTexts.TXT_SHOP_NEW_MARK;
        } else if (!_newMark.gameObject.activeSelf) {
          _newMark.gameObject.SetActive(true);
        }

      } else if (_newMark != null && _newMark.gameObject.activeSelf) {
        _newMark.gameObject.SetActive(false);
      }

    }

    public void Initialize(LibraryItem libraryItem) {

      _iconInitialized = false;

      _libraryItem = libraryItem;
      // An item whose shop data has no price gets a non-interactable button. The inventory
      // overload below always enables the button.
      _button.interactable = _libraryItem.shopData.price != null;

      _isBooster = BoostManager.checkItemIsBooster(_libraryItem.id);

      _titleText.text = _libraryItem.title;

      Refresh();
      InitializeIcon();
    }

    public void Initialize(InventoryItem inventoryItem) {

      _iconInitialized = false;

      // The inventory entry only supplies an id. Everything else is read from the library item
      // that id resolves to.
      _libraryItem = Library.instance.getItemById(inventoryItem.libraryItemId);
      _button.interactable = true;

      _isBooster = BoostManager.checkItemIsBooster(_libraryItem.id);

      _titleText.text = _libraryItem.title;

      Refresh();
      InitializeIcon();
    }

    public LibraryItem LibraryItem {
      get {
        return _libraryItem;
      }
    }

    public void Refresh() {

      var inventoryValue = GameController.instance.getResourceValueInInventory(_libraryItem.id);
      var fieldValue = GameController.instance.getResourceValueOnFieldWithChilds(_libraryItem.id);
      var totalValue = GameController.instance.getResourceValueTotalWithChilds(_libraryItem.id, false);

      // A count of zero still shows the inventory block, as "0", for boosters and for items with a
      // positive tabMisc.
      var inventoryBlockEnabled = inventoryValue > 0 || _isBooster || _libraryItem.shopData.tabMisc > 0;

      // This is a bool, true when the player's level is at least the item's minimum level.
      var minLevel = GameController.instance.playerSelf.level >= _libraryItem.shopData.minLevel;
      // True only when a mission id is set and that mission is not yet completed. An empty or null
      // id means no mission gate.
      var missionNotCompleted = !(
        string.IsNullOrEmpty(_libraryItem.shopData.hiddenBeforeMissionComplete)
        || MissionManager.instance.isMissionCompleted(_libraryItem.shopData.hiddenBeforeMissionComplete)
      );

      var canBuy = GameController.instance.CanBuyItem(_libraryItem);
      var canUse = GameController.instance.CanUseItem(_libraryItem);
      
      // Formats the text as "Quantity/Limit", for example "2/5". The block is shown only when
      // Limit is positive, so a limit of 0 hides it.
      LimitText = string.Format("{0}/{1}", Quantity, Limit);
      LimitBlockEnabled = Limit > 0;

      // All three blocks are hidden first, and the chain below re-enables at most one. The order
      // of priority is level gate, then mission gate, then use, then buy. If none of them applies,
      // all three stay hidden.
      PriceBlockEnabled = false;
      ActionBlockEnabled = false;
      ConditionBlockEnabled = false;

      if (!minLevel) {
        ConditionBlockEnabled = true;
        // Substitutes the "{1}" placeholder with the required level, for example "12".
        ConditionText = BigFarmTexts.TXT_SHOP_MIN_LEVEL.Replace("{1}", _libraryItem.shopData.minLevel.ToString());
      } else if (missionNotCompleted) {
        ConditionBlockEnabled = true;
        ConditionText = BigFarmTexts.TXT_SHOP_QUEST_REQUIRED;
      } else if (canUse) {
        ActionBlockEnabled = true;
        ActionText = BigFarmTexts.TXT_BTN_USE;
      } else if (canBuy) {
        PriceBlockEnabled = true;
        InitializePrice();
      }

      InventoryBlockEnabled = inventoryBlockEnabled;
      InventoryText = inventoryValue.ToString();

      RefreshNewMark();

      // This marker is separate from the NewMark above. It follows LevelUpHandler's per-item new
      // flag, and OnSelect hides it and reports the selection back.
      var isNew = Core.Singleton<LevelUpHandler>.Instance.CheckItemNew(_libraryItem.id);
      _textNew.text = BigFarmTexts.TXT_SHOP_NEW_MARK;
      _textNew.gameObject.SetActive(isNew);
    }

    public void InitializeIcon() {

      // Field items use the isometric ground size of their footprint. All other items use a zero
      // size.
      Vector2 backSize = _libraryItem.fieldData == null ? new Vector2(0, 0) :
        com.evvidor.iso.IsoMath.GroundPixelSize(_libraryItem.fieldData.sizeX, _libraryItem.fieldData.sizeY);
        
      float y;
      // Centres the footprint vertically within the ground image. For example, a ground y of -40
      // and height of 100 with a footprint height of 60 gives -40 + 6 + 20 = -14. This runs on
      // every call, but the branch-specific offsets further down are set only on the first call
      // after Initialize.
      y = _ground.rectTransform.anchoredPosition.y + 6 + (_ground.rectTransform.sizeDelta.y - backSize.y)/2;

      _assetIcon.Offset = new Vector2(0,y);

      if (_iconInitialized) {
        return;
      }

      _iconInitialized = true;
  
      // All background images are hidden before one branch enables the ones it needs.
      _ground.gameObject.SetActive(false);
      _objectBackground.gameObject.SetActive(false);
      _objectBackgroundBig.gameObject.SetActive(false);
      _objectBackgroundBigWater.gameObject.SetActive(false);

      if (_libraryItem.fieldData != null) {

        // A fieldBackFrame of 2 selects the water background whatever the footprint size is.
        if (_libraryItem.fieldBackFrame == 2) {  
          _objectBackgroundBigWater.gameObject.SetActive(true);
          _objectBackgroundBig.gameObject.SetActive(false);
        } else {
          // A footprint narrower than 3 on either axis uses the ground image plus the big
          // background.
          if (_libraryItem.fieldData.sizeX < 3 || _libraryItem.fieldData.sizeY < 3) {
            _ground.gameObject.SetActive(true);
            _objectBackgroundBig.gameObject.SetActive(true);
          } else if(_libraryItem.fieldData.sizeX == 3  || _libraryItem.fieldData.sizeY == 3) {
            _objectBackground.gameObject.SetActive(true);
            _objectBackgroundBig.gameObject.SetActive(true);
            _objectBackground.rectTransform.anchoredPosition = new Vector2(-10, -55);
          } else {
            _ground.gameObject.SetActive(false);
            _objectBackground.gameObject.SetActive(true);
            _objectBackgroundBig.gameObject.SetActive(true);
            // Both sides are larger than 3 here. The small background moves down 20 units per row,
            // so sizeY 5 gives y = -100.
            _objectBackground.rectTransform.anchoredPosition = new Vector2(-10, -_libraryItem.fieldData.sizeY * 20 );
          }
        }
      } else {
        _objectBackgroundBig.gameObject.SetActive(true);
        if (_libraryItem.carData != null) {
          if (_libraryItem.fieldBackFrame == 2) {
            _objectBackgroundBigWater.gameObject.SetActive(true);
            _objectBackgroundBig.gameObject.SetActive(false);
          } else {
            _objectBackground.gameObject.SetActive(true);
            _objectBackground.rectTransform.anchoredPosition = new Vector2(15, -60);
          }
          // For example, a ground y of -40 and height of 100 give an offset of 100 - 40 - 30 = 30.
          _assetIcon.Offset = new Vector2(0, 100+_ground.rectTransform.anchoredPosition.y - _ground.rectTransform.sizeDelta.y * 0.3f);
        } else {
          _objectBackground.gameObject.SetActive(true);
          _objectBackground.rectTransform.anchoredPosition = new Vector2(-15, -60);
          // The Vector3 converts implicitly to the Vector2 offset and drops z.
          _assetIcon.Offset = new Vector3(0, _ground.rectTransform.anchoredPosition.y);
        }
      }

      // The asset is loaded only after the backgrounds and offset are in place.
      _assetIcon.Load(_libraryItem);

    }

    /// <summary>
    /// Refresh calls this only on the buy branch, so the price widget is filled in only when it is
    /// visible.
    /// </summary>
    public void InitializePrice() {

      var prices = _libraryItem.shopData.price;
      _priceSprite.Price = prices;

    }

    public void OnSelect() {

      if (_textNew.gameObject.activeSelf) {
        _textNew.gameObject.SetActive(false);
      }

      Core.Singleton<LevelUpHandler>.Instance.OnShopItemSelected(LibraryItem.id);

    }

    /// <summary>
    /// Counts the item across the whole holding, including children. Subclasses can override
    /// Quantity or Limit to change both the limit text and LimitReached.
    /// </summary>
    protected virtual int Quantity {
      get {
        return GameController.instance.getResourceValueTotalWithChilds(_libraryItem.id, false);
      }
    }

    protected virtual int Limit {
      get {
        return _libraryItem.limit;
      }
    }

    /// <summary>
    /// A Limit of 0 or less means there is no cap, so this stays false. With a limit of 5 and a
    /// quantity of 5 it is true.
    /// </summary>
    protected bool LimitReached {
      get {
        return (Limit > 0 && Quantity >= Limit);
      }
    }

    public string Title {
      set {
        _titleText.text = value;
      }
    }

    public Sprite ObjectBackground {
      set {
        _objectBackground.sprite = value;
        // A null sprite also disables the Image, so no blank image is drawn.
        _objectBackground.enabled = value != null;
      }
    }

    public bool ConditionBlockEnabled {
      set {
        _conditionBlock.SetActive(value);
      }
    }

    public string ConditionText {
      set {
        _conditionText.text = value;
      }
    }

    public bool LimitBlockEnabled {
      set {
        _limitBlock.SetActive(value);
      }
    }

    public string LimitText {
      set {
        _limitText.text = value;
      }

    }

    public bool InventoryBlockEnabled {
      set {
        _inventoryBlock.SetActive(value);
      }
    }

    public string InventoryText {
      set {
        _inventoryText.text = value;
      }
    }

    public bool ContainsBlockEnabled {
      set {
        _containsBlock.SetActive(value);
      }
    }

    public Sprite ContainsIcon {
      set {
        _containsIcon.sprite = value;
      }
    }

    public string ContainsText {
      set {
        _containsText.text = value;
      }
    }

    public bool PriceBlockEnabled {
      set {
        _priceSprite.gameObject.SetActive(value);
      }
    }

    public bool ActionBlockEnabled {
      set {
        _actionBlock.SetActive(value);
      }
    }

    public string ActionText {
      set {
        _actionText.text = value;
      }
    }

    public bool Selected {
      get {
        return _selected;
      }
      set {
        _selected = value;
        // Requires an Animator on the same GameObject, which is fetched on every set. The Animator
        // must define a "Selected" bool parameter.
        GetComponent<Animator>().SetBool("Selected", _selected);
      }
    }

    public void OnClick() {
      // With no subscribers the click is ignored.
      if (Click != null) {
        Click(this);
      }
    }
  }
}
