/*
 * Defines the event dispatched for mission lifecycle notifications; the string constants are the
 * event types it can carry, and the event holds the mission that the notification concerns.
 */
namespace com.evvidor.bigfarm.missions
{
    public class MissionManagerEvent : flash.events.FEvent
    {
        public static string MISSION_LIST_LOADED = "missionListLoaded";
        public static string MISSIONS_INITIALIZED = "missionsInitialized";
        public static string MISSION_STARTED = "missionStarted";
        public static string MISSION_STARTED_AT_LOAD = "missionStartedAtLoad";
        public static string MISSION_FINISHED = "missionFinished";
        public static string MISSION_FINISHED_AT_LOAD = "missionFinishedAtLoad";
        public static string MISSION_PROGRESS = "missionProgress";
        public static string MISSION_TIMEOUT = "missionTimeout";
        public static string MISSION_ANNOUNCED = "missionAnnounced";
        public static string MISSION_ANNOUNCED_AT_LOAD = "missionAnnouncedAtLoad";
        
        /// <summary>
        /// Not set by the constructor, so it stays null until whoever dispatches the event assigns
        /// it.
        /// </summary>
        public Mission mission;

        public MissionManagerEvent(string eventType, bool bubbles = false, bool cancelable = false)
            : base(eventType, bubbles, cancelable)
        {
        }
    }
}
