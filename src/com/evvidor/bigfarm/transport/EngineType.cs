using com.evvidor.bigfarm.library;

namespace com.evvidor.bigfarm.transport
{
	/// <summary>
	/// Engine kinds for the arrival sounds; the values of LibraryItemCarData.engine.
	/// </summary>
	public class EngineType
	{
		public const int PETROL = LibraryItemCarData.ENGINE_PETROL;
		public const int DIESEL = LibraryItemCarData.ENGINE_DIESEL;
		public const int YACHT = LibraryItemCarData.ENGINE_YACHT;
		public const int FISHING_BOAT = LibraryItemCarData.ENGINE_FISHBOAT;
		public const int OCEAN_LINER = LibraryItemCarData.ENGINE_CRUISELINER;
		public const int OCEAN_SCIENCE = LibraryItemCarData.ENGINE_SCIENCEBOAT;
	}
}
