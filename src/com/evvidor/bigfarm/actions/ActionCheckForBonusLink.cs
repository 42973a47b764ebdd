using com.evvidor.actions;

namespace com.evvidor.bigfarm.actions
{
	/// <summary>
	/// Redeems the bonus link the player came with, once.
	/// </summary>
	public class ActionCheckForBonusLink : Action
	{
		public ActionCheckForBonusLink()
		{
		}

		#region Overrides
		override public void onActionStart()
		{
			var playerSelf = GameController.instance.playerSelf;
			if (playerSelf.bonusLink != null)
			{
				GameController.instance.onTakeBonusLink(playerSelf.bonusLink);
				playerSelf.bonusLink = null;
			}
			finishAction();
		}
		#endregion
	}
}
