using com.evvidor.actions;
using EcoFarm.Billing;
using EcoFarm.Core;

namespace com.evvidor.bigfarm.actions
{
	/// <summary>
	/// The game is ready to credit purchases: the store delivers those left pending from before, and
	/// each pending bonus of the loaded progress (purchases and gifts the server credited) gets its window.
	/// </summary>
	public class ActionCheckPendingPurchase : Action
	{
		public ActionCheckPendingPurchase()
		{
		}

		#region Overrides
		override public void onActionStart()
		{
			Singleton<BillingProxy>.Instance.ReadyToProcessPayments();
			foreach (var bonus in GameController.instance.playerSelf.pendingBonuses.args)
				EcoFarm.Game.Facade.UserInterface.ShowPendingBonusWindow(bonus);
			finishAction();
		}
		#endregion
	}
}
