using com.evvidor.actions;

namespace com.evvidor.bigfarm.actions
{
	/// <summary>
	/// The bonus mission pays once the player has shared the status and has not been paid yet.
	/// </summary>
	public class ActionCheckForBonusMission : Action
	{
		public ActionCheckForBonusMission()
		{
		}

		#region Overrides
		override public void onActionStart()
		{
			var playerSelf = GameController.instance.playerSelf;
			if (playerSelf.statusIsSet && !playerSelf.bonusTaked)
			{
				GameController.instance.bonusMissionTakeBonus();
			}
			finishAction();
		}
		#endregion
	}
}
