using com.evvidor.bigfarm.data;

namespace com.evvidor.bigfarm.transport
{
	/// <summary>
	/// Garage kinds as the windows see them: the ship kind and the adviser who speaks for each
	/// kind.
	/// </summary>
	public class GarageType
	{
		public const int BOAT_INDEX = Garage.SEAPORT;

		/// <summary>
		/// Emergency services (ambulance, fire, police, taxi) speak through the foreman, every other
		/// garage through the trucker; no garage kind has no adviser.
		/// </summary>
		public static string getNPCbyGarageType(int garageType)
		{
			switch (garageType)
			{
				case Garage.AMBULANCE:
				case Garage.FIRE:
				case Garage.POLICE:
				case Garage.TAXI:
					return NPC.FOREMAN;
				case Garage.CITY:
				case Garage.AIRPORT:
				case Garage.SCHOOL:
				case Garage.SEAPORT:
				case Garage.RECYCLE:
					return NPC.TRUCKER;
			}
			return null;
		}
	}
}
