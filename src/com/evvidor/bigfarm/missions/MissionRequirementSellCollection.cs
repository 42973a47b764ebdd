using com.evvidor.bigfarm.gui;

namespace com.evvidor.bigfarm.missions
{
	/// <summary>
	/// Counts sales of the collection. Help opens the inventory on itemId, which the briefing
	/// sets from the requirement's icon item before asking for help.
	/// </summary>
	public class MissionRequirementSellCollection : AbstractMissionRequirementForItem
	{
		public const string TYPE_SELL_COLLECTION_BY_ID = "sellCollectionById";

		public string itemId;

		public override bool canShowHelp()
		{
			return true;
		}

		public override void showHelp()
		{
			BigFarmGUI.instance.openInventoryWindow(itemId != null ? itemId : id, this, null);
		}
	}
}
