/*
 * Debug actions: ending the session, deleting stored PlayerPrefs keys and saving right away so the
 * deletion persists, and a window open-and-close test spread over frames.
 */
using System.Collections;
using UnityEngine;

namespace EcoFarm {
	public class DebugActions : MonoBehaviour {

		public void KillSession() {
			main.ClosePoint();
		}
		
		public void ResetGDPR() {
			PlayerPrefs.DeleteKey("LicenceAgreementAccepted");
			PlayerPrefs.Save();
		}
		public void ResetMoveTutorial() {
			PlayerPrefs.DeleteKey("MoveTutorialShown");
			PlayerPrefs.Save();
		}

		public void ResetFreeOilState() {
			PlayerPrefs.DeleteKey("LastFreeOilWindowShown");
			PlayerPrefs.Save();
		}

		public void TestCloseAllWindows() { StartCoroutine(TestCloseAllWindowsImpl()); }

		IEnumerator TestCloseAllWindowsImpl() {
			Game.Facade.UserInterface.ShowInventoryWindow(null, null, null);
			// Each yield waits one frame, so closing and reopening happen on separate frames.
			yield return null;
			Game.Facade.WindowsManager.CloseAllWindows();
			yield return null;
			Game.Facade.UserInterface.ShowInventoryWindow(null, null, null);
		}

	}
}
