using System;
using System.Collections.Generic;

namespace EcoFarm.Billing
{
    /// <summary>
    /// A store: its products once initialized, and purchases reported through Success or Fail.
    /// </summary>
    public interface IBilling
    {
        event Action<BillingPurchase> Success;
        event Action<BillingPurchase> Fail;

        void Initialize();

        bool Initialized { get; }

        bool HasErrors { get; }

        List<IBillingProduct> Products { get; }

        void InitiatePurchase(string productId, int discount, int multiplier);

        void ReadyToProcessPayments();
    }
}
