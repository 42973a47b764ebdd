namespace com.evvidor.bigfarm.transport
{
	/// <summary>
	/// Step-by-step states of a vehicle. They are compared with the same VehicleVO.state field as
	/// the VehicleVO constants, so a state both vocabularies name has one number in both: Idle is
	/// IN_GARAGE, MOVING is TRIP_STARTED, WAITING_FOR_FUEL is READY_TO_START_TRIP and
	/// READY_FOR_COLLECTING_REVENUE is TRIP_COMPLETED, and FADING is IN_GARAGE (once the reward
	/// is collected the vehicle is back in its garage and its picture fades out). The windows test
	/// the numbers 0, 1, 10, 11, 21 and 22 directly.
	/// </summary>
	public class VehicleState
	{
		public const int Idle = VehicleVO.IN_GARAGE;
		public const int MOVING = VehicleVO.TRIP_STARTED;
		public const int READY_FOR_COLLECTING_REVENUE = VehicleVO.TRIP_COMPLETED;
		public const int COLLECTING_REVENUE = 3;
		public const int WAITING_FOR_FUEL = VehicleVO.READY_TO_START_TRIP;
		public const int FUELING = 5;
		public const int WAITING_FOR_LOAD = 6;
		public const int LOADING = 7;
		public const int MOVING_NEAR_GARAGE = 10;
		public const int FADING = VehicleVO.IN_GARAGE;
		public const int ARRIVING_TO_FARM = 31;
		public const int ARRIVED_TO_FARM = 32;
		public const int LEAVING_FARM = 33;
	}
}
