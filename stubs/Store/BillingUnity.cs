// Stand-in for the app store backend (not the store's code): the packs of BillingConfig at fixed prices. Every
// purchase comes back unpaid (Fail); only a test that sets PaysForTest gets it paid, and a paid pack is credited
// by the game's VK backend (BillingVK.Credit).
using System;
using System.Collections.Generic;
using com.evvidor.bigfarm.data;

namespace EcoFarm.Billing
{
    public class BillingUnity : IBilling
    {
        /// <summary>Set by a test only: purchases are then paid.</summary>
        public static bool PaysForTest { get; set; }

        private List<IBillingProduct> _products;

        public event Action<BillingPurchase> Success;
        public event Action<BillingPurchase> Fail;

        public bool Initialized
        {
            get { return _products != null; }
        }

        public bool HasErrors
        {
            get { return false; }
        }

        public List<IBillingProduct> Products
        {
            get { return _products; }
        }

        public void Initialize()
        {
            _products = new List<IBillingProduct>();
            foreach (BillingConfig.Entry entry in new BillingConfig().Products)
            {
                // One dollar per 2500 coins or per 50 money, less a cent.
                float price = (entry.ResourceId == ObjectId.ITEM_MONEY ? entry.BaseValue / 50f : entry.BaseValue / 2500f) - 0.01f;
                _products.Add(new BillingProduct
                {
                    Id = entry.BundleId,
                    StoreSpecificId = entry.BundleId,
                    LocalizedPrice = price,
                    LocalizedPriceString = "$" + price.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture),
                    IsoCurrencyCode = "USD",
                    ProductConfig = entry
                });
            }
        }

        public void InitiatePurchase(string productId, int discount, int multiplier)
        {
            IBillingProduct product = _products.Find(p => p.Id == productId);
            BillingPurchase purchase = new BillingPurchase
            {
                Id = productId,
                DiscountValue = discount,
                Multiplier = multiplier,
                Data = product
            };
            if (product == null || !PaysForTest)
            {
                if (Fail != null)
                {
                    Fail(purchase);
                }
                return;
            }

            if (Success != null)
            {
                Success(purchase);
            }
            BillingVK.Credit(purchase);
        }

        public void ReadyToProcessPayments()
        {
        }
    }
}
