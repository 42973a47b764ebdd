namespace com.evvidor.bigfarm
{
	/// <summary>
	/// Building codes: the state of a building under construction and the building types by what
	/// they make (a fixed product, a recipe, the simplest recipe).
	/// </summary>
	public class BuildingData
	{
		public const int BUILDING_BUILD = 1;

		public const int TYPE_FACTORY = 3;
		public const int TYPE_FOR_SELECT_PRODUCT_FACTORY = 4;
		public const int TYPE_FACTORY_SIMPLEST = 10;
	}
}
