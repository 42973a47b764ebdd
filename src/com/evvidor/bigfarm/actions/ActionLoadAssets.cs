/*
 * Polls each update until AssetsManagerNew reports its bundles loaded, then finishes, reporting 10
 * of 100 progress to the game client and moving the loading bar to 10 percent.
 */
using com.evvidor.actions;
using EcoFarm;
using EcoFarm.Core;
using Game = EcoFarm.Game;

namespace com.evvidor.bigfarm.actions
{
	/// <summary>
	/// Waits until the game's art is ready (AssetsManagerNew), then reports the step to the game.
	/// </summary>
	public class ActionLoadAssets : Action
	{
		private BigFarm _gameClient;

		public ActionLoadAssets(BigFarm gameClient)
		{
			_gameClient = gameClient;
		}

		#region Overrides
		override public void onActionStart()
		{
			// Checks right away, so bundles that are already loaded need not wait for the next
			// update; isStarted still gates the finish.
			onActionUpdate();
		}

		override public void onActionUpdate()
		{
			if (isStarted && Singleton<AssetsManagerNew>.Instance.BundlesLoaded)
			{
				finishAction();
			}
		}

		override public void onActionFinish()
		{
			_gameClient.dispatchEvent(new flash.events.ProgressEvent(flash.events.ProgressEvent.PROGRESS, false, false, 10, 100));
			UnityEngine.Debug.Log("LoadAssets OK");
			Game.Facade.UserInterface.LoadingScreen.ProgressBar.goToPercent(10);
		}
		#endregion
	}
}
