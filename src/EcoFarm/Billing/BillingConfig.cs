using System.Collections.Generic;
using com.evvidor.bigfarm.data;

namespace EcoFarm.Billing
{
    /// <summary>
    /// The packs the game sells: what each store product gives. A pack's id says what it holds
    /// ("coins" or "money"), as the bank windows read it, and is the id of its bank card
    /// (BankWindowProductBundle.ProductID).
    /// </summary>
    public class BillingConfig
    {
        public class Entry
        {
            public string BundleId;
            public string ResourceId;
            public int BaseValue;
            public int ConstantDiscount;
            public int Coupons;
            public List<PriceVO> AdditionalItems = new List<PriceVO>();
        }

        public List<Entry> Products = new List<Entry>
        {
            new Entry { BundleId = "coins_2500", ResourceId = ObjectId.ITEM_COIN, BaseValue = 2500 },
            new Entry { BundleId = "coins_10000", ResourceId = ObjectId.ITEM_COIN, BaseValue = 10000, ConstantDiscount = 10 },
            new Entry { BundleId = "money_50", ResourceId = ObjectId.ITEM_MONEY, BaseValue = 50 },
            new Entry { BundleId = "money_200", ResourceId = ObjectId.ITEM_MONEY, BaseValue = 200, ConstantDiscount = 10 }
        };
    }
}
