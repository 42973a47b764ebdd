/*
 * Lets MissionManager run its afterGameInitialized step, then finishes within the same call.
 */
using com.evvidor.actions;
using com.evvidor.bigfarm.gui;
using com.evvidor.bigfarm.missions;
using com.evvidor.utils;
using flash.display;



namespace com.evvidor.bigfarm.actions
{
	
	public class ActionStartNewMissions : Action
	{
		

		
		public ActionStartNewMissions()
		{
      }
		
		#region Overrides
        override public void onActionStart()
        {
            MissionManager.instance.afterGameInitialized();

			finishAction();
        }
		#endregion
		
	}
}
