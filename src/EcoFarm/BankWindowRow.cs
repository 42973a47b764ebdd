/*
 * Shows one product as a row of labelled numbers: base amount, a constant-discount badge, the sale
 * discount, an x2 first-payment marker, the total, the price and the currency. Initialize stores
 * the product, discount and flag and derives the total. The properties read from the stored
 * product, and HandlerBuyClick forwards a click through BuyClick.
 */
using System;
using System.Globalization;
using EcoFarm.Billing;
using com.evvidor.bigfarm;
using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm
{
    public class BankWindowRow : MonoBehaviour
    {
        public Action<BankWindowRow> BuyClick;

        [SerializeField]
        private BankWindowRowElement _multiplierX2 = null;

        [SerializeField]
        private BankWindowRowElement _base = null;
        [SerializeField]
        private BankWindowRowElement _constandDiscount0 = null;
        [SerializeField]
        private BankWindowRowElement _constandDiscount10 = null;
        [SerializeField]
        private BankWindowRowElement _constandDiscount20 = null;
        [SerializeField]
        private BankWindowRowElement _constandDiscount30 = null;
        [SerializeField]
        private BankWindowRowElement _discount = null;
        [SerializeField]
        private BankWindowRowElement _total = null;

        [SerializeField]
        private Text _priceText = null;
        [SerializeField]
        private Text _currencyText = null;
        [SerializeField]
        private ButtonWithText _buttonBuy;

        private IBillingProduct _product;

        private int _discountValue;
        private bool _firstPayment;
        private int _totalValue;
        

        public void Initialize(IBillingProduct product, int discount, bool firstPayment)
        {
            _product = product;
            _discountValue = discount;
            _firstPayment = firstPayment;
            // Same sequence as the card view, truncating to int at each step: base 500 with
            // constant 10 gives 550, a discount of 20 adds 110 for 660, and a first payment
            // doubles it to 1320.
            _totalValue = (int)(BaseValue + BaseValue / 100.0f * ConstantDiscountValue);
            _totalValue += (int)(_totalValue / 100.0f * DiscountValue);
            if (firstPayment)
            {
                _totalValue *= 2;
            }

            _base.Value = BaseValue.ToString();
            // At most one badge is shown, and only for 0, 10, 20 or 30; any other constant
            // discount shows none.
            _constandDiscount0.gameObject.SetActive(ConstantDiscountValue == 0);
            _constandDiscount10.gameObject.SetActive(ConstantDiscountValue == 10);
            _constandDiscount20.gameObject.SetActive(ConstantDiscountValue == 20);
            _constandDiscount30.gameObject.SetActive(ConstantDiscountValue == 30);
            // The discount element is hidden for zero or negative values, though its text, such as
            // "+15", is still set.
            _discount.gameObject.SetActive(DiscountValue > 0);
            _discount.Value = "+" + DiscountValue.ToString();
            _total.Value = _totalValue.ToString();
            _multiplierX2.gameObject.SetActive(FirstPayment);
            // Formatted with the current culture, so the decimal separator follows the device
            // settings.
            _priceText.text = Price.ToString(CultureInfo.CurrentCulture);
            _currencyText.text = Currency;
            _buttonBuy.Title = BigFarmTexts.TXT_SHOP_BTN_BUY;
        }

        public IBillingProduct Product { get { return _product; } }
        public string ResourceId { get { return _product.ProductConfig.ResourceId; } }
        public int BaseValue { get { return _product.ProductConfig.BaseValue; } }
        public int ConstantDiscountValue { get { return _product.ProductConfig.ConstantDiscount; } }
        public int DiscountValue { get { return _discountValue; } }
        public bool FirstPayment { get { return _firstPayment; } }
        /// <summary>
        /// 2 with the first-payment bonus, otherwise 1; the purchase call receives it.
        /// </summary>
        public int Multiplier { get { return (!FirstPayment) ? 1 : 2; } }
        public int TotalValue { get { return _totalValue; } }
        public float Price { get { return _product.LocalizedPrice; } }
        public string Currency { get { return _product.IsoCurrencyCode; } }
        
        public void HandlerBuyClick()
        {
            if (BuyClick != null)
            {
                BuyClick(this);
            }
        }
    }
}
