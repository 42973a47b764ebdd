/*
 * Opens one announcement window for each start-of-announcement message of each announced mission.
 * It then waits until the window manager reports that all windows are closed before finishing. If
 * no window is open after the loop, it finishes right away.
 */
using com.evvidor.actions;
using com.evvidor.bigfarm.missions;
using EcoFarm;
using EcoFarm.Core;
using UnityEngine;
using Game = EcoFarm.Game;

namespace com.evvidor.bigfarm.actions
{
	
	public class ActionShowAnnouncements : Action
	{
		public ActionShowAnnouncements()
		{
		}
		
		#region Overrides
		
		override public void onActionStart()
		{
            Debug.LogWarning("Announcements started");

            var arr = MissionManager.instance.missionsAnnounced.args;
            foreach (var mission in arr)
            {
                // A mission without AT_ANNOUNCEMENT_START messages gets an empty vector, so the
                // inner loop does nothing for it.
                var messages = !mission.messages.ContainsKey(Message.AT_ANNOUNCEMENT_START) ? new UnityEngine.Vector<Message>() : mission.messages[Message.AT_ANNOUNCEMENT_START] as UnityEngine.Vector<Message>;
                foreach (var message in messages.args)
                {
                    Game.Facade.UserInterface.ShowAnnouncementWindow(message.comix_url, message.message, mission.title);
                }
            }
            // This checks for any open window, not only those opened above.
            if (Singleton<WindowsManager>.Instance.IsAnyWindowOpened())
            {
                Game.Facade.WindowsManager.AllWindowsClosed += OnAllWindowsClosed;
            }
            else
            {
                finishAction();
            }
        }

        void OnAllWindowsClosed()
        {
            finishAction();
        }
		
		public override void onActionFinish() {
            Debug.LogWarning("Announcements finished");
			// Unsubscribing keeps the handler from firing on later window closings.
			Game.Facade.WindowsManager.AllWindowsClosed -= OnAllWindowsClosed;
        }
		#endregion
		
	}
}
