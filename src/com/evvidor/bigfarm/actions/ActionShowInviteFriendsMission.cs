/*
 * Reads the current social network code and finishes in the same call that starts it.
 */
using com.evvidor.actions;
using com.evvidor.social;

namespace com.evvidor.bigfarm.actions
{
	
	public class ActionShowInviteFriendsMission : Action
	{
		public ActionShowInviteFriendsMission()
		{
		}
		
		#region Overrides
		
		override public void onActionStart()
		{
            string socialCode = SocialManager.instance.socialNetwork.code;
			finishAction();
		}
		#endregion
		
	}
}
