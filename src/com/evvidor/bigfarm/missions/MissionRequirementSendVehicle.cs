namespace com.evvidor.bigfarm.missions
{
	/// <summary>
	/// Counts vehicles sent on trips, matched by the vehicle or its main cargo.
	/// </summary>
	public class MissionRequirementSendVehicle : AbstractMissionRequirementForItem
	{
		public const string TYPE_SEND_VEHICLE_BY_ID = "sendVehicleById";
	}
}
