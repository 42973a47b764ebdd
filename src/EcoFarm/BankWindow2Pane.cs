/*
 * Builds a pane of product cards. Each BankWindowProductBundle assigned in the inspector looks up
 * the billing product whose Id equals its ProductID. A card with no such product is hidden;
 * otherwise it is filled with the current item_money discount and the first-payment flag. A card's
 * buy click starts a purchase with that card's product, discount and multiplier.
 */
using System.Collections.Generic;
using com.evvidor.bigfarm;
using EcoFarm;
using UnityEngine;
using UnityEngine.UI;
using EcoFarm.Billing;
using com.evvidor.bigfarm.data;

namespace EcoFarm
{
    public class BankWindow2Pane : MonoBehaviour
    {
        [SerializeField]
        private BankWindowProductBundle[] _bundles;

        private DiscountVO _discountVo = null;

        BankWindow2 _parent;

        public void Initialize()
        {
            _discountVo = GameController.instance.discounts.getDiscount("item_money", true);

            bool firstPayment = false;
            if (GameController.instance != null && GameController.instance.playerSelf != null)
            {
                firstPayment = GameController.instance.playerSelf.firstPaymentBonusEnabled;
            }
            
            int discountValue = _discountVo == null ? 0 : _discountVo.value;

            // Every card stays hidden while billing is not initialized, because GetProduct then
            // returns null for each id.
            foreach (BankWindowProductBundle bundleRow in _bundles)
            {
                IBillingProduct product = GetProduct(bundleRow.ProductID);
                bundleRow.gameObject.SetActive(product != null);
                if (product == null)
                    continue;

                bundleRow.Initialize(product, discountValue, firstPayment);
                bundleRow.BuyClick = HandlerBuyClick;
            }
        }

        public void ScrollTo(float position)
        {
            // Uses the first ScrollRect below this pane, inactive ones included; the pane must
            // contain one, or the assignment throws.
            ScrollRect scrollRect = GetComponentInChildren<ScrollRect>(true);
            scrollRect.horizontalNormalizedPosition = position;
        }

        public void AnimateCards()
        {
            foreach (BankWindowProductBundle bundleRow in _bundles)
            {
                bundleRow.PlayOpenCardAnimation();
            }
        }

        private IBillingProduct GetProduct(string productId)
        {
            BillingProxy billing = BillingProxy.Instance;
            List<IBillingProduct> products = billing.Products;

            if (!billing.Initialized)
                return null;

            // Linear search by exact Id; the first match wins.
            foreach (IBillingProduct product in products)
            {
                if (product.Id == productId)
                    return product;
            }

            return null;
        }

        private void HandlerBuyClick(BankWindowProductBundle item)
        {
            BillingProxy billing = BillingProxy.Instance;

            // Purchase is attempted only after billing is initialized; otherwise the click is
            // logged and ignored.
            if (!billing.Initialized)
            {
                Debug.LogError("billing doesn't initialized");
                return;
            }

            billing.InitiatePurchase(item.Product.Id, item.DiscountValue, item.Multiplier);
        }

    }
}
