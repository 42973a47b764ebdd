/*
 * Runs game startup as a queue of child actions, from config, assets and social login through the
 * server API, texts, library, missions and field setup, to the final launch. A shared text loader
 * starts on its own at once. When the API step finishes, the text, library and mission URLs are
 * added to that loader, which those three steps were given. A canceled child cancels the whole
 * startup, and the elapsed real time is logged on finish.
 */
using com.evvidor.actions;
using com.evvidor.utils;
using com.evvidor.bigfarm.field;
using flash.events;
using UnityEngine;

namespace com.evvidor.bigfarm.actions
{
	public class ActionInitializeGame : ComplexAction
	{
		private ActionLoadAnyTexts _actionLoadAnyTexts;
		private ActionInitializeBFApi _actionInitializeBFApi;
		private ActionLoadTexts _actionLoadTexts;
		private ActionLoadLibrary _actionLoadLibrary;
		private ActionLoadMissions _actionLoadMissions;

		private float _time;
		
		public ActionInitializeGame(BigFarm gameClient, GameController controller, GameField field)
		{
			_time = Time.realtimeSinceStartup;
			
			_actionLoadAnyTexts = new ActionLoadAnyTexts();
			// Started outside the queue, so it is not a child; onActionKilled finishes it
			// explicitly.
			ActionManager.instance.startAction(_actionLoadAnyTexts, "load_any_texts", false);
			
			addAction(new ActionReadConfig());
			addAction(new ActionLoadAssets(gameClient));
			addAction(new ActionInitializeVirtualPlayers());
			addAction(new ActionSocialInitialize());
			
			_actionInitializeBFApi = new ActionInitializeBFApi();
			// The handler gives the loaders' URLs to the shared loader once the API step is done.
			_actionInitializeBFApi.addEventListener(ActionEvent.ACTION_FINISHED, handlerBFApiInitialized);
			addAction(_actionInitializeBFApi);
			
			_actionLoadTexts = new ActionLoadTexts(_actionLoadAnyTexts);
			addAction(_actionLoadTexts);
			_actionLoadLibrary = new ActionLoadLibrary(_actionLoadAnyTexts);
			addAction(_actionLoadLibrary);
			_actionLoadMissions = new ActionLoadMissions(_actionLoadAnyTexts);
			addAction(_actionLoadMissions);
			
			addAction(new ActionPrepareField(field, controller));
			
			addAction(new ActionLoadProgress(field));

			addAction(new ActionFillDefaultField(controller, field));
			addAction(new ActionLoadNotifications());
			addAction(new ActionFinishLaunching());
		}
		
		override protected void onCurrentActionCanceled(com.evvidor.actions.Action currAction)
		{
			// Any canceled child cancels the whole startup.
			cancelAction();
		}
		
		override public void onActionFinish()
		{
			base.onActionFinish();
			_time = Time.realtimeSinceStartup - _time;
			UnityEngine.Debug.LogWarning("ActionInitializeGame: time " + _time);
		}
		
		override public void onActionKilled()
		{
			// The shared loader is not a queued child, so it is finished here by hand.
			_actionLoadAnyTexts.finishAction();
			_actionLoadAnyTexts = null;
			
			_actionInitializeBFApi.removeEventListener(ActionEvent.ACTION_FINISHED, handlerBFApiInitialized);
			_actionInitializeBFApi = null;
			_actionLoadTexts = null;
			_actionLoadLibrary = null;
			_actionLoadMissions = null;
		}
		
		private void handlerBFApiInitialized(FEvent fevent)
		{
			// Removed at once so the three URLs are added only once.
			_actionInitializeBFApi.removeEventListener(ActionEvent.ACTION_FINISHED, handlerBFApiInitialized);
			
			_actionLoadAnyTexts.AddUrl(_actionLoadTexts.url);
			_actionLoadAnyTexts.AddUrl(_actionLoadLibrary.url);
			_actionLoadAnyTexts.AddUrl(_actionLoadMissions.url);
		}
	}
}
