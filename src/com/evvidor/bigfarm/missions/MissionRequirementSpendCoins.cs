/*
 * Only coin losses count; each one adds its size to cnt and is reported to the MissionManager
 * until the requirement is fulfilled.
 */
namespace com.evvidor.bigfarm.missions
{
	/// <summary>
	/// Counts the coins spent while the mission runs.
	/// </summary>
	public class MissionRequirementSpendCoins : MissionRequirement
	{
		public const string TYPE_SPEND_COINS = "spendCoins";

		public override string getItemForIcon()
		{
			return "item_coin";
		}

		public void onItemsChangedDelta(string itemId, int delta)
		{
			if (itemId != "item_coin" || delta >= 0 || isFulfilled())
			{
				return;
			}
			// For a delta of -30, cnt grows by 30 and progress 30 is reported.
			cnt += (uint)(-delta);
			MissionManager.instance.onRequirementProgress(this, -delta);
		}
	}
}
