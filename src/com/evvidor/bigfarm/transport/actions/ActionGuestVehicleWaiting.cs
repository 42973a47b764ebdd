/*
 * Keeps a guest vehicle parked at the farm. At start it takes the vehicle's activeAction, shows a
 * status popup, sets ARRIVED_TO_FARM and plays a horn or boat engine sound. Each update counts
 * down a delay; when it runs out, the guest either collects automatically (if the boost allows it)
 * or drives off by finishing. Finishing clears the popup and releases activeAction, and cancelling
 * goes the same way.
 */
using com.evvidor.actions;

namespace com.evvidor.bigfarm.transport.actions
{
	public class ActionGuestVehicleWaiting : Action
	{
		private VehicleVO _vehicle;
		private bool _autoCollected;
		/// <summary>
		/// Counted down once per update, not by elapsed time.
		/// </summary>
		private int _delay = 600; // after 10 secs in standby on the field, guest vehicles automatically and therefore irrevocably collect money

		public ActionGuestVehicleWaiting(VehicleVO vehicle)
		{
			_vehicle = vehicle;
		}

		override public void onActionStart()
		{
			if (_vehicle.activeAction != null)
			{
				UnityEngine.Debug.Log("Incorrect vehicle activeAction onStart ");
			}
			_vehicle.activeAction = this;

			_vehicle.vehicleSprite.setStatePopUp(1, 1, 3);
			
			_vehicle.state = VehicleState.ARRIVED_TO_FARM;

			if (_vehicle.libraryItem.garageType != GarageType.BOAT_INDEX)
			{
				BigFarmSounds.instance.playFaFa();
			}
			else
			{
				switch (_vehicle.libraryItem.carData.engine)
				{
					case CarEngine.BOAT:        BigFarmSounds.instance.playEngineFishboat(); break;
					case CarEngine.CRUISELINER: BigFarmSounds.instance.playEngineCruiseliner(); break;
					case CarEngine.SCIENCEBOAT: BigFarmSounds.instance.playEngineScienceboat(); break;
					case CarEngine.YACHT:       BigFarmSounds.instance.playEngineYacht(); break;
				}
			}
		}

		override public void onActionPause()
		{
			// this action can't be paused, because guest will just forget to do anything.
		}

		override public void onActionUpdate()
		{
			if (_delay <= 0)
			{
				if (BigFarmGlobals.BOOST_GUESTS_AUTOMATIC_ENABLED)
				{
					// With auto-collect on, the action does not finish itself, so this flag stops
					// later updates from collecting again.
					if (!_autoCollected)
					{
						_autoCollected = true;
						GameController.instance.collectGuestVehicle(_vehicle);
					}
				}
				else
				{
					finishAction(); // guest will just go away.
				}
				return;
			}
			--_delay;
		}

		override public void onActionFinish()
		{
			if (_vehicle.activeAction != this)
			{
				UnityEngine.Debug.Log("Incorrect vehicle activeAction onFinish ");
			}
			_vehicle.vehicleSprite.setStatePopUp(IcoType.EMPTY, 0, 0);
			_vehicle.activeAction = null;
		}

		override public void onActionKilled()
		{
			_vehicle = null;
		}

		override public void onActionCanceled()
		{
			// Routes through finish so that the popup and activeAction are cleared on cancel too.
			onActionFinish();
		}
	}
}
