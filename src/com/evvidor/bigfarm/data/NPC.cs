/*
 * Names the known NPC character ids as string fields. It validates an arbitrary id against them
 * and falls back to the secretary when there is no match.
 */
namespace com.evvidor.bigfarm.data
{
    public class NPC
    {
        public static string SECRETARY = "secretary";
        public static string ENGINEER = "engineer";
        public static string FOREMAN = "foreman";
        public static string FIREFIGHTER = "firefighter";
        public static string TRUCKER = "trucker";
        public static string AGRONOMIST = "agronomist";
        public static string MAYOR = "mayor";
        public static string MANAGER = "manager";
        public static string COOK = "cook";
        public static string DOCTOR = "doctor";
        public static string ELECTRICIAN = "electrician";
        public static string GENERAL_WORKER = "general_worker";
        public static string HUCKSTER = "huckster";
        public static string MAYOR_DAUGHTER = "mayor_daughter";
        public static string MECHANIC = "mechanic";
        public static string NEIGHBOR = "neighbor";
        public static string OLD_WOMAN = "old_woman";
        public static string POLICE = "police";
        public static string SCIENTIST = "scientist";
        public static string VILLIAN = "villain";
        public static string SHELLBACK = "shellback";
        public static string MAYOR_NEW_YEAR = "mayor_new_year";
        public static string SECRETARY_NEW_YEAR = "secretary_new_year";
        public static string TRUCKER_NEW_YEAR = "trucker_new_year";

        public NPC()
        {
        }

        /// <summary>
        /// Compares by string value against all 24 fields, so a name added above must also be added
        /// here or it is rejected. The fields are static but not readonly, so the comparison uses
        /// their current values. Null matches nothing and returns false.
        /// </summary>
        public static bool checkIsNPC(string npc)
        {
            return npc == SECRETARY || npc == ENGINEER
                || npc == FOREMAN || npc == FIREFIGHTER
                || npc == TRUCKER || npc == AGRONOMIST
                || npc == MAYOR || npc == MANAGER
                || npc == COOK || npc == DOCTOR
                || npc == ELECTRICIAN || npc == GENERAL_WORKER
                || npc == HUCKSTER || npc == MAYOR_DAUGHTER
                || npc == MECHANIC || npc == NEIGHBOR
                || npc == OLD_WOMAN || npc == POLICE
                || npc == SCIENTIST || npc == VILLIAN
                || npc == SHELLBACK || npc == MAYOR_NEW_YEAR
                || npc == SECRETARY_NEW_YEAR || npc == TRUCKER_NEW_YEAR;
        }

        /// <summary>
        /// Returns the id unchanged when it is known; any other id, including null, becomes
        /// SECRETARY.
        /// </summary>
        public static string GetCorrectNPC(string npc)
        {
            return checkIsNPC(npc) ? npc : SECRETARY;
        }
    }
}
