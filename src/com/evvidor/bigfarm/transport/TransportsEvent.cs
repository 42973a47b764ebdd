using flash.events;

namespace com.evvidor.bigfarm.transport
{
	/// <summary>
	/// Sent by the TransportManager when a vehicle goes on duty, returns, has its reward collected
	/// or changes state.
	/// </summary>
	public class TransportsEvent : FEvent
	{
		public static string VEHICLE_GO_ON_DUTY = "vehicleGoOnDuty";
		public static string VEHICLE_RETURNED = "vehicleReturned";
		public static string REWARD_COLLECTED = "rewardCollected";
		public static string VEHICLE_STATE_CHANGED = "vehicleStateChanged";

		private VehicleVO _vehicle;

		public TransportsEvent(string type, VehicleVO vehicle, bool bubbles = false, bool cancelable = false) : base(type, bubbles, cancelable)
		{
			_vehicle = vehicle;
		}

		public VehicleVO vehicle
		{
			get { return _vehicle; }
		}
	}
}
