/*
 * Plain mutable record for one notification: its kind, sending user, time, related item and any
 * bonus prices.
 */
namespace com.evvidor.bigfarm.data
{
    public class NotificationVO
    {
        public string notificationType;
        public string userId;
        public double unixTime;
        public string itemId;
        public UnityEngine.Vector<PriceVO> bonus;

        public NotificationVO()
        {
        }
    }
}
