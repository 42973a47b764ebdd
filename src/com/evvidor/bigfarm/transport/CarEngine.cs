using com.evvidor.bigfarm.library;

namespace com.evvidor.bigfarm.transport
{
	/// <summary>
	/// Engine kinds for the start and waiting sounds; the values of LibraryItemCarData.engine.
	/// </summary>
	public class CarEngine
	{
		public const int PETROL = LibraryItemCarData.ENGINE_PETROL;
		public const int DIESEL = LibraryItemCarData.ENGINE_DIESEL;
		public const int YACHT = LibraryItemCarData.ENGINE_YACHT;
		public const int BOAT = LibraryItemCarData.ENGINE_FISHBOAT;
		public const int CRUISELINER = LibraryItemCarData.ENGINE_CRUISELINER;
		public const int SCIENCEBOAT = LibraryItemCarData.ENGINE_SCIENCEBOAT;
	}
}
