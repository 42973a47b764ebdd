/*
 * Opens the fortune wheel window when the feature flag is on and the player is level 5 or higher,
 * then finishes without waiting for the window.
 */
using com.evvidor.actions;

namespace com.evvidor.bigfarm.actions
{
	public class ActionShowFortuneWheelWindow : Action
	{
		public ActionShowFortuneWheelWindow()
		{
		}
		#region Overrides
		override public void onActionStart()
		{
			if ((BigFarmGlobals.FORTUNE_WHEEL_ENABLED == true) && (GameController.instance.playerSelf.level >= 5))
				gui.BigFarmGUI.instance.openFortuneWheelWindow();
			finishAction();
		}
		#endregion
	}
}
