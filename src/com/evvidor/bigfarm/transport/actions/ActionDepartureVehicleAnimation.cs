/*
 * Sends a loaded vehicle out of its garage along a path found by an earlier
 * ActionVehiclePathfinding, with fade-out turned on in the base mover. Start requires the LOADING
 * state, then switches to MOVING, stamps the send time, notifies the game controller and marks the
 * vehicle as near the garage. Updates clear that mark once the first node is left, and they force
 * a speedup late in the trip. Finishing detaches the sprite.
 */
using com.evvidor.actions;
using com.evvidor.bigfarm.@field;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.gui;
using com.evvidor.utils;
using flash.utils;
using EcoFarm.Core;

namespace com.evvidor.bigfarm.transport.actions
{
	public class ActionDepartureVehicleAnimation : ActionMoveVehicleAnimation
	{
		protected bool _nearGarage;
		private ActionVehiclePathfinding _pathfinding;

		public ActionDepartureVehicleAnimation(VehicleVO vehicle, ActionVehiclePathfinding pathfinding) :
			base(vehicle, null, false, true)
		{
			_pathfinding = pathfinding;
		}

		override public void onActionStart()
		{
			// The path is read at start, so the pathfinding action must already have finished; its
			// reference is then dropped.
			_path = _pathfinding.path;
			_pathfinding = null;
			
			// The base start claims activeAction and places the sprite on the first node, which
			// happens before the state checks below.
			base.onActionStart();

			if (_path != null && _path.length > 0)
			{
				if (_vehicle.state != VehicleState.LOADING)
				{
					Debug.instance.trackEvent("catch", "Incorrect state on sending vehicle", _vehicle.state.ToString());
					finishAction();
					return;
				}

				_vehicle.state = VehicleState.MOVING;
				_vehicle.sendTime = TimeManager.Instance.UnixTime;

				GameController.instance.onVehicleSend(_vehicle);

				// onVehicleSend may change the state. If the state is no longer MOVING, the trip
				// is abandoned.
				if (_vehicle.state != VehicleState.MOVING)
				{
					Debug.instance.trackEvent("catch", "Incorrect state on animating out", _vehicle.state.ToString());
					finishAction();
					return;
				}

				_vehicle.isWaitingForPath = false;
				_vehicle.state = VehicleState.MOVING_NEAR_GARAGE;
				_nearGarage = true;

				switch (_vehicle.libraryItem.carData.engine)
				{
					case CarEngine.PETROL: BigFarmSounds.instance.playEngineStartPetrol(); break;
					case CarEngine.DIESEL: BigFarmSounds.instance.playEngineStartDiesel(); break;
					case CarEngine.BOAT: BigFarmSounds.instance.playEngineFishboat(); break;
					case CarEngine.CRUISELINER: BigFarmSounds.instance.playEngineCruiseliner(); break;
					case CarEngine.SCIENCEBOAT: BigFarmSounds.instance.playEngineScienceboat(); break;
					case CarEngine.YACHT: BigFarmSounds.instance.playEngineYacht(); break;

				}

				Logger.Instance.LogNotCompleteFunction();
			}
			else
			{
				// Virtual hook, so subclasses can react differently to a missing or empty path.
				OnPathNotFound();
				finishAction();
			}
		}

		protected virtual void OnPathNotFound()
		{
			BigFarmSounds.instance.playFaFa();
			BigFarmGUI.instance.openMessageWindow(string.Empty, BigFarmTexts.TXT_PATH_NOT_FOUND, NPC.TRUCKER, true, null, true);
			Debug.instance.writeLog("Path not found. Vehicle waiting add new road");
		}

		override public void onActionUpdate()
		{
			base.onActionUpdate();
			if (_vehicle != null && _currNode != null)
			{
				// Once the current node has a predecessor, the vehicle has left the garage road.
				// It goes back to plain MOVING and is removed from that road's vehicle list.
				if (_nearGarage && _currNode.prev != null)
				{
					_nearGarage = false;
					_vehicle.state = VehicleState.MOVING;
					_currNode.prev.road.removeVehicleFromRoad(_vehicle);
				}
				// Speeds up once less than half the trip, scaled by the boost multiplier, remains.
				// For example, Duration 60 with multiplier 1 triggers below 30.
				if (!_nearGarage && _vehicle.timeLeft < (_vehicle.Duration / 2f) * (float)BigFarmGlobals.BOOST_MULTIPLIER_VEHICLES_TIME_LEFT)
				{
					speedup();
				}
			}
		}
		
		override public void onActionFinish()
		{
			base.onActionFinish();
			_vehicle.state = VehicleState.MOVING;

			if ((_vehicle.vehicleSprite != null) && (_vehicle.vehicleSprite.parent != null))
			{
				_vehicle.vehicleSprite.parent.removeChild(_vehicle.vehicleSprite);
			}
		}
	}
}
