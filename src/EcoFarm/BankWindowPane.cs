/*
 * Fills a list pane with one BankWindowRow per billing product of the tab's resource, reusing row
 * objects from a cache created on first use. Initialize returns every row to the cache, reads the
 * tab's discount and the first-payment flag, then takes a row back from the cache for each
 * matching product. While the pane is active, OnEnable shows a discount countdown on the bank
 * window and a coroutine refreshes it every second; OnDisable stops it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.evvidor.bigfarm;
using EcoFarm.Billing;
using EcoFarm.Core;
using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm
{
    public class BankWindowPane : MonoBehaviour
    {
        [SerializeField]
        private BankWindowRow _rowPrefab;

        [SerializeField]
        private RectTransform _listContainer;
        [SerializeField]
        private RectTransform _cacheContainer;

        private Cache <BankWindowRow> _cache;
        private com.evvidor.bigfarm.data.DiscountVO _discountVo = null;

        private string _resourceId;

        private IEnumerator _timerCoroutine;

        /// <summary>
        /// Created lazily on first access, so rows are built from _rowPrefab and pooled under
        /// _cacheContainer.
        /// </summary>
        private Cache <BankWindowRow> Cache
        {
            get
            {
                if (_cache == null)
                {
                    _cache = new Cache<BankWindowRow>(_rowPrefab, _cacheContainer, false, false);
                }
                return _cache;
            }
        }

        /// <summary>
        /// Reads _discountVo as the last Initialize left it; before any Initialize it is null, so
        /// the timer is hidden. Activating the pane, for example through BankWindowTab.Selected,
        /// runs this.
        /// </summary>
        void OnEnable()
        {
            int discountValue = _discountVo == null ? 0 : _discountVo.value;
            if ((_discountVo != null) && (discountValue != 0))
            {
                Game.Facade.UserInterface.BankWindow.SetTimerVisibility(true);
                Game.Facade.UserInterface.BankWindow.SetTimerValue(_discountVo.timeLeft);
                _timerCoroutine = SecondsTicker();
                StartCoroutine(_timerCoroutine);
            }
            else
            {
                Game.Facade.UserInterface.BankWindow.SetTimerVisibility(false);
                _timerCoroutine = null;
            }
        }

        void OnDisable()
        {
            // Stops the ticker when the pane is deactivated so it no longer updates the timer.
            if (_timerCoroutine != null)
                StopCoroutine(_timerCoroutine);
        }

        public void Initialize(BankWindowTab.TabEnum tab)
        {
            Cache <BankWindowRow> cache = Cache;
            // Every row returns to the cache first, so repeated calls rebuild the list rather than
            // append to it.
            cache.ReturnToCacheAll();
            GameController gameController = GameController.instance;

            string startsWithId = null;

            switch (tab)
            {
                case BankWindowTab.TabEnum.Coins:
                    _discountVo = gameController.discounts.getDiscount("item_coin", true);
                    _resourceId = "item_coin";
                    startsWithId = "coins_";
                    break;
                case BankWindowTab.TabEnum.Money:
                    _discountVo = gameController.discounts.getDiscount("item_money", true);
                    _resourceId = "item_money";
                    startsWithId = "money_";
                    break;
                // For TabEnum.None the list stays empty, because all rows were already returned.
                default:
                    return;
            }

            bool firstPayment = false;
            if (GameController.instance != null && GameController.instance.playerSelf != null)
            {
                firstPayment = GameController.instance.playerSelf.firstPaymentBonusEnabled;
            }

            int discountValue = _discountVo == null ? 0 : _discountVo.value;

            // Without the first-payment bonus the product order is reversed; see GetProducts.
            bool reverse = !firstPayment;

            List<IBillingProduct> products = GetProducts(_resourceId, reverse);

            foreach (IBillingProduct p in products)
            {
                BankWindowRow row = cache.GetFromCache();
                // Passing worldPositionStays false keeps the row's local layout values when it
                // moves under the list container.
                row.transform.SetParent(_listContainer, false);
                row.Initialize(p, discountValue, firstPayment);
                row.BuyClick = HandlerBuyClick;
            }
        }

        /// <summary>
        /// Refreshes the discount for the tab's resource each second and writes the time left to
        /// BankWindow2's timer. It stops once the discount is gone or has no time left.
        /// </summary>
        private IEnumerator SecondsTicker()
        {
            do
            {
                yield return new WaitForSeconds(1f);
                _discountVo = GameController.instance.discounts.getDiscount(_resourceId, true);
                Game.Facade.UserInterface.BankWindow2.SetTimerValue(GameController.instance.discounts.getTimeLeftForDiscount(_discountVo));
            } while ((_discountVo != null) && (_discountVo.timeLeft > 0));

            StopCoroutine(_timerCoroutine);
        }

        /// <summary>
        /// Returns the billing products whose config resource id equals resourceId, in billing
        /// order or reversed on request: matches a, b, c become c, b, a. Uninitialized billing
        /// yields an empty list, so no rows are made.
        /// </summary>
        private List<IBillingProduct> GetProducts(string resourceId, bool reverse)
        {
            BillingProxy billing = BillingProxy.Instance;
            List<IBillingProduct> list = new List<IBillingProduct>();

            if (!billing.Initialized)
                return list;

            List<IBillingProduct> products = billing.Products;

            foreach (IBillingProduct prod in products)
            {
                if (prod.ProductConfig.ResourceId == resourceId)
                    list.Add(prod);
            }

            if (reverse)
                list.Reverse();

            return list;
        }


        /// <summary>
        /// Starts a purchase with the row's product id, discount and multiplier when billing is
        /// ready; otherwise it only logs.
        /// </summary>
        private void HandlerBuyClick(BankWindowRow item)
        {
            BillingProxy billing = BillingProxy.Instance;

            if (billing.Initialized)
            {
                 billing.InitiatePurchase(item.Product.Id, item.DiscountValue, item.Multiplier);
            }
            else
            {
                Debug.LogError("billing doesn't initialized");
            }
        }
    }
}
