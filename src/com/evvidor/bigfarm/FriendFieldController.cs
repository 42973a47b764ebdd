/*
 * Runs a visit to another player's farm on its own GameField: the constructor attaches that field
 * to the viewport, registers transport and grow managers with the runtime and starts
 * ActionLoadFriendField. During loading, onFieldObjectAdded wires each object into roads, growth,
 * buildings and connections. When the load action finishes, input is re-enabled and buildings are
 * set to state 1001 or 1000 depending on whether any friend actions are allowed. Clicks start
 * ActionUseFriend on 1001 buildings until the allowance is used up. destroy unregisters the
 * managers and puts the main game field back on the viewport.
 */
using com.evvidor.actions;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.field;
using com.evvidor.bigfarm.gui;
using com.evvidor.bigfarm.transport;
using com.evvidor.runtime;
using flash.events;
using UnityEngine;

namespace com.evvidor.bigfarm
{
	using static EcoFarm.Game.Facade;
	public class FriendFieldController : IGameController
	{
		private GameField _field;
		private TransportManager _transportManager;
		private GrowManager _growManager;
		private ActionManager _actionManager;
		private GameController _gameController;
		private Runtime _runtime;
		private GameViewPort _viewPort;
		private Player _player;
		private bool _initialized;
		private bool _destroyed;
		
		/// <summary>
		/// Number of buildings that may be used here; it stays 0 until loading finishes, so earlier
		/// clicks start no action.
		/// </summary>
		private uint _numOfCanClickObjects;
		/// <summary>
		/// Buildings already clicked on this visit; handlerActionFinished removes an entry when it
		/// runs, which frees a slot.
		/// </summary>
		private Vector<GameFieldObject> _clickedFieldObjects;
		
		public FriendFieldController(Player player, GameViewPort viewPort, Runtime runtime)
		{
			_initialized = false;
			_destroyed = false;
			
			_player = player;
			_viewPort = viewPort;
			_runtime = runtime;
			
			_numOfCanClickObjects = 0u;
			_clickedFieldObjects = new Vector<GameFieldObject>(new GameFieldObject[0]);
			
			_gameController = GameController.instance;
			// Input stays off while the friend field loads; handlerFieldInitialized turns it back
			// on.
			_gameController.interactiveEnable(false);
			
			_field = new GameField();
			_viewPort.field = _field;
			
			_transportManager = new TransportManager();
			_transportManager.gameField = _field;
			_growManager = new GrowManager();
			_actionManager = ActionManager.instance;
			
			// Both managers tick through the runtime from now on, so destroy must unregister them.
			_runtime.registerRuntime(_transportManager, 100, 1);
			_runtime.registerRuntime(_growManager, 100, 1);
			
			ActionLoadFriendField loadAction = new ActionLoadFriendField(_player, this, _field);
			loadAction.addEventListener(ActionEvent.ACTION_FINISHED, new EventDispatcher.Listen(handlerFieldInitialized), false, 0, false);
			_actionManager.startAction(loadAction, "default", false);
		}
		
		private void handlerFieldInitialized(FEvent fevent)
		{
			(fevent.target as EventDispatcher).removeEventListener(ActionEvent.ACTION_FINISHED, new EventDispatcher.Listen(handlerFieldInitialized), false);
			
			// Guards against running the initialization twice if the load action reports finishing
			// more than once.
			if (_initialized)
			{
				Debug.LogError("Error FriendFieldController already initialized");
				return;
			}
			
			_initialized = true;
			
			_field.onGameInitialized();
			_growManager.onGameInitialized();
			_gameController.interactiveEnable(true);
		
			BigFarmGUI.instance.hideTransitionScreen();
				
			// For example, a value of 3 lets three buildings be used on this visit.
			_numOfCanClickObjects = _gameController.getNumOfActionsOnFriendField(_player);
			
			updateStateForAllFieldObjects(_clickedFieldObjects, true);

			EcoFarm.Game.Facade.UserInterface.TutorialArrow.UpdateSuspended();
		}
		
		private void updateStateForAllFieldObjects(Vector<GameFieldObject> clickedObjects, bool initialize = false)
		{
			// Once the clicked count reaches the allowance, every unclicked building gets state
			// 1000. Otherwise, on initialization, each building gets 1001. Without initialize,
			// nothing changes until the allowance is used up. With allowance 2 and two clicks, all
			// is true and canCollect is false, which gives 1000.
			bool all = clickedObjects.length >= _numOfCanClickObjects;
			if (initialize || all)
			{
				foreach (GameFieldObject fieldObject in _field.children.args)
				{
					if (clickedObjects == null || clickedObjects.indexOf(fieldObject, 0) == -1)
					{
						updateStateForFieldObject(fieldObject, !all);
					}
				}
			}
		}
		
		private void updateStateForFieldObject(GameFieldObject fieldObject, bool canCollect = false)
		{
			if (fieldObject.buildingData != null)
			{
				// handlerViewPortClick only acts on buildings in state 1001.
				fieldObject.buildingData.state = !canCollect ? 1000 : 1001;
				fieldObject.buildingData.updateStateIcon();
			}
		}
		
		public void onFieldObjectAdded(GameFieldObject gameFieldObject)
		{
			// Objects are only accepted while the field is loading. After initialization they are
			// rejected with an error.
			if (_initialized)
			{
				Debug.LogError("Error onFieldObjectAdded FriendFieldController already initialized");
				return;
			}
			
			if (gameFieldObject.isRoad)
			{
				_transportManager.addRoad(gameFieldObject, true);
				gameFieldObject.roadData.updateRoadsAround(true);
			}
				
			if (gameFieldObject.growData != null)
			{
				// A growing object in state 100 is moved to 101 and redrawn before the grow
				// manager takes it.
				if (gameFieldObject.growData.state == 100)
				{
					gameFieldObject.growData.state = 101;
					gameFieldObject.growData.updateVisualState(); 
				}
				
				_growManager.registerGrowingObject(gameFieldObject);
			}
			
			if (gameFieldObject.buildingData != null)
			{
				gameFieldObject.buildingData.updateStateIcon();
				
				_growManager.registerBuilding(gameFieldObject);
				_field.checkBuildingForRoads(gameFieldObject);
			}
			
			if (gameFieldObject.isConnectable)
			{
				GameFieldObjectConnectable.onObjectAdded(gameFieldObject, _field);
			}
			
			gameFieldObject.hideProgress = 0d; // For time equality with public items
		}
		
		public void handlerViewPortClick(GameViewPortEvent e)
		{
			if (e.gameFieldObject != null && e.gameFieldObject.buildingData != null && TargetChecker.Check(e.gameFieldObject))
			{
				// An action is started only while the allowance remains and the building is in
				// state 1001. The building is recorded as soon as its action is queued.
				if (_clickedFieldObjects.length < _numOfCanClickObjects && e.gameFieldObject.buildingData.state == 1001)
				{
					BigFarmSounds.instance.playClick();
					
					ActionUseFriend action = new ActionUseFriend(this, e.gameFieldObject);
					ActionManager.instance.startAction(action, BigFarmGlobals.USE_ACTION_QUEUE, false);
					_clickedFieldObjects.push(new GameFieldObject[] { e.gameFieldObject });
				}
				// Reaching the allowance locks the remaining buildings at once.
				if (_clickedFieldObjects.length == _numOfCanClickObjects)
				{
					updateStateForAllFieldObjects(_clickedFieldObjects);
				}
			}
		}
		
		private void handlerActionFinished(FEvent fevent)
		{
			ActionEvent ev = fevent as ActionEvent;
			
			ActionUseFriend action = ev.currentTarget as ActionUseFriend;
			action.removeEventListener(ActionEvent.ACTION_FINISHED, new EventDispatcher.Listen(handlerActionFinished), false);
			action.removeEventListener(ActionEvent.ACTION_CANCELED, new EventDispatcher.Listen(handlerActionFinished), false);
			
			int index = _clickedFieldObjects.indexOf(action.gameFieldObject, 0);
			if (index > -1)
			{
				_clickedFieldObjects.splice(index, 1u, new GameFieldObject[0]);
			}
		}
		
		public void handlerViewPortObjectUnderCursorChanged(GameViewPortEvent e)
		{
		}
		
		public void destroy()
		{
			// Bonuses are taken first, while _gameController is still set.
			_gameController.bonusManager.takeAllBonus();
			
			_destroyed = true;
			_initialized = false;
			
			_runtime.unregisterRuntime(_transportManager);
			_runtime.unregisterRuntime(_growManager);
			_runtime = null;
			
			_transportManager.destroy();
			_transportManager = null;
			_growManager = null;
			
			// The viewport is switched back to the main field before the friend field is
			// destroyed.
			_viewPort.field = _gameController.field;
			
			_field.destroy();
			_field = null;
			_player = null;
			_gameController = null;
		}
		
		public GameField field
		{
			get { return _field; }
		}
		
		public Player player
		{
			get { return _player; }
		}
		
		public bool destroyed
		{
			get { return _destroyed; }
		}

		public void onBuildingBonusCollect(GameFieldObject gameFieldObject)
		{
			updateStateForFieldObject(gameFieldObject, false);

			// Below 5 friend actions today, states are recomputed. Without initialize, they only
			// change if the clicked count has reached the allowance.
			if (_player.numOfFriendActionsToday < 5u)
			{
				updateStateForAllFieldObjects(_clickedFieldObjects, false);
			}

			EcoFarm.Game.Facade.UserInterface.FriendHud.FriendActionsIconsPanel.hideLastAction();
		}
	}
}
