/*
 * Moves a vehicle between two road objects, first asking TransportManager for a path of up to 30
 * nodes. The base start runs only after onPathFound delivers a non-empty path; otherwise the
 * action finishes without moving.
 */
using com.evvidor.bigfarm.@field;
using flash.utils;

namespace com.evvidor.bigfarm.transport.actions
{
	public class ActionMoveVehicleAnimationTwoPoints : ActionMoveVehicleAnimation
	{
		private GameFieldObject _checkPointA;
		private GameFieldObject _checkPointB;
		private bool _fromFinish;

		public ActionMoveVehicleAnimationTwoPoints(VehicleVO vehicle, GameFieldObject startRoad, GameFieldObject finishRoad, bool fadeIn, bool fadeOut, double speed = 1f, bool fromFinish = false) :
			base(vehicle, null, fadeIn, fadeOut, speed)
		{
			_checkPointA = startRoad;
			_checkPointB = finishRoad;
			_fromFinish = fromFinish;
		}

		override public void onActionStart()
		{
			Logger.Instance.LogNotCompleteFunction();
			// The result arrives through onPathFound. Until then no path or node is set.
			TransportManager.instance.findPathByTwoRoads(_checkPointA, _checkPointB, onPathFound, 30, _fromFinish);
		}

		protected void onPathFound(UnityEngine.Vector<PathVO> path)
		{
			_path = path;
			if (_path == null || _path.length == 0)
			{
				// activeAction is set so onActionFinish finds a matching owner when no path
				// exists, unless another action already holds the vehicle.
				if (_vehicle.activeAction == null) _vehicle.activeAction = this;
				finishAction();
				return;
			}
			base.onActionStart();
		}
	}
}
