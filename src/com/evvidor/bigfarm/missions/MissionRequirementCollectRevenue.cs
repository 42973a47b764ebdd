namespace com.evvidor.bigfarm.missions
{
	/// <summary>
	/// Counts revenues collected from trips, matched by the vehicle or its main cargo.
	/// </summary>
	public class MissionRequirementCollectRevenue : AbstractMissionRequirementForItem
	{
		public const string TYPE_COLLECT_REVENUE_BY_ID = "collectRevenueById";
	}
}
