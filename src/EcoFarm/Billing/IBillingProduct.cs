namespace EcoFarm.Billing
{
    /// <summary>
    /// A store product: the store's price and the game's pack (BillingConfig entry) it sells.
    /// </summary>
    public interface IBillingProduct
    {
        string Id { get; }

        string StoreSpecificId { get; }

        float LocalizedPrice { get; }

        string LocalizedPriceString { get; }

        string IsoCurrencyCode { get; }

        BillingConfig.Entry ProductConfig { get; }
    }
}
