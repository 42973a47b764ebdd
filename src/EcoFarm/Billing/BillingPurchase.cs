
/*
 * Carries a purchase's product id, discount, multiplier and an untyped payload.
 */
namespace EcoFarm.Billing
{
    public class BillingPurchase
    {
        public string Id;
        public int DiscountValue;
        public int Multiplier;
        public object Data;
    }
}
