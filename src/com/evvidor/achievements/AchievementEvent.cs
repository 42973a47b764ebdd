/*
 * Carries achievement progress and rank changes as a Flash-style event. Achievement sets
 * achievement, oldValue and newValue on ACHIEVEMENT_PROGRESS, and achievement, oldRank and newRank
 * on ACHIEVEMENT_RANK_RECEIVED. clone copies every payload field, so a copied event keeps the same
 * data.
 */
using flash.events;
namespace com.evvidor.achievements
{
	public class AchievementEvent : FEvent
	{
		public static string INITIALIZED = "initialized";
		public static string ACHIEVEMENTS_INITIALIZED = "achievementsInitialized";
		public static string ACHIEVEMENTS_PROGRESS_INITIALIZED = "achievementsProgressInitialized";
		public static string ACHIEVEMENTS_LOAD_ERROR = "achievementsLoadError";
		public static string ACHIEVEMENT_PROGRESS = "achievementProgress";
		public static string ACHIEVEMENT_RANK_RECEIVED = "achievementRankReceived";
		public static string ACHIEVEMENT_ADDED = "achievementAdded";
		
		public Achievement achievement;
		public int oldRank;
		public int newRank;
		public int oldValue;
		public int newValue;
		
		public AchievementEvent (string type, bool bubbles = false, bool cancelable = false) : 
		base(type, bubbles, cancelable)
		{
			achievement = null;
			oldRank = 0;
			newRank = 0;
			oldValue = 0;
			newValue = 0;
		}
		
		public override FEvent clone()
		{
			// All five payload fields are copied alongside type, bubbles and cancelable; a field
			// not copied here would reset to its default on copies.
			AchievementEvent retEvt = new AchievementEvent (type, bubbles, cancelable);
			retEvt.achievement = achievement;
			retEvt.oldRank = oldRank;
			retEvt.newRank = newRank;
			retEvt.oldValue = oldValue;
			retEvt.newValue = newValue;
			return retEvt;
		}
		
		public override string toString()
		{
			return formatToString ("AchievementEvent", "type", "oldRank", "newRank", "oldValue", "newValue", "achievement"); 
		}
	}
}
