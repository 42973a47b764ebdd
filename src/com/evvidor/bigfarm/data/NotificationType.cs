/*
 * Lists the notification kind strings as const fields, so their values are compiled into any code
 * that uses them.
 */
namespace com.evvidor.bigfarm.data
{
    public class NotificationType
    {
        public const string REQUEST = "request";
        public const string GIFT = "gift";
        public const string REQUEST_ERROR = "request_error";
        public const string INVITE_BONUS = "invite_bonus";
        public const string WAKE = "wake";
        public const string WAKE_BONUS = "wake_bonus";
        public const string GIFTSENT = "giftsent";

        public NotificationType()
        {
        }
    }
}
