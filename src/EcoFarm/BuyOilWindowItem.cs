/*
 * Drives one row of the oil purchase window. Initialize binds a row index, a displayed count and a
 * base price, maps the index to one of three oil item ids, loads the icon and calls Refresh.
 * Refresh reads the player's stock of that item and the current discount, then picks which of the
 * ask, use and buy buttons shows and what price the buy button carries. The three click handlers
 * act through the game controller and then raise AskClick, BuyClick or UseClick with the row
 * index, so Initialize must run before any click or Refresh.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.data;
using EcoFarm;
using com.evvidor.bigfarm.library;
using com.evvidor.social;
using com.evvidor.bigfarm.gui;

namespace EcoFarm
{
    public class BuyOilWindowItem : MonoBehaviour
    {
        public event Action<int> AskClick;
        public event Action<int> BuyClick;
        public event Action<int> UseClick;

        [SerializeField] private AssetIcon _assetIcon;
        [SerializeField] private Text _titleText;
        [SerializeField] private ButtonWithText _askButton;
        [SerializeField] private ButtonWithText _useButton;
        [SerializeField] private ButtonWithPrice _buyButton;
        [SerializeField] private Text _countText;
        [SerializeField] private Text _inventoryCountText;
        [SerializeField] private SaleLabel _saleLabel;

        /// <summary>
        /// Row position; it selects the item id and also which button is offered when stock is
        /// empty.
        /// </summary>
        private int _index;
        private int _count;
        private PriceVO _price;
        private LibraryItem _libraryItem;
        private string _libraryItemId;

        public void Initialize(int index, int cnt, PriceVO price)
        {
            _index = index;
            _count = cnt;
            _price = price;

            _titleText.text = BigFarmTexts.TXT_BUY_OIL_ITEM_TITLE;
            _useButton.Title = BigFarmTexts.TXT_BTN_USE;
            _askButton.Title = BigFarmTexts.TXT_BTN_ASK;
            _buyButton.Title = string.Empty;

            _countText.text = cnt.ToString();
            // Placeholder only; Refresh, called at the end of this method, writes the real stock.
            _inventoryCountText.text = "0";

            // The library item looked up here is shared by the icon, the discount check and every
            // click handler.
            _libraryItemId = GetLibraryItemIdByIndex(_index);
            _libraryItem = com.evvidor.bigfarm.library.Library.instance.getItemById(_libraryItemId);
            _assetIcon.Load(_libraryItem);
            Refresh();
        }

        public void Refresh()
        {
            const int value = 1;

            int inventoryValue = GameController.instance.getResourceValue(_libraryItemId);
            // With no stock, row 0 offers asking friends and rows above 0 offer buying; a stock of
            // one or more shows only the use button.
            bool morethanZero = inventoryValue >= value;
            _askButton.gameObject.SetActive(_index == 0 && !morethanZero);
            _useButton.gameObject.SetActive(morethanZero);
            _buyButton.gameObject.SetActive(_index > 0 && !morethanZero);

            DiscountVO discount = GameController.instance.discounts.getDiscount(_libraryItemId, true);
            _saleLabel.gameObject.SetActive(discount != null);
            if (discount != null)
            {
                _saleLabel.Text = BigFarmTexts.TXT_SHOP_DISCONT + "\n" + "-" + discount.value + "%";
                // The price is cut by the percentage and truncated, e.g. 150 at 15% gives 150 -
                // 22.5 = 127.5, shown as 127.
                _buyButton.Price = (int)(_price.cnt - _price.cnt / 100f * discount.value);
            }
            else
            {
                _buyButton.Price = (int)_price.cnt;
            }
            _inventoryCountText.text = inventoryValue.ToString();
        }

        /// <summary>
        /// Indices 0 and 1 map to their own items; 2 and every other value, negatives included, map
        /// to the third.
        /// </summary>
        private static string GetLibraryItemIdByIndex(int index)
        {
            switch (index)
            {
                case 0: return "item_oil_canister";
                case 1: return "item_oil_barrel";
                case 2: return "item_oil_barrels";
                default: return "item_oil_barrels";
            }
        }

        public void OnAskClick()
        {
            BigFarmSounds.instance.playClick();
            if (SocialManager.instance.socialNetwork.askForItem(_libraryItemId))
            {
            }

            // Raised after the social request whatever that request returned.
            if (AskClick != null)
            {
                AskClick(_index);
            }
        }

        public void OnBuyClick()
        {
            // Without a discount, the controller's oil purchase runs and closes the window on
            // success. With a discount, the item must pass checkCanBuy, is bought into inventory
            // and is used at once at this row's position. BuyClick fires in both branches, even on
            // a refused plain purchase, and is skipped only when the first discounted check
            // returns early.
            DiscountVO discount = GameController.instance.discounts.getDiscount(_libraryItemId, true);

            if (discount == null)
            {
                bool canBuy = GameController.instance.BuyOil(_index, transform.position);
                if (canBuy)
                {
                    Game.Facade.WindowsManager.CloseWindow();
                }
            }
            else
            {
                if (!GameController.instance.checkCanBuy(_libraryItem, true, false))
                {
                    return;
                }

                GameController.instance.checkCanBuy(_libraryItem, false, true);
                GameController.instance.onBuyIntoInventory(_libraryItem, null, "oil");
                GameController.instance.UseInventoryObject(_libraryItem, transform.position);
            }

            if (BuyClick != null)
            {
                BuyClick(_index);
            }
        }

        public void OnUseClick()
        {
            // Nothing happens, not even UseClick, when the id is unset or the stock is zero.
            if (_libraryItemId == null || GameController.instance.getResourceValue(_libraryItemId) == 0)
            {
                return;
            }

            // Only the three oil ids are consumed here; Refresh then swaps the buttons if the last
            // unit was used.
            if (_libraryItemId == "item_oil_canister" ||
                _libraryItemId == "item_oil_barrel" ||
                _libraryItemId == "item_oil_barrels")
            {
                GameController.instance.UseInventoryObject(_libraryItem, transform.position);
                Refresh();
            }

            if (UseClick != null)
            {
                UseClick(_index);
            }
        }
    }
}
