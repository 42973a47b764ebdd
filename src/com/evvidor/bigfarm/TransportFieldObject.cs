using com.evvidor.bigfarm.transport;

namespace com.evvidor.bigfarm
{
	/// <summary>
	/// The kinds of garage a building offers or a vehicle needs (modifierData.garageType).
	/// </summary>
	public class TransportFieldObject
	{
		public const int TYPE_NONE = 0;
		public const int TYPE_GARAGE = Garage.CITY;
		public const int TYPE_POLICE = Garage.POLICE;
		public const int TYPE_AMBULANCE = Garage.AMBULANCE;
		public const int TYPE_FIRESERVICE = Garage.FIRE;
		public const int TYPE_TAXI = Garage.TAXI;
		public const int TYPE_TERMINAL = Garage.AIRPORT;
		public const int TYPE_SCHOOLBUS = Garage.SCHOOL;
		public const int TYPE_SHIP = Garage.SEAPORT;
		public const int TYPE_RECYCLE = Garage.RECYCLE;
	}
}
