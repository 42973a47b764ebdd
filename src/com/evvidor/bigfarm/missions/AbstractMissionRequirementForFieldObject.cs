using com.evvidor.bigfarm.field;
using com.evvidor.bigfarm.gui;

namespace com.evvidor.bigfarm.missions
{
	/// <summary>
	/// A requirement about objects on the field: the event's object matches by its library item,
	/// and help points the arrow at a matching object already on the field that can still do what is asked.
	/// </summary>
	public class AbstractMissionRequirementForFieldObject : AbstractMissionRequirementForItem
	{
		public bool addProgress(GameFieldObject gameFieldObject, int count = 1)
		{
			if (gameFieldObject == null || gameFieldObject.libraryItem == null)
			{
				return false;
			}
			return addProgress(gameFieldObject.libraryItem.id, count);
		}

		/// <summary>
		/// The first object on the player's field that matches and is a help target, or null.
		/// </summary>
		public GameFieldObject findObjectOnField()
		{
			foreach (GameFieldObject obj in GameController.instance.field.children.args)
			{
				if (obj != null && obj.libraryItem != null && isItemSuitable(obj.libraryItem.id) && isHelpTarget(obj))
				{
					return obj;
				}
			}
			return null;
		}

		/// <summary>
		/// Whether help may lead to this matching object: a requirement to finish buildings takes only one not yet finished.
		/// </summary>
		protected virtual bool isHelpTarget(GameFieldObject obj)
		{
			return true;
		}

		public override bool canShowHelp()
		{
			return true;
		}

		/// <summary>
		/// Points at a matching object on the field; with none there, opens the shop on the item.
		/// </summary>
		public override void showHelp()
		{
			if (GameController.instance.isVisitingFriend())
			{
				TutorialManager.instance.showReturnFromFriendButton(this);
				return;
			}
			GameFieldObject obj = findObjectOnField();
			if (obj != null)
			{
				BigFarmGUI.instance.showHelpArrowOnFieldObject(this, obj, mission.tutorial);
			}
			else if (id != null)
			{
				BigFarmGUI.instance.openShopWindow(id, this, true);
			}
		}
	}
}
