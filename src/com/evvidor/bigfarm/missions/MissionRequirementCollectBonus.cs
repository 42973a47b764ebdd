namespace com.evvidor.bigfarm.missions
{
	/// <summary>
	/// Counts bonuses collected from matching buildings.
	/// </summary>
	public class MissionRequirementCollectBonus : AbstractMissionRequirementForFieldObject
	{
		public const string TYPE_COLLECT_BONUS_BY_ID = "collectBonusById";
		public const string TYPE_COLLECT_BONUS_BY_SG = "collectBonusBySG";
	}
}
