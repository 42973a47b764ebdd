using com.evvidor.bigfarm.gui;

namespace com.evvidor.bigfarm.missions
{
	/// <summary>
	/// Counts matching objects placed on the field while the mission runs.
	/// </summary>
	public class MissionRequirementPlaceObject : AbstractMissionRequirementForFieldObject
	{
		public const string TYPE_PLACE_OBJECT_BY_ID = "placeObjectById";
		public const string TYPE_PLACE_OBJECT_BY_SG = "placeObjectBySG";

		public override bool canShowHelp()
		{
			return id != null;
		}

		/// <summary>
		/// An owned item is shown in the inventory, otherwise the shop opens on it.
		/// </summary>
		public override void showHelp()
		{
			if (GameController.instance.isVisitingFriend())
			{
				TutorialManager.instance.showReturnFromFriendButton(this);
			}
			else if (GameController.instance.getResourceValue(id) > 0)
			{
				BigFarmGUI.instance.openInventoryWindow(id, this, null);
			}
			else
			{
				BigFarmGUI.instance.openShopWindow(id, this, true);
			}
		}
	}
}
