namespace com.evvidor.bigfarm.missions
{
	/// <summary>
	/// Follows the change of the item in the inventory while the mission runs: gains add, spends
	/// take back (never below zero). The "AndWithdraw" form takes the items away when the
	/// mission finishes, so it can finish only while the player still holds them.
	/// </summary>
	public class MissionRequirementCollectItems : AbstractMissionRequirementForItem
	{
		public const string TYPE_COLLECT_ITEMS_BY_ID = "collectItemsById";
		public const string TYPE_COLLECT_AND_WITHDRAW_ITEMS_BY_ID = "collectAndWithdrawItemsById";

		public bool withdraw
		{
			get { return reqType != null && reqType.Contains("Withdraw"); }
		}

		/// <summary>
		/// A loss of the item lowers the count of an open requirement.
		/// </summary>
		public virtual void onItemsChangedDelta(string itemId, int delta)
		{
			if (delta > 0)
			{
				addProgress(itemId, delta);
			}
			else if (delta < 0 && !isFulfilled() && isItemSuitable(itemId))
			{
				cnt = (uint)System.Math.Max(0L, (long)cnt + delta);
				MissionManager.instance.markMissionModified(mission);
			}
		}

		public override string itemForAsk
		{
			get { return id; }
		}

		public override bool checkCanFinish()
		{
			return !withdraw || skipped || GameController.instance.getResourceValue(id) >= cntNeeded;
		}

		public override void onMissionFinished()
		{
			if (withdraw && !skipped && !missionComplete)
			{
				GameController.instance.modifyResourceValue(id, -cntNeeded);
			}
			base.onMissionFinished();
		}

		public override bool canShowHelp()
		{
			return id != null;
		}

		public override void showHelp()
		{
			TutorialManager.instance.showHelpHowToGetItem(id, this);
		}
	}
}
