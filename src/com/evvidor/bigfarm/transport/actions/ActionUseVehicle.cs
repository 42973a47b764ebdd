/*
 * Runs a player's use of a vehicle, picked by its state. Start checks fuel or cargo against stock
 * and reserves it, or begins collecting revenue or guest money; any other state ends at once, and
 * a shortage shows warnings and cancels. Updates wait until the status popup's progress reaches 1,
 * then move the vehicle on: fueled vehicles wait for load, loaded ones depart, money is collected,
 * and fading sprites are removed. Cancelling after updates have begun rolls the state back to its
 * waiting form.
 */
using com.evvidor.actions;
using com.evvidor.bigfarm.@field;
using com.evvidor.bigfarm.actions;
using com.evvidor.bigfarm.data;
using EcoFarm;

namespace com.evvidor.bigfarm.transport.actions
{
	public class ActionUseVehicle : Action
	{
		private VehicleVO _vehicle;
		private int _progress;
		private bool _autoClick;
		/// <summary>
		/// Set on the first update. Cancel rolls states back only when this is set, because a
		/// cancel from onActionStart comes before any state change.
		/// </summary>
		private bool _updating;	// flag to safely cancel when objects are not available
		
		public static int FUELING_TIME = 60;
		public static int LOADING_TIME = 60;
		public static int COLLECTING_TIME = 60;
		/// <summary>
		/// In FADING, alpha drops by 1/30 per update, so a full fade takes 30 updates.
		/// </summary>
		private static int FADE_FRAMES = 30;
		private int _collectingTime;
		
		public ActionUseVehicle(VehicleVO vehicle, bool autoClick = false)
		{
			_vehicle = vehicle;
			_vehicle.initializeSprite();
			_autoClick = autoClick;
			_updating = false;
		}
		
		override public void onActionInit()
		{
			// A vehicle waiting for input flips its status popup. One already FUELING gets
			// _autoClick, so onActionStart flips it instead.
			if (_vehicle.state == VehicleState.READY_FOR_COLLECTING_REVENUE
				|| _vehicle.state == VehicleState.WAITING_FOR_FUEL
				|| _vehicle.state == VehicleState.WAITING_FOR_LOAD
				|| (_vehicle.guest && _vehicle.activeAction is ActionGuestVehicleWaiting))
			{
				_vehicle.vehicleSprite.flipStatePopUp();
			}
			else if (_vehicle.state == VehicleState.FUELING)
			{
				_autoClick = true;
			}
		}
		
		override public void onActionStart()
		{
			_collectingTime = (int)((float)COLLECTING_TIME * (float)BigFarmGlobals.BOOST_MULTIPLIER_COLLECTING_TIME);
			
			if (_vehicle != null)
			{
				if (_vehicle.state == VehicleState.WAITING_FOR_FUEL)
				{
					// Fueling needs the vehicle's whole Oil amount in stock. The oil is reserved
					// only while free oil is off, and IsOilReserved records whether it was.
					int oil = _vehicle.Oil;
					if (GameController.instance.getResourceValue("item_oil") >= oil)
					{
						BigFarmSounds.instance.playCarFueling();
						_vehicle.state = VehicleState.FUELING;
						if (!GameController.instance.FreeOilManager.IsActive)
						{
							GameController.instance.reserveValue("item_oil", oil);
							BonusManager.Instance.addFlyingValueTextFromSprite("item_oil", -oil, _vehicle.vehicleSprite);
							_vehicle.IsOilReserved = true;
						}
						_progress = 0;
					}
					else
					{
						startActionUseWarning();
						cancelAction();
					}
				}
				else if (_vehicle.state == VehicleState.WAITING_FOR_LOAD)
				{
					PriceVO cargo = _vehicle.MainCargo;
					// Loading needs the whole main cargo count in stock. It is reserved and shown
					// as a negative flying value.
					if (GameController.instance.getResourceValue(cargo.item) >= cargo.cnt)
					{
						BigFarmSounds.instance.playCarLoading();
						_vehicle.state = VehicleState.LOADING;
						GameController.instance.reserveValue(cargo.item, (int)cargo.cnt);

						BonusManager.Instance.addFlyingValueTextFromSprite(cargo.item,-(int)cargo.cnt,_vehicle.vehicleSprite);
						_progress = 0;
					}
					else
					{
						startActionUseWarning();
						cancelAction();
					}
				}
				else if (_vehicle.state == VehicleState.READY_FOR_COLLECTING_REVENUE)
				{
					BigFarmSounds.instance.playCarCollectReward();
					_vehicle.state = VehicleState.COLLECTING_REVENUE;
					_progress = 0;
				}
				else if (_vehicle.guest)
				{
					BigFarmSounds.instance.playCarCollectReward();
					_progress = 0;
				}
				else
				{
					// Any other state has nothing to do.
					finishAction();
				}
			
				if (_autoClick)
				{
					_vehicle.vehicleSprite.flipStatePopUp();
				}
			}
			else
			{
				UnityEngine.Debug.Log("vehicle cannot be null");
			}
		}
		
		override public void onActionUpdate()
		{
			if (!_updating)
			{
				_updating = true;
			}
			// Each timed branch ends when the popup progress reaches 1; _progress only counts
			// updates.
			if (_vehicle.state == VehicleState.FUELING)
			{
				_progress++;
				if (_vehicle.getStatePopUpProgress() >= 1)
				{
					_vehicle.state = VehicleState.WAITING_FOR_LOAD;
					GameController.instance.onVehicleReadyForLoading(_vehicle);
					finishAction();
				}
			}
			else if (_vehicle.state == VehicleState.LOADING)
			{
				_progress++;
				if (_vehicle.getStatePopUpProgress() >= 1)
				{
					// Departure is handed to TransportManager before this action finishes.
					TransportManager.instance.startDepartureActionForVehicle(_vehicle);
					finishAction();
				}	
			}
			else if (_vehicle.state == VehicleState.COLLECTING_REVENUE)
			{
				_progress++;
				if (_vehicle.getStatePopUpProgress() >= 1)
				{
					GameController.instance.collectRevenueFromVehicle(_vehicle);
					if (_vehicle.vehicleSprite != null)
					{
						_vehicle.vehicleSprite.setStatePopUp(IcoType.EMPTY, 0, 0);
					}
				}	
			}
			else if (_vehicle.guest)
			{
				_progress++;
				if (_vehicle.getStatePopUpProgress() >= 1)
				{
					// activeAction is used for both calls before the waiting action's finish
					// clears it; guest revenue is collected after that.
					_vehicle.activeAction.resumeAction();
					_vehicle.activeAction.finishAction();
					GameController.instance.collectRevenueFromGuestVehicle(_vehicle);
					finishAction();
				}
			}
			else if (_vehicle.state == VehicleState.FADING)
			{
				_vehicle.vehicleSprite.alpha -= 1.0/FADE_FRAMES;
				if (_vehicle.vehicleSprite.alpha <= 0)
				{
					_vehicle.vehicleSprite.parent.removeChild(_vehicle.vehicleSprite);
					finishAction();
				}
			}
		}
		
		override public void onActionFinish()
		{
			EcoFarm.Game.Facade.UserInterface.TutorialArrow.UpdateSuspended();
		}
		
		override public void onActionKilled()
		{
			_vehicle = null;
		}

		override public void onActionCanceled()
		{
			BigFarmSounds.instance.playWrongAction();
			if (_vehicle.vehicleSprite != null)
			{
				_vehicle.vehicleSprite.statePopUpRestore ();
			}
			if (_updating)
			{
				// Each in-progress state goes back to its waiting state, so the vehicle can be
				// used again.
				_progress = 1;
				if (_vehicle.state == VehicleState.LOADING)
				{
					_vehicle.state = VehicleState.WAITING_FOR_LOAD;
				}
				else if (_vehicle.state == VehicleState.FUELING)
				{
					_vehicle.state = VehicleState.WAITING_FOR_FUEL;
				}
				else if (_vehicle.state == VehicleState.COLLECTING_REVENUE)
				{
					_vehicle.state = VehicleState.READY_FOR_COLLECTING_REVENUE;
				}
				else if (_vehicle.guest)
				{
					// Cancels the guest's waiting action. Inside ActionGuestVehicleAnimation, that
					// cancels the whole visit.
					_vehicle.activeAction.cancelAction();
				}
				else if (_vehicle.state == VehicleState.FADING && _vehicle.vehicleSprite != null)
				{
					// A fading sprite is detached and made fully opaque again.
					_vehicle.vehicleSprite.parent.removeChild(_vehicle.vehicleSprite);
					_vehicle.vehicleSprite.alpha = 1;
				}
			}
			else if (_vehicle.guest && _vehicle.activeAction != null && _vehicle.activeAction is ActionGuestVehicleWaiting && _vehicle.activeAction.isPaused)
			{
				// A cancel before any update resumes a paused guest waiting action.
				_vehicle.activeAction.resumeAction();
			}				
		}
		
		/// <summary>
		/// Queues a warning action for this vehicle on the use queue.
		/// </summary>
		private void startActionUseWarning()
		{
			var actionUseWarning = new ActionUseWarnings();
			actionUseWarning.gameController = GameController.instance;
			actionUseWarning.vehicle = _vehicle;
			ActionManager.instance.startAction(actionUseWarning, BigFarmGlobals.USE_ACTION_QUEUE, true);
		}
	}
}
