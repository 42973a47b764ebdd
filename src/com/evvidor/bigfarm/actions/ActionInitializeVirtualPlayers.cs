/*
 * Adds the neighbor NPC to the player list when neighbors are enabled, and keeps it in a static
 * field so its name can be refreshed later.
 */
using com.evvidor.actions;
using com.evvidor.utils;
using com.evvidor.bigfarm.data;

namespace com.evvidor.bigfarm.actions
{
	public class ActionInitializeVirtualPlayers : Action
	{
		public static PlayerVirtual NPC001;
		
		public ActionInitializeVirtualPlayers()
		{

		}
		
		override public void onActionStart()
		{
			if (BigFarmGlobals.NEIGHBOR_ENABLED)
			{
				NPC001 = new PlayerVirtual("npc001", BigFarmTexts.TXT_NPC001_FIRST_NAME, BigFarmTexts.TXT_NPC001_LAST_NAME, "content/npc/banner_128x128/neighbor.jpg");
				PlayerList.getInstance().addPlayer(NPC001);
			}
			
			finishAction();
		}
		
		override public void onActionFinish()
		{
			Debug.instance.writeLog("InitializeVirtualPlayers OK");
			EcoFarm.Game.Facade.UserInterface.LoadingScreen.ProgressBar.goToPercent((20));
		}
		
		
		public static void updateNPCNames()
		{
			if (NPC001 != null)
			{
				// Called from ActionFinishLaunching once texts are loaded; nothing happens when
				// the NPC was not created.
				NPC001.updateName(BigFarmTexts.TXT_NPC001_FIRST_NAME, BigFarmTexts.TXT_NPC001_LAST_NAME);
			}
		}
	}
}
