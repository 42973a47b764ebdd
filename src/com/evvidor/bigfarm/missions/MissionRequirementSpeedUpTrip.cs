namespace com.evvidor.bigfarm.missions
{
	/// <summary>
	/// Counts trips sped up, matched by the trip's main cargo.
	/// </summary>
	public class MissionRequirementSpeedUpTrip : AbstractMissionRequirementForItem
	{
		public const string TYPE_SPEED_UP_TRIP_BY_ID = "speedUpTripById";
	}
}
