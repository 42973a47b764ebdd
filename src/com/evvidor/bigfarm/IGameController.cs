/*
 * Declares a single game controller callback that receives an added game field object.
 */
using flash.geom;
using com.evvidor.bigfarm;
using flash.display;
using com.evvidor.bigfarm.@field;


namespace com.evvidor.bigfarm {
	public interface IGameController {
		void onFieldObjectAdded(GameFieldObject gameFieldObject);
	}
}
