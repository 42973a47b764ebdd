/*
 * Gathers item id strings as const fields for resources such as coins, money, oil, experience,
 * coupons, reputation points and the park certificate.
 */
namespace com.evvidor.bigfarm.data
{
    public class ObjectId
    {
        public const string ITEM_CERTIFICATE_PARK = "item_certificate_park";
        public const string ITEM_COIN = "item_coin";
        public const string ITEM_MONEY = "item_money";
        public const string ITEM_OIL = "item_oil";
        public const string ITEM_EXPERIENCE = "item_experience";
        public const string ITEM_COUPON = "item_coupon";
        public const string ITEM_REPUTATION_POINTS = "item_reputation_points";

        public ObjectId()
        {
        }
    }
}
