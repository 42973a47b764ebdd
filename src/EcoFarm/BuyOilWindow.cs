/*
 * Sells oil through three offer rows built on first show from the first three entries of a global
 * oil table, each an oil amount and a coin price. The counter shows the player's oil against the
 * refiller's maximum. Row click events are subscribed after showing and removed before hiding. A
 * discount-expiry listener is added only while an oil barrel discount exists. When a click leaves
 * more oil than last shown, the counter updates and the show animation plays.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using com.evvidor.bigfarm;
using com.evvidor.bigfarm.data;
using com.evvidor.windows;
using EcoFarm;
using EcoFarm.Game;
using flash.events;

namespace EcoFarm
{
    public class BuyOilWindow : WindowWithCloseButton, WindowWithActions
    {
        [SerializeField] private BuyOilWindowItem _itemPrefab;
        [SerializeField] private RectTransform _itemsContainer;
        [SerializeField] private Text _textCount;
        [SerializeField] private Animator _animator;
        
        [SerializeField] public RectTransform IconTransform;

        /// <summary>
        /// Null until the first Initialize, which also uses it as the already-built flag.
        /// </summary>
        private List<BuyOilWindowItem> _items;
        /// <summary>
        /// Oil count last written to the counter. After each click it is compared with the current
        /// count.
        /// </summary>
        private int _countPrev;
        
        /// <summary>
        /// Runs only once. Later shows reuse the same three rows and only refresh them.
        /// </summary>
        private void Initialize()
        {
            if (_items != null)
            {
                return;
            }
            
            Title = BigFarmTexts.TXT_BUY_OIL_TITLE;
            _items = new List<BuyOilWindowItem>();

            AddItem(0);
            AddItem(1);
            AddItem(2);
        }

        private void AddItem(int idx)
        {
            // The entry's key is the oil amount and its value is the price in coins.
            KeyValuePair<int, int> pair = BigFarmGlobals.BuyOilTable[idx];
            int oilCount = pair.Key;
            int coinPrice = pair.Value;
            BuyOilWindowItem item = Instantiate(_itemPrefab, _itemsContainer, false);
            item.Initialize(idx, oilCount, new PriceVO("item_money", (uint)coinPrice));
            _items.Add(item);
        }

        private void RefreshCounter()
        {
            int oilCount = GameController.instance.getResourceValue("item_oil");
            uint maxValue = GameController.instance.OilRefiller.MaxValue;
            // For example, 40 oil with a maximum of 100 shows "40/100".
            _textCount.text = string.Format("{0}/{1}", oilCount.ToString(), maxValue.ToString());
            _countPrev = oilCount;
        }

        /// <summary>
        /// The counter updates and the animation plays only when oil rose. A click that left oil
        /// unchanged or lower changes nothing here.
        /// </summary>
        private void HandlerBuyOrUseClick(int index)
        {
            if (_countPrev < GameController.instance.getResourceValue("item_oil"))
            {
                RefreshCounter();
                _animator.SetTrigger("show");
            }
        }

        public override bool CanClose
        {
            get
            {
                return Facade.TargetChecker.Check(TutorialArrow.TargetTypeEnum.CloseButton);
            }
        }

        #region WindowWithActions
        
        public void beforeWindowShown()
        {
            Initialize();

            foreach (var item in _items)
            {
                item.Refresh();
            }
            
            // Any running tutorial events are aborted when this window opens.
            Facade.TutorialManager.AbortCurrentTutorialEvents();

            Discounts discounts = GameController.instance.discounts as Discounts;
            // The expiry listener is added only when either barrel discount is active. Removal in
            // beforeWindowHidden always runs.
            if (discounts.getDiscount("item_oil_barrel", true) != null || discounts.getDiscount("item_oil_barrels", true) != null)
            {
                BigFarmDispatcher.addEventListener(BigFarmEvent.DISCOUNT_TIME_IS_OVER, handlerDiscountsTimeIsOver, false, 0, false);
            }
        }

        /// <summary>
        /// Paired with the removal in beforeWindowHidden, so showing the window again does not
        /// stack subscriptions.
        /// </summary>
        public void afterWindowShown()
        {
            foreach (var item in _items)
            {
                item.BuyClick += HandlerBuyOrUseClick;
                item.UseClick += HandlerBuyOrUseClick;
            }
            
            RefreshCounter();
        }

        public void beforeWindowHidden()
        {
            foreach (var item in _items)
            {
                item.BuyClick -= HandlerBuyOrUseClick;
                item.UseClick -= HandlerBuyOrUseClick;
            }
            
            BigFarmDispatcher.removeEventListener(BigFarmEvent.DISCOUNT_TIME_IS_OVER, handlerDiscountsTimeIsOver, false, 0, false);
        }

        public void afterWindowHidden()
        {
        }

        public void onFaderClick()
        {
        }

        #endregion
        
        /// <summary>
        /// Refreshes only the row tied to the expired discount: the single-barrel item maps to row
        /// 1 and the multi-barrel item to row 2, in the order AddItem built them.
        /// </summary>
        private void handlerDiscountsTimeIsOver(FEvent fevent)
        {
            BigFarmEvent event_ = fevent as BigFarmEvent;
            if (event_.discount != null)
            {
                if (event_.discount.item == "item_oil_barrel")
                {
                    _items[1].Refresh();
                }
                else if (event_.discount.item == "item_oil_barrels")
                {
                    _items[2].Refresh();
                }
            }
        }
    }
}
