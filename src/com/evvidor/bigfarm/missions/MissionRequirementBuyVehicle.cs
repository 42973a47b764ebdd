/*
 * A vehicle-purchase requirement whose help opens the shop window at its own id while on the home
 * farm, or shows the tutorial's return button while visiting a friend.
 */
namespace com.evvidor.bigfarm.missions
{
    public class MissionRequirementBuyVehicle : AbstractMissionRequirementForItem
    {
        public const string TYPE_BUY_VEHICLE_BY_ID = "buyVehicleById";

        public MissionRequirementBuyVehicle()
        {
        }

        #region SHOW HELP
        public override bool canShowHelp()
        {
            return true;
        }

        public override void showHelp()
        {
            // The shop can't be used while visiting a friend, so the player is pointed back home
            // first.
            if (!GameController.instance.isVisitingFriend())
            {
                com.evvidor.bigfarm.gui.BigFarmGUI.instance.openShopWindow(this.id, this, true);
            }
            else
            {
                TutorialManager.instance.showReturnFromFriendButton(this);
            }
        }
        #endregion
    }
}
