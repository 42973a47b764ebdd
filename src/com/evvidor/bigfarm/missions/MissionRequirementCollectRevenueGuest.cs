namespace com.evvidor.bigfarm.missions
{
	/// <summary>
	/// Counts the items collected from guest vehicles.
	/// </summary>
	public class MissionRequirementCollectRevenueGuest : AbstractMissionRequirementForItem
	{
		public const string TYPE_COLLECT_REVENUE_GUEST_BY_ID = "collectRevenueGuestById";
	}
}
