using flash.geom;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.controller;
using com.evvidor.bigfarm.achievements;
using com.symedor.bigfarm.data;
using flash.display;
using com.evvidor.bigfarm.enums;
using com.evvidor.bigfarm.quests;
using com.symedor.bigfarm.enums;
using com.evvidor.bigfarm.@field;
using com.evvidor.xml;
using com.symedor.bigfarm.graphics;


namespace com.evvidor.bigfarm {
	/// <summary>
	/// Contract the game controller exposes to other game code; only the field-object hook is
	/// declared here.
	/// </summary>
	public interface IGameController {
		/// <summary>
		/// Called after a GameFieldObject has been added to the field.
		/// </summary>
		void onFieldObjectAdded(GameFieldObject gameFieldObject);
	}
}
