/*
 * Names the pending bonus kind strings as static fields. Unlike const fields, these are read at
 * run time and can be reassigned.
 */
namespace com.evvidor.bigfarm.data
{
    public class PendingBonusTypes
    {
        public static string TYPE_DEFAULT = "default";
        public static string TYPE_SORRY = "sorry";
        public static string TYPE_VICTORY = "victory";
        public static string TYPE_FRIENDINVITE = "friendinvite";
        public static string TYPE_FRIENDWAKE = "friendwake";
        public static string TYPE_BONUSLINK = "bonuslink";
        public static string TYPE_SELFRETURN = "selfreturn";

        public PendingBonusTypes()
        {
        }
    }
}
