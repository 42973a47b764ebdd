using com.evvidor.actions;
using com.evvidor.bigfarm.field;
using EcoFarm.Game;

namespace com.evvidor.bigfarm
{
	/// <summary>
	/// Helps on a friend's building: takes its bonus (oil at a generator, experience at a production
	/// building, coins elsewhere) and marks the building as helped.
	/// </summary>
	public class ActionUseFriend : Action
	{
		private FriendFieldController _controller;
		private GameFieldObject _gameFieldObject;

		public ActionUseFriend(FriendFieldController controller, GameFieldObject gameFieldObject)
		{
			_controller = controller;
			_gameFieldObject = gameFieldObject;
		}

		public GameFieldObject gameFieldObject
		{
			get { return _gameFieldObject; }
		}

		#region Overrides
		override public void onActionStart()
		{
			string actionType;
			switch (_gameFieldObject.libraryItem.buildingData.buildingType)
			{
				case 4:
					actionType = "take_oil";
					break;
				case 3:
				case 10:
					actionType = "take_experience";
					break;
				default:
					actionType = "take_coins";
					break;
			}
			GameController.instance.onFriendFieldBuildingBonusCollect(_controller.player, _gameFieldObject, actionType, true);
			_gameFieldObject.buildingData.state = 1000;
			_gameFieldObject.buildingData.updateStateIcon();
			Facade.UserInterface.FriendHud.FriendActionsIconsPanel.hideLastAction();
			finishAction();
		}
		#endregion
	}
}
