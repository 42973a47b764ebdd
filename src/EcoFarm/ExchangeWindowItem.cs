/*
 * One exchange row. SetData stores the target item and price, loads the icon and writes a progress
 * count. It also decides whether the button is visible and clickable and whether the inventory
 * count shows. OnClick asks the game to exchange one unit at that price from the icon's position,
 * then reports back through Callback.
 */
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.library;
using UnityEngine;
using UnityEngine.UI;
using Point = flash.geom.Point;

namespace EcoFarm
{
    public class ExchangeWindowItem : MonoBehaviour
    {
        [SerializeField] private Text _title;

        [SerializeField] private AssetIcon _icon;

        [SerializeField] private Text _txtCount;
        
        [SerializeField]
        private Text _txtInventoryCount;

        [SerializeField] private Button _btnExchange;

        [SerializeField] private PriceElement _buttonPriceElement;
        
        [SerializeField]
        private Transform _inventoryBlock;

        public delegate void Callbackdelegate(ExchangeWindowItem item);

        public Callbackdelegate Callback;

        private LibraryItem _libraryItem;

        private PriceVO _price;

        public PriceVO Price
        {
            get { return _price; }
            set
            {
                _price = value;
                _buttonPriceElement.Initialize(_price);
            }
        }

        /// <summary>
        /// With a nonzero exchangeLimit, progress is the number of exchanges over that limit, so 2
        /// exchanges of 3 reads 2/3. Otherwise it is the total owned, children included, over the
        /// item's limit.
        /// </summary>
        public int quantity
        {
            get
            {
                if (_libraryItem.exchangeLimit != 0)
                {
                    return _libraryItem.exchangedTimes;
                }
                return GameController.instance.getResourceValueTotalWithChilds(_libraryItem.id);
            }
        }

        public int limit
        {
            get
            {
                if (_libraryItem.exchangeLimit != 0)
                {
                    return _libraryItem.exchangeLimit;
                }

                return _libraryItem.limit;
            }
        }

        private bool _canExchange;

        public void SetData(LibraryItem targetItem, PriceVO price, Callbackdelegate callback)
        {
            _title.text = targetItem.title;

            Callback = callback;
            _libraryItem = targetItem;
            _price = price;
            
            _icon.Load(targetItem);
            // A limit of 0 or less leaves the count text empty.
            _txtCount.text = limit > 0 ? quantity + "/" + limit : BigFarmTexts.TXT_EMPTY_STRING;

            // Affordability is fixed at this point, and OnClick relies on this snapshot. The row
            // must therefore be set again after resources change, as the window's Refresh does.
            _canExchange = GameController.instance.getResourceValue(_price.item) >= _price.cnt;

            int cnt = GameController.instance.getResourceValue(_libraryItem.id);
            
            _buttonPriceElement.Initialize(price);
            // The button is hidden once the limit is reached and disabled while the price can't be
            // paid.
            _btnExchange.gameObject.SetActive(!limitReached);
            _btnExchange.interactable = _canExchange;
            
            bool isBooster = BoostManager.checkItemIsBooster(_libraryItem.id);
            // The inventory count shows when the player owns some of the item, when it is a
            // booster, or when its shop data has a positive tabMisc.
            bool showInventory = cnt > 0 || isBooster || _libraryItem.shopData != null && _libraryItem.shopData.tabMisc > 0;
            
            if (showInventory)
            {
                _txtInventoryCount.text = cnt.ToString();
            }
            
            _inventoryBlock.gameObject.SetActive(showInventory);
        }
        
        /// <summary>
        /// False whenever limit is 0 or less, so unlimited items never hide the button. With limit
        /// 3 and quantity 3 it is true.
        /// </summary>
        public bool limitReached { get { return limit > 0 && quantity >= limit; } }

        public void OnClick()
        {
            if (_canExchange)
            {
                Point coords = new Point(_icon.transform.position.x, _icon.transform.position.y);
                BigFarm.instance.handlerExchageItem(_libraryItem, 1, _price, coords);
                if (Callback != null)
                {
                    Callback(this);
                }
            }
        }
    }
}
