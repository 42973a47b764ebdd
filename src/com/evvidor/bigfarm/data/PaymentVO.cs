/*
 * Bundles the data for one payment option as public mutable fields.
 */
namespace com.evvidor.bigfarm.data
{
    public class PaymentVO
    {
        public string itemId;
        public int optionIndex;
        public bool firstPayment;
        public uint discountPercents;
        public uint based;
        public uint total;
        /// <summary>
        /// Nullable, but the constructor always assigns a value, so it becomes null only if code
        /// sets it later.
        /// </summary>
        public uint? coupons;
        /// <summary>
        /// Starts null because the constructor has no parameter for it; callers set it afterwards.
        /// </summary>
        public PriceVO gift;

        public PaymentVO(string itemId, int option, uint discountPercents, bool firstPayment, uint based, uint total, uint coupons)
        {
            this.itemId = itemId;
            this.optionIndex = option;
            this.discountPercents = discountPercents;
            this.firstPayment = firstPayment;
            this.based = based;
            this.total = total;
            this.coupons = coupons;
            this.gift = null;
        }
    }
}
