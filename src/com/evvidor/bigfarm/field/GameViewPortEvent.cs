using com.evvidor.bigfarm.transport;
using com.evvidor.geom;
using EcoFarm;
using flash.events;

namespace com.evvidor.bigfarm.field
{
	/// <summary>
	/// Tap on the field view: what was under the pointer and the cell it hit (either may be null).
	/// </summary>
	public class GameViewPortEvent : FEvent
	{
		public const string VIEWPORT_CLICK = "viewportClick";

		public GameFieldObject gameFieldObject;
		public BonusObject bonusObject;
		public VehicleSprite vehicleSprite;
		public Point3D cell;
		public flash.geom.Point point;

		public GameViewPortEvent(string type, GameFieldObject gameFieldObject = null, BonusObject bonusObject = null,
			VehicleSprite vehicleSprite = null, Point3D cell = null, flash.geom.Point point = null,
			bool bubbles = false, bool cancelable = false) : base(type, bubbles, cancelable)
		{
			this.gameFieldObject = gameFieldObject;
			this.bonusObject = bonusObject;
			this.vehicleSprite = vehicleSprite;
			this.cell = cell;
			this.point = point;
		}
	}
}
