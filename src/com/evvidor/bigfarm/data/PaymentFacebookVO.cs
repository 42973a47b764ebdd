/*
 * Extends PaymentVO with one read-only string, ogUrl. Every other constructor argument is passed
 * straight to the base constructor, with coupons moved after ogUrl.
 */
namespace com.evvidor.bigfarm.data
{
    public class PaymentFacebookVO : PaymentVO
    {
        private string _ogUrl;

        public PaymentFacebookVO(string itemId, int optionIdx, uint discountPercents, bool firstPayment, uint based, uint total, string ogUrl, uint coupons)
            : base(itemId, optionIdx, discountPercents, firstPayment, based, total, coupons)
        {
            _ogUrl = ogUrl;
        }

        public string ogUrl
        {
            get { return _ogUrl; }
        }
    }
}
