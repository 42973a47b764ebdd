/*
 * Uses the player's coin count as requirement progress, reading the visual coin value rather than
 * the stored one. cnt is set from the inventory when a mission starts or continues. After that, an
 * inventory listener added in onRegister and removed in onUnregister keeps it current. Each update
 * marks the mission as modified, so MissionManager picks up the change.
 */
namespace com.evvidor.bigfarm.missions
{
    public class MissionRequirementCoins : MissionRequirement
    {
        public const string TYPE_COINS = "coins";

        public MissionRequirementCoins() { }

        #region has icon
        public override string getItemForIcon()
        {
            return "item_coin";
        }
        #endregion

        #region NOTIFICATION
        public override void onMissionStarted()
        {
            // The listener reports only later changes, so the current value is read here when the
            // mission starts.
            cnt = (uint)GameController.instance.getResourceValueVisual("item_coin");
            MissionManager.instance.markMissionModified(mission);
        }

        public override void onMissionContinue()
        {
            cnt = (uint)GameController.instance.getResourceValueVisual("item_coin");
            MissionManager.instance.markMissionModified(mission);
        }

        private void handlerVisualValueChanged(flash.events.FEvent someEvent)
        {
            data.InventoryEvent event2 = (data.InventoryEvent)someEvent;
            // The event's new coin value replaces cnt outright, so a drop in coins also lowers
            // progress.
            cnt = (uint)event2.newValue;
            MissionManager.instance.markMissionModified(mission);
        }

        public override void onRegister()
        {
            base.onRegister();

            GameController.instance.playerSelf.inventory.addItemEventListener("item_coin", data.InventoryEvent.VISUAL_VALUE_CHANGED, new flash.events.EventDispatcher.Listen(handlerVisualValueChanged));
        }

        public override void onUnregister()
        {
            base.onUnregister();

            // The base call runs first, so a second unregister still logs before the listener is
            // removed.
            GameController.instance.playerSelf.inventory.removeItemEventListener("item_coin", data.InventoryEvent.VISUAL_VALUE_CHANGED, new flash.events.EventDispatcher.Listen(handlerVisualValueChanged));
        }
        #endregion
    }
}
