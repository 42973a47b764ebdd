using com.evvidor.actions;
using EcoFarm.Billing;
using EcoFarm.Core;

namespace com.evvidor.bigfarm.actions
{
	/// <summary>
	/// The game is ready to credit purchases: the store delivers those left pending from before.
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
			finishAction();
		}
		#endregion
	}
}
