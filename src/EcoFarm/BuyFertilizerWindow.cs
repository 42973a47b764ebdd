using System.Collections.Generic;
using com.evvidor.bigfarm;
using com.evvidor.windows;
using UnityEngine;

namespace EcoFarm
{
    /// <summary>
    /// Packs of fertilizer for banknotes, one button a row of BigFarmGlobals.BuyFertilizersTable
    /// (count, price); a bought pack goes to the inventory.
    /// </summary>
    public class BuyFertilizerWindow : WindowWithCloseButton, WindowWithActions
    {
        [SerializeField] private ButtonWithPrice _itemPrefab;
        [SerializeField] private RectTransform _itemsContainer;

        private List<ButtonWithPrice> _items;

        /// <summary>
        /// The rows are made on the first show.
        /// </summary>
        private void Initialize()
        {
            if (_items != null)
            {
                return;
            }
            Title = BigFarmTexts.TXT_BUY_BOOSTERS_TITLE;
            _items = new List<ButtonWithPrice>();
            int index = 0;
            foreach (KeyValuePair<int, int> pack in BigFarmGlobals.BuyFertilizersTable)
            {
                var item = Instantiate(_itemPrefab, _itemsContainer, false);
                item.Title = pack.Key + " " + BigFarmTexts.TXT_BUY_BOOSTERS_ITEM_TITLE;
                item.Price = pack.Value;
                int packIndex = index++;
                item.onClick.AddListener(() => OnBuyClick(packIndex));
                _items.Add(item);
            }
        }

        private void OnBuyClick(int index)
        {
            BigFarmSounds.instance.playClick();
            // Closed first: a purchase short of money opens the bank instead.
            Game.Facade.WindowsManager.CloseWindow();
            GameController.instance.buyBoosters(index);
        }

        public void beforeWindowShown()
        {
            Initialize();
        }

        public void afterWindowShown()
        {
        }

        public void beforeWindowHidden()
        {
        }

        public void afterWindowHidden()
        {
        }

        public void onFaderClick()
        {
        }
    }
}
