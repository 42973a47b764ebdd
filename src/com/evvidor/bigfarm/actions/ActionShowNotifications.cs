/*
 * Opens the notifications window when BigFarmGlobals.NOTIFICATIONS is non-null and non-empty, and
 * finishes immediately either way.
 */
using com.evvidor.actions;

namespace com.evvidor.bigfarm.actions
{
    public class ActionShowNotifications : Action
	{
		public ActionShowNotifications()
		{
		}
		#region Overrides
		
		override public void onActionStart()
		{
			if ((BigFarmGlobals.NOTIFICATIONS != null) && (BigFarmGlobals.NOTIFICATIONS.length > 0))
            {
				EcoFarm.Game.Facade.UserInterface.ShowNotificationsWindow();
            }
			
			finishAction();
		}
		#endregion
		
	}
}
