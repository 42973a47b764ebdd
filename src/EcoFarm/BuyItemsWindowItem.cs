/*
 * One row of the buy-items list, showing an item's icon, title and count against the need. It
 * offers buttons to buy the item, deliver it by special vehicle, or learn why delivery is
 * unavailable. The owning window calls Initialize with the counts and mode and listens to the four
 * click events, which the Handler methods raise with the row itself. Refresh recomputes completion
 * from the player's current stock plus the delivered count, so it must run again after any
 * purchase.
 */
using System;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.transport;
using EcoFarm.Core;
using EcoFarm.Transport;
using EcoFarm.Game;
using UnityEngine;
using UnityEngine.UI;
using Transform = UnityEngine.Transform;
using Text = UnityEngine.UI.Text;

namespace EcoFarm
{
    public class BuyItemsWindowItem : MonoBehaviour
    {
        /// <summary>
        /// Raised with this row by the matching Handler methods. The owning window subscribes to
        /// them.
        /// </summary>
        public event Action<BuyItemsWindowItem> BuyClick;
        public event Action<BuyItemsWindowItem> AskClick;
        public event Action<BuyItemsWindowItem> DeliverClick;
        public event Action<BuyItemsWindowItem> DeliverDisabledClick;

        [SerializeField] private ButtonWithPriceSprite _buttonBuy;
        [SerializeField] private ButtonWithText _buttonAsk; 
        [SerializeField] private ButtonWithText _buttonDeliver; 
        [SerializeField] private ButtonWithText _buttonDeliverDisabled;
        [SerializeField] private VehicleSpeedupBlock _vehicleSpeedupBlock;
        [SerializeField] private Text _titleText;
        [SerializeField] private RectTransform _iconContainer;
        [SerializeField] private AssetIcon _assetIcon;
        [SerializeField] private Text _countText = null;
        [SerializeField] private Transform _checkReady;
        
        private com.evvidor.bigfarm.library.LibraryItem _libraryItem;
        private int _deliveredCount;
        private int _neededCount;
        private BuyItemsWindow.ModeEnum _mode;

        private com.evvidor.bigfarm.field.GameFieldObject _gameFieldObject;
        
        /// <summary>
        /// All fields are stored before Refresh, which reads every one of them. The buy price is
        /// set only when shop data exists. A pooled row reused for an item without shop data keeps
        /// its old price but hides the buy button in Refresh.
        /// </summary>
        public void Initialize(com.evvidor.bigfarm.library.LibraryItem libraryItem, int neededCount, int deliveredCount, BuyItemsWindow.ModeEnum mode, com.evvidor.bigfarm.field.GameFieldObject gameFieldObject = null)
        {
            _buttonAsk.Title = BigFarmTexts.TXT_BTN_ASK;
            _buttonDeliver.Title = BigFarmTexts.TXT_BTN_DELIVER_ITEMS;
            _buttonDeliverDisabled.Title = BigFarmTexts.TXT_BTN_DELIVER_ITEMS;

            _libraryItem = libraryItem;
            _neededCount = neededCount;
            _deliveredCount = deliveredCount;
            _mode = mode;
            _gameFieldObject = gameFieldObject;
            _titleText.text = libraryItem.title;
            _assetIcon.Load(libraryItem);

            if (libraryItem.shopData != null)
            {
                _buttonBuy.Price = libraryItem.shopData.price;
            }
            
            Refresh();

            // In FinishBuilding mode the icon sits 25 units higher. The count text is hidden only
            // for a collection item.
            _iconContainer.anchoredPosition = mode == BuyItemsWindow.ModeEnum.FinishBuilding ? new Vector2(0, 25) : Vector2.zero;
            _countText.gameObject.SetActive(mode != BuyItemsWindow.ModeEnum.BuyCollectionItem);
        }
        
        public com.evvidor.bigfarm.library.LibraryItem LibraryItem { get { return _libraryItem; } }

        public int DeliveredCount
        {
            get
            {
                return _deliveredCount;
            }
        }

        /// <summary>
        /// Player stock plus the amount already delivered. Example: stock 3 and delivered 4 give 7.
        /// </summary>
        public int TotalCount
        {
            get
            {
                return GameController.instance.getResourceValue(_libraryItem.id) + DeliveredCount;
            }
        }

        public int NeededCount { get { return _neededCount; } }
        
        /// <summary>
        /// True when stock plus delivered reaches the need. Example: 7 against a need of 7 is
        /// complete.
        /// </summary>
        public bool Completed
        {
            get
            {
                return TotalCount >= NeededCount;
            }
        }

        public void Refresh()
        {
            TextColorSetter.SetRequiredCount(_countText, TotalCount, NeededCount);

            bool completed = Completed;
            _buttonAsk.gameObject.SetActive(_mode == BuyItemsWindow.ModeEnum.FinishBuilding && completed == false);
            _buttonAsk.gameObject.SetActive(false);
            
            // True only in FinishBuilding mode, for an incomplete row, while the transport manager
            // reports that a special transport exists.
            bool specialTransportExists = _mode == BuyItemsWindow.ModeEnum.FinishBuilding && completed == false && Singleton<Transport.TransportManager>.Instance.IsSpecialTransportExists;

            bool specialTransportAvailable = Facade.TransportManager.IsSpecialTransportAvailable;
            // The building's special vehicle is looked up only in FinishBuilding mode with an
            // object. It is kept only when its DynamicType equals this row's item id.
            VehicleVO specialTransport = _mode == BuyItemsWindow.ModeEnum.FinishBuilding && _gameFieldObject != null ? Facade.TransportManager.GetSpecialTransportForBuilding(_gameFieldObject) : null;
            
            if (specialTransport != null && specialTransport.DynamicType != _libraryItem.id)
            {
                specialTransport = null;
            }

            // Both delivery buttons need no matching vehicle and a true specialTransportExists.
            // Availability then picks which one shows, so at most one is visible.
            _buttonDeliver.gameObject.SetActive(specialTransport == null && specialTransportExists != false && specialTransportAvailable);
            _buttonDeliverDisabled.gameObject.SetActive(specialTransport == null && specialTransportExists != false && specialTransportAvailable == false);

            if (_vehicleSpeedupBlock != null)
            {
                // The speedup block shows for a matching vehicle in state 1 or 10. Initialize is
                // called even when the vehicle is null.
                _vehicleSpeedupBlock.gameObject.SetActive(specialTransport != null && specialTransportExists != false && (specialTransport.state == 1 || specialTransport.state == 10));
                _vehicleSpeedupBlock.Initialize(specialTransport);
            }

            // Without shop data there is no price to buy at, so the buy button is hidden.
            // Otherwise it shows until the row is complete.
            if (_libraryItem.shopData == null)
            {
                _buttonBuy.gameObject.SetActive(!true);
            }
            else
            {
                _buttonBuy.gameObject.SetActive(!Completed);
            }

            _checkReady.gameObject.SetActive(completed);
        }

        /// <summary>
        /// Each handler raises its event only when someone is subscribed, avoiding a null
        /// invocation.
        /// </summary>
        public void HandlerBuyClick()
        {
            if (BuyClick != null)
            {
                BuyClick(this);
            }
        }
        
        public void HandlerAskClick()
        {
            if (AskClick != null)
            {
                AskClick(this);
            }
        }
        
        public void HandlerDeliverClick()
        {
            if (DeliverClick != null)
            {
                DeliverClick(this);
            }
        }
        public void HandlerDeliverDisabledClick()
        {
            if (DeliverDisabledClick != null)
            {
                DeliverDisabledClick(this);
            }
        }
    }
}
