/*
 * Shows one billing product as a bank card: a pack title chosen by bundle kind, a price on the buy
 * button, the amount of the main resource after discounts and first-payment doubling, and a
 * bundle's extra items. The inspector-set Bundle value maps to a product id string that the owning
 * pane uses to find the product. Initialize then computes the total and fills the price elements.
 * Clicks are forwarded through BuyClick, and PlayOpenCardAnimation adds an Animator when first
 * needed.
 */
using System.Globalization;
using EcoFarm.Billing;
using EcoFarm.Core;
using com.evvidor.bigfarm;
using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm
{
    public class BankWindowProductBundle : MonoBehaviour
    {
        /// <summary>
        /// Each value maps to its own product id string in ProductID; the _bundle values also get a
        /// pack title from GetBundleTitleString.
        /// </summary>
        public enum BundleID
        {
            // Non-Bundle
            Money20,
            Money50,
            Money100,
            Money200,
            Money500,
            Money1000,
            Coins1000,
            Coins2500,
            Coins5000,
            Coins10000,
            Coins25000,
            Coins50000,
            // Bundle
            Money20_bundle,
            Money50_bundle,
            Money100_bundle,
            Money200_bundle,
            Money500_bundle,
            Money1000_bundle,
            Coins1000_bundle,
            Coins2500_bundle,
            Coins5000_bundle,
            Coins10000_bundle,
            Coins25000_bundle,
            Coins50000_bundle,
        }

        private IBillingProduct _product;

        private int _discountValue;
        private bool _firstPayment;
        /// <summary>
        /// Amount of the main resource shown on the card, computed in Initialize.
        /// </summary>
        private int _totalValue;

        /// <summary>
        /// Set by the owning pane; HandlerBuyClick invokes it with this card.
        /// </summary>
        public System.Action <BankWindowProductBundle> BuyClick;

        [SerializeField]
        public BundleID Bundle;

        /// <summary>
        /// Found during Initialize under a child named Title rather than assigned in the inspector.
        /// </summary>
        private Text _titleText;

        [Header("Product Icons")]
        [SerializeField]
        private PriceElement _mainProduct;
        [SerializeField]
        private PriceElement[] _additionalProducts;
        
        [SerializeField]
        private Button _buttonBuy;

        /// <summary>
        /// Must be called before any property below is read, since they all go through _product.
        /// </summary>
        public void Initialize(IBillingProduct product, int discount, bool firstPayment)
        {
            // Every extra-item slot is hidden first; only the slots filled below are shown again.
            foreach (PriceElement pe in _additionalProducts)
            {
                pe.gameObject.SetActive(false);
            }

            // Searches this object and its active descendants for the first one named Title; if
            // none exists, the title is not set.
            Transform[] anims = GetComponentsInChildren<Transform>();
            foreach (Transform anim in anims)
            {
                if (anim != null && anim.name == "Title")
                {
                    _titleText = anim.GetComponentInChildren<Text>();
                    _titleText.text = GetBundleTitleString();
                    break;
                }
            }


            _product = product;
            _discountValue = discount;
            _firstPayment = firstPayment;
            // Adds the constant discount to the base, adds the sale discount on top of that
            // result, then doubles for a first payment, truncating to int at each step. Example:
            // base 1000 with constant 20 gives 1200; a discount of 15 adds 180 for 1380; a first
            // payment makes 2760. Base 55 with constant 10 gives 60.5, truncated to 60.
            _totalValue = (int)(BaseValue + BaseValue / 100.0f * ConstantDiscountValue);
            _totalValue += (int)(_totalValue / 100.0f * DiscountValue);
            if (firstPayment)
            {
                _totalValue *= 2;
            }

            // With an ISO currency code the button reads code then price, such as "USD 4.99",
            // formatted in the current culture. A BillingVKProduct without a code reads price then
            // its CurrencyText. Any other product leaves the button text as it was.
            if (!string.IsNullOrEmpty(Currency))
            {
                _buttonBuy.GetComponentInChildren<Text>(true).text = Currency + " " + Price.ToString(CultureInfo.CurrentCulture) ;
            }
            else if (_product is BillingVKProduct)
            {
                _buttonBuy.GetComponentInChildren<Text>(true).text = Price.ToString(CultureInfo.CurrentCulture) + " " + ((BillingVKProduct)_product).CurrencyText;
            }


            // The resource id comes from the product id text, not from the product config.
            _mainProduct.Initialize(new com.evvidor.bigfarm.data.PriceVO(GetResourceID(product), (uint)_totalValue), false);
            if (firstPayment)
            {
                Color textColor;
                // First-payment amounts are tinted with the colour #FFFF20.
                ColorUtility.TryParseHtmlString("#FFFF20", out textColor);
                _mainProduct.SetTextColor(textColor);
            }

            if (_additionalProducts.Length > 0)
            {
                int index = 0;
                // Each additional item fills the next slot in order, so the slot array must be at
                // least as long as AdditionalItems. When the product's Id differs from this card's
                // ProductID, no extras are shown.
                foreach (com.evvidor.bigfarm.data.PriceVO productAI in product.ProductConfig.AdditionalItems)
                {
                    if (product.Id != ProductID)
                    {
                        break;
                    }
                    _additionalProducts[index].gameObject.SetActive(true);
                    _additionalProducts[index].Initialize(productAI, true);
                    index++;
                }
            }

            
        }

        /// <summary>
        /// The Animator is added only once, using the controller from EffectFactory. Each call then
        /// sets a random speed between 0.3 and 0.6, so cards shown together differ in timing, and
        /// fires Show.
        /// </summary>
        public void PlayOpenCardAnimation()
        {
            if (gameObject.GetComponent<Animator>() == null) {
                Animator animator = gameObject.AddComponent<Animator>();
                animator.runtimeAnimatorController = Singleton<EffectFactory>.Instance.BankCardAnimatorController;
            }
            gameObject.GetComponent<Animator>().speed = (UnityEngine.Random.value * 0.3f + 0.3f);
            gameObject.GetComponent<Animator>().SetTrigger("Show");
        }

        public IBillingProduct Product { get { return _product; } }
        public string ResourceId { get { return _product.ProductConfig.ResourceId; } }
        public int BaseValue { get { return _product.ProductConfig.BaseValue; } }
        public int ConstantDiscountValue { get { return _product.ProductConfig.ConstantDiscount; } }
        public int DiscountValue { get { return _discountValue; } }
        public bool FirstPayment { get { return _firstPayment; } }
        /// <summary>
        /// 2 with the first-payment bonus, otherwise 1; it is passed to InitiatePurchase and
        /// matches the doubling in Initialize.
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

        /// <summary>
        /// Checks "coins" before "money", so an id containing both maps to item_coin. For example,
        /// money_50_bundle gives item_money, and an id with neither gives null.
        /// </summary>
        public string GetResourceID(IBillingProduct product)
        {
            if (product.Id.Contains("coins"))
            {
                return "item_coin";
            }
            else if (product.Id.Contains("money"))
            {
                return "item_money";
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Every BundleID value has its own case; default is reached only for a value outside the
        /// enum.
        /// </summary>
        public string ProductID
        {
            get
            {
                switch (Bundle)
                {
                    // Non-Bundle Money
                    case BundleID.Money20:
                        return "money_20";
                    case BundleID.Money50:
                        return "money_50";
                    case BundleID.Money100:
                        return "money_100";
                    case BundleID.Money200:
                        return "money_200";
                    case BundleID.Money500:
                        return "money_500";
                    case BundleID.Money1000:
                        return "money_1000";
                    // Non-Bundle Coins
                    case BundleID.Coins1000:
                        return "coins_1000";
                    case BundleID.Coins2500:
                        return "coins_2500";
                    case BundleID.Coins5000:
                        return "coins_5000";
                    case BundleID.Coins10000:
                        return "coins_10000";
                    case BundleID.Coins25000:
                        return "coins_25000";
                    case BundleID.Coins50000:
                        return "coins_50000";
                    // Bundle Money
                    case BundleID.Money20_bundle:
                        return "money_20_bundle";
                    case BundleID.Money50_bundle:
                        return "money_50_bundle";
                    case BundleID.Money100_bundle:
                        return "money_100_bundle";
                    case BundleID.Money200_bundle:
                        return "money_200_bundle";
                    case BundleID.Money500_bundle:
                        return "money_500_bundle";
                    case BundleID.Money1000_bundle:
                        return "money_1000_bundle";
                    // Bundle Coins
                    case BundleID.Coins1000_bundle:
                        return "coins_1000_bundle";
                    case BundleID.Coins2500_bundle:
                        return "coins_2500_bundle";
                    case BundleID.Coins5000_bundle:
                        return "coins_5000_bundle";
                    case BundleID.Coins10000_bundle:
                        return "coins_10000_bundle";
                    case BundleID.Coins25000_bundle:
                        return "coins_25000_bundle";
                    case BundleID.Coins50000_bundle:
                        return "coins_50000_bundle";
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// Money and coin bundles of the same tier share one title, for example Money20_bundle and
        /// Coins1000_bundle; non-bundle values get an empty title.
        /// </summary>
        string GetBundleTitleString () 
        {
            string s = string.Empty;
            switch (Bundle)
            {
                case BundleID.Money20_bundle:
                case BundleID.Coins1000_bundle:
                    s = BigFarmTexts.TXT_BANK_BUNDLE_FIRST_AID_PACK;
                    break;
                case BundleID.Money50_bundle:
                case BundleID.Coins2500_bundle:
                    s = BigFarmTexts.TXT_BANK_BUNDLE_STARTER_PACK;
                    break;
                case BundleID.Money100_bundle:
                case BundleID.Coins5000_bundle:
                    s = BigFarmTexts.TXT_BANK_BUNDLE_BIG_PACK; 
                    break;
                case BundleID.Money200_bundle:
                case BundleID.Coins10000_bundle:
                    s = BigFarmTexts.TXT_BANK_BUNDLE_PROFI_PACK;
                    break;
                case BundleID.Money500_bundle:
                case BundleID.Coins25000_bundle:
                    s = BigFarmTexts.TXT_BANK_BUNDLE_MEGA_PACK;
                    break;
                case BundleID.Money1000_bundle:
                case BundleID.Coins50000_bundle:
                    s = BigFarmTexts.TXT_BANK_BUNDLE_GIGA_PACK;
                    break;
            }
            return s;
        }
    }
}
