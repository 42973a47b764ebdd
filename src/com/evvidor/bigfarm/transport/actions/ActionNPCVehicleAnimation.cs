/*
 * Drives an NPC vehicle between two roads. For guests, it sets ARRIVING_TO_FARM or LEAVING_FARM
 * depending on whether the vehicle leaves the scene at the end. On finish, a leaving vehicle is
 * reported to TransportManager and its sprite is detached. Stopping short of the end cancels
 * instead of finishing.
 */
using com.evvidor.bigfarm.@field;

namespace com.evvidor.bigfarm.transport.actions
{
	public class ActionNPCVehicleAnimation : ActionMoveVehicleAnimationTwoPoints
	{
		private bool _removeVehicleFromScene;

		public ActionNPCVehicleAnimation(VehicleVO vehicle, GameFieldObject pathA, GameFieldObject pathB, bool fadeIn, bool fadeOut, bool removeFromScene = true) :
			base(vehicle, pathA, pathB, fadeIn, fadeOut)
		{
			_removeVehicleFromScene = removeFromScene;
		}

		override public void onActionStart()
		{
			if (_vehicle.guest)
			{
				if (_removeVehicleFromScene)
				{
					_vehicle.state = VehicleState.LEAVING_FARM;
				}
				else
				{
					_vehicle.state = VehicleState.ARRIVING_TO_FARM;
				}
			}
			
			base.onActionStart();
		}
		
		override public void onActionFinish()
		{
			// Runs before base.onActionFinish, while activeAction and the road nodes are still
			// set.
			if (_removeVehicleFromScene)
			{
				TransportManager.instance.onNPCVehicleReturned(_vehicle);
				if (_vehicle.vehicleSprite != null && _vehicle.vehicleSprite.parent != null)
				{
					_vehicle.vehicleSprite.parent.removeChild(_vehicle.vehicleSprite);
				}
			}

			base.onActionFinish();

			// protecting entrypoint road sprite from deleting
			if (_fadeIn && _currNode != null && _currNode.road != null)
			{
				_currNode.road.canNotDelete = true;
			}
		}
		
		override public void onActionCanceled()
		{
			// A guest canceled on its way in is turned around. Its state becomes LEAVING_FARM and
			// removal is forced, so finish hands it back to TransportManager.
			if (_vehicle.guest && _vehicle.state == VehicleState.ARRIVING_TO_FARM)
			{
				_vehicle.state = VehicleState.LEAVING_FARM;
			}
			_removeVehicleFromScene = true;
			onActionFinish();
		}

		override protected void TryToFinish()
		{
			if (_movingFinished && !_fadeStarted)
			{
				// Arrival finishes the action. An early stop on a refused road cancels it, which
				// also cancels an enclosing ActionGuestVehicleAnimation.
				if (_arrivedAtFinish)
				{
					finishAction();
				}
				else
				{
					cancelAction();
				}
			}
		}
	}
}
