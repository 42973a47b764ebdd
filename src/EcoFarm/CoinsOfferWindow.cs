/*
 * Shows a billing product as an offer window. Initialize fills the amount element from the
 * product's base value and resource id, along with the localized price and currency code, the buy
 * text, the title and the additional goods. The buy handler starts a purchase through the billing
 * proxy; the window lifecycle hooks do nothing.
 */
using System;
using System.Globalization;
using EcoFarm.Billing;
using EcoFarm.Core;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.gui;
using com.evvidor.bigfarm.library;
using UnityEngine;
using UnityEngine.UI;
using com.evvidor.windows;

namespace EcoFarm
{
    public class CoinsOfferWindow : WindowWithCloseButton, WindowWithActions
    {
        [SerializeField] private PriceElement _amount;
        [SerializeField] private Text _newPrice;
        [SerializeField] private Text _buttonText;
        [SerializeField] private PriceElement[] _addGoods;
        private IBillingProduct _product;
        private const float discount = 0.6f;

        public void Initialize(IBillingProduct product)
        {
            _product = product;
            // Base value from the product config, cast to uint for PriceVO.
            var baseValue = (uint)BaseValue;
            _amount.Initialize(new PriceVO(GetResourceID(_product), baseValue), false);
            _newPrice.text = Currency + " " + Price.ToString(CultureInfo.CurrentCulture);
            _buttonText.text = LocalTexts.BuyNow;
            Title = LocalTexts.Offer;
            // Each additional item fills the element at the same index, so _addGoods needs at
            // least that many slots.
            for (int i = 0; i < product.ProductConfig.AdditionalItems.Count; i++)
            {
                _addGoods[i].Initialize(product.ProductConfig.AdditionalItems[i], true);
            }

        }

        #region IWindow implementation

        public void beforeWindowShown()
        {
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

        #endregion
        public string Currency
        {
            get { return _product.IsoCurrencyCode; }
        }

        public float Price
        {
            get { return _product.LocalizedPrice; }
        }

        public int BaseValue
        {
            get { return _product.ProductConfig.BaseValue; }
        }

        /// <summary>
        /// Checks the id for substrings in order: "coins" gives item_coin, then "money" or "offer"
        /// give item_money, and anything else gives null. For example, "coins_offer" matches coins
        /// first.
        /// </summary>
        public string GetResourceID(IBillingProduct product)
        {
            if (product.Id.Contains("coins"))
                return "item_coin";
            if (product.Id.Contains("money"))
                return "item_money";
            if (product.Id.Contains("offer"))
                return "item_money";
            return null;
        }

        #region Event Handlers
        public void HandlerBuyClick()
        {
            BigFarmSounds.instance.playSpeedUp();
            var billing = Singleton<BillingProxy>.Instance;
            // Without initialized billing the click only logs an error and no purchase starts.
            if (!billing.Initialized)
            {
                Debug.LogError("billing didn't initialized");
                return;
            }

            billing.InitiatePurchase(_product.Id, 0, 1);
        }
        #endregion
    }
}
