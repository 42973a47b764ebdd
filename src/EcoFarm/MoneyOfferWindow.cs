/*
 * Shows a discounted purchase offer for one billing product. Initialize stores the product, then
 * fills the amount icon from a resource id derived from the product id, the discount label, a
 * higher "old" price and the real localized price. The Currency, Price and BaseValue getters read
 * the stored product, so Initialize must run before them. The buy button starts a purchase through
 * BillingProxy only once billing is initialized.
 */
namespace EcoFarm
{
    using System.Globalization;
    using Billing;
    using com.evvidor.bigfarm;
    using com.evvidor.bigfarm.data;
    using com.evvidor.windows;
    using UnityEngine;

    public class MoneyOfferWindow : WindowWithCloseButton, WindowWithActions
    {
        [SerializeField] private PriceElement _amount;
        [SerializeField] private UnityEngine.UI.Text _oldPrice;
        [SerializeField] private UnityEngine.UI.Text _newPrice;
        [SerializeField] private UnityEngine.UI.Text _discountValue;
        [SerializeField] private UnityEngine.UI.Text _buttonText;

        private IBillingProduct _product;
        /// <summary>
        /// This factor produces the "-60%" label and the old price, which is Price / 0.6 truncated
        /// by the int cast. For example, 1.99 gives about 3.32, shown as 3.
        /// </summary>
        private const float discount = 0.6f;

        public void Initialize(IBillingProduct product)
        {
            _product = product;
            uint count = (uint)BaseValue;
            _amount.Initialize(new PriceVO(GetResourceID(_product), count), false);
            _discountValue.text = "-" + (discount * 100f).ToString("G7") + "%";
            _oldPrice.text = Currency + " " + ((int)(Price / discount)).ToString(CultureInfo.CurrentCulture);
            _newPrice.text = Currency + " " + Price.ToString(CultureInfo.CurrentCulture);
            _buttonText.text = LocalTexts.BuyNow;
            Title = LocalTexts.Offer;
        }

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
        /// Substrings are checked in order and case-sensitively. An id containing "coins" maps to
        /// coins even if it also contains "money", both "money" and "offer" map to money, and no
        /// match returns null to PriceVO.
        /// </summary>
        public string GetResourceID(IBillingProduct product)
        {
            if (product.Id.Contains("coins"))
            {
                return "item_coin";
            }

            if (product.Id.Contains("money"))
            {
                return "item_money";
            }

            if (product.Id.Contains("offer"))
            {
                return "item_money";
            }

            return null;
        }

        public void HandlerBuyClick()
        {
            BigFarmSounds.instance.playSpeedUp();
            var billingProxy = BillingProxy.Instance;
            // When billing isn't ready the click only logs an error and starts no purchase.
            if (billingProxy.Initialized == false)
            {
                Debug.LogError("billing didn't initialized");
                return;
            }

            billingProxy.InitiatePurchase(_product.Id, 0, 1);
        }
    }
}
