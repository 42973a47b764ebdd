using com.evvidor.bigfarm.gui;

namespace com.evvidor.bigfarm.transport
{
	/// <summary>
	/// State bubble icons of a vehicle.
	/// </summary>
	public class IcoType
	{
		public const int EMPTY = StatePopUp.ICON_NONE;
	}
}
