namespace com.evvidor.bigfarm
{
	/// <summary>
	/// The building states in which a building is busy: built (1), producing (4), upgraded (6).
	/// </summary>
	public class BuildingState
	{
		public const int Constructing = 1;
		public const int Creating = 4;
		public const int Upgrading = 6;
	}
}
