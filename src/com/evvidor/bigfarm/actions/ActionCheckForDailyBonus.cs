using com.evvidor.actions;
using EcoFarm.Game;

namespace com.evvidor.bigfarm.actions
{
	/// <summary>
	/// Shows the daily bonus window while fewer bonuses were taken than days played; the day (1-based,
	/// as DailyBonusWindow.CurrentDay counts) is the row of the bonus table the next bonus comes from.
	/// </summary>
	public class ActionCheckForDailyBonus : Action
	{
		public ActionCheckForDailyBonus()
		{
		}

		#region Overrides
		override public void onActionStart()
		{
			var playerSelf = GameController.instance.playerSelf;
			int days = BigFarmGlobals.DAILY_BONUS_TABLE == null ? 0 : (int) BigFarmGlobals.DAILY_BONUS_TABLE.length;
			if (days > 0 && playerSelf.bonusTakedDaily < playerSelf.daysrunning)
			{
				Facade.UserInterface.ShowDailyBonusWindow(playerSelf.bonusTakedDaily % days + 1);
			}
			finishAction();
		}
		#endregion
	}
}
