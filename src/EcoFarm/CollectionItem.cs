/*
 * Shows one collection element with its title, icon and count. The LibraryItem overload tracks the
 * player's inventory; at zero it dims the icon and shows a buy button that opens the buy window.
 * The PriceVO overload only shows a fixed reward count. After a buy, the callback re-reads
 * inventory and raises BuyComplete.
 */
using System;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.gui;
using com.evvidor.bigfarm.library;
using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm
{
    public class CollectionItem : MonoBehaviour
    {
        public event Action<LibraryItem> BuyClick;

        [SerializeField] private Text _title;
        [SerializeField] private Text _quantity;
        [SerializeField] private AssetIcon _assetIcon;
        [SerializeField] private Sprite _backgroundSpriteNormel;
        [SerializeField] private Sprite _backgroundSpriteZero;
        [SerializeField] private Image _backgroundImage;
        [SerializeField] private Button _buyButton;

        private LibraryItem _libraryItem;

        public Action BuyComplete;

        public void SetData(LibraryItem libraryItem)
        {
            _libraryItem = libraryItem;
            _title.text = libraryItem.title;

            _assetIcon.Load(libraryItem);

            Refresh();
        }

        /// <summary>
        /// Leaves _libraryItem and the background untouched, so the count shown is the reward's,
        /// not the inventory's.
        /// </summary>
        public void SetData(PriceVO specialReward)
        {
            var libraryItem = Library.instance.getItemById(specialReward.item);
            _title.text = libraryItem.title;
            _quantity.text = specialReward.cnt.ToString();
            _assetIcon.Load(libraryItem);
        }

        private bool NotZero
        {
            set
            {
                _backgroundImage.sprite = value ? _backgroundSpriteNormel : _backgroundSpriteZero;
                // At zero the icon is tinted 0.3 grey at 0.3 alpha, and the buy button appears
                // only then.
                _assetIcon.Color = value ? Color.white : new Color(0.3f, 0.3f, 0.3f, 0.3f);
                _buyButton.gameObject.SetActive(!value);
            }
        }

        private void Refresh()
        {
            Inventory Inventory = GameController.instance.playerSelf.inventory;
            uint count = Inventory.getItemQty(_libraryItem.id);
            _quantity.text = count.ToString();
            NotZero = count != 0;
        }

        private void BuyCallback()
        {
            Refresh();
            if (BuyComplete != null)
            {
                BuyComplete();
            }
        }

        public void HandlerBuyItem()
        {
            // BuyClick fires right after the window is requested, whether or not a purchase
            // follows; BuyCallback handles completion.
            BigFarmGUI.instance.openCollectionElementBuyWindow(_libraryItem, new Action(BuyCallback));
            if (BuyClick != null)
            {
                BuyClick(_libraryItem);
            }
        }
    }
}
