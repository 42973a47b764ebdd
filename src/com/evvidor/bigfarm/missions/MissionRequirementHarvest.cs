namespace com.evvidor.bigfarm.missions
{
	/// <summary>
	/// Counts harvests of matching plants and trees.
	/// </summary>
	public class MissionRequirementHarvest : AbstractMissionRequirementForFieldObject
	{
		public const string TYPE_HARVEST_BY_ID = "harvestById";
		public const string TYPE_HARVEST_BY_SG = "harvestBySG";
	}
}
