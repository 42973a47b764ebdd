/*
 * Runs the final launch steps: it refreshes NPC names, converts oil containers into larger ones
 * and finishes in the same call. On finish it updates audio, fills the loading bar and, once
 * OneSignal reports ids, sends the OneSignal user id to the game server as a tag.
 */
using com.evvidor.actions;
using com.evvidor.utils;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.library;
using com.evvidor.bigfarm.network;

namespace com.evvidor.bigfarm.actions
{
	public class ActionFinishLaunching : Action
	{
		public ActionFinishLaunching()
		{
		}
		
		override public void onActionStart()
		{
			// Refreshes names with the current texts, since the NPC was created before texts were
			// loaded.
			ActionInitializeVirtualPlayers.updateNPCNames();
			fuelDistribution();
			
			finishAction();
		}
		
		override public void onActionFinish()
		{
			EcoFarm.Game.Facade.AudioManager.UpdateAudioState();
			BigFarmSounds.instance.InitializeMusic();
			Debug.instance.writeLog("FinishLaunching OK");
			EcoFarm.Game.Facade.UserInterface.LoadingScreen.ProgressBar.goToPercent((100));

		    // The packet is sent from OneSignal's callback, so it may go out after this action has
		    // finished.
		    OneSignal.IdsAvailable((userId, pushToken) =>
		    {
		        sendOneSignalIDPacket(userId);
		    });
		}

        private void sendOneSignalIDPacket(string userId = "")
        {
            UnityEngine.Debug.Log("*********************************************************************************************************** sendInitPacket");
            // Stores the id under the tag onesignal_user_id; the server reply is ignored.
            BigFarmNetworkPacket packet = new BigFarmNetworkPacket(BigFarmNetworkPacket.METHOD_SET_TAG);
            packet.addField("tag", "onesignal_user_id");
            packet.addField("value", userId);
            BigFarmNetwork.instance.sendPacket(packet, onResponseOneSignalIDPacket);
            BigFarmNetwork.instance.setCustomDelay(5);
        }

        private void onResponseOneSignalIDPacket(BigFarmNetworkPacket packet, JSONObject response)
        {
        
        }

		override public void onActionKilled()
		{

		}
		
		private void fuelDistribution()
		{
			LibraryItem i1 = Library.instance.getItemById("item_oil_canister");
			LibraryItem i2 = Library.instance.getItemById("item_oil_barrel");
			LibraryItem i3 = Library.instance.getItemById("item_oil_barrels");
			
			// Order matters: each item's stock converts into the next one, and barrels converted
			// in the first step count in the second.
			UnityEngine.Vector<LibraryItem> itemsToOil = new UnityEngine.Vector<LibraryItem>(new LibraryItem[] { i1, i2, i3 });
			
			UnityEngine.Vector<PriceVO> slots;
			PriceVO prevOilSlot = null;
			PriceVO oilSlot = null;
			
			for (int i = 0; i < itemsToOil.length; i++)
			{
				if (itemsToOil.args[i].useData == null || itemsToOil.args[i].useData.slots == null)
				{
					Debug.instance.trackEvent("error", "fuel_distribution", "item_" + itemsToOil.args[i].id + "_has_wrong_usedata");
					// Missing use data ends the whole loop, so later conversions are skipped on
					// this launch.
					break;
				}
				slots = itemsToOil.args[i].useData.slots;
				for (int k = 0; k < slots.length; k++)
				{
					if (slots.args[k].item == "item_oil")
					{
						oilSlot = slots.args[k];
						break;
					}
				}
				// A pair converts only when both items have an item_oil slot; since prevOilSlot
				// takes the null, an item without one also blocks the following pair.
				if (oilSlot != null && prevOilSlot != null)
				{
					// Example: 9 canisters at 5 oil each give 45 oil, and at 20 per barrel that is
					// floor(45/20) = 2 barrels. Then 2 * 20 / 5 = 8 canisters are removed and 1
					// remains.
					uint quantity = (uint)GameController.instance.getResourceValue(itemsToOil.args[i - 1].id) * prevOilSlot.cnt;
					quantity = (uint)UnityEngine.Mathf.Floor(quantity / (float)oilSlot.cnt);
					if (quantity > 0)
					{
						GameController.instance.modifyResourceValue(itemsToOil.args[i - 1].id, -(int)(quantity * oilSlot.cnt / prevOilSlot.cnt));
						GameController.instance.modifyResourceValue(itemsToOil.args[i].id, (int)quantity);
					}
				}
				prevOilSlot = oilSlot;
				oilSlot = null;
			}
		}
	}
}
