namespace com.evvidor.bigfarm.missions
{
	/// <summary>
	/// Like collecting items, but only gains count: spending the item takes nothing back.
	/// </summary>
	public class MissionRequirementCollectItemsOneSide : MissionRequirementCollectItems
	{
		public const string TYPE_COLLECT_ITEMS_ONE_SIDE_BY_ID = "collectItemsOneSideById";
		public const string TYPE_COLLECT_ONE_SIDE_AND_WITHDRAW_ITEMS_BY_ID = "collectOneSideAndWithdrawItemsById";

		public override void onItemsChangedDelta(string itemId, int delta)
		{
			addProgress(itemId, delta);
		}
	}
}
