/*
 * Finds a path between two road objects through TransportManager and exposes it through path for a
 * later action, such as ActionDepartureVehicleAnimation. It claims the vehicle's activeAction at
 * start and finishes as soon as a result arrives. A missing road or missing road data reports a
 * null path at once. Killing the action releases activeAction and its references.
 */
using com.evvidor.actions;
using com.evvidor.bigfarm.@field;
using UnityEngine;

namespace com.evvidor.bigfarm.transport.actions
{
	public class ActionVehiclePathfinding : Action
	{
		private VehicleVO _vehicle;
		private GameFieldObject _startRoad;
		private GameFieldObject _finishRoad;
		/// <summary>
		/// Maximum path length passed to TransportManager, 30 by default.
		/// </summary>
		private int _maxPathLength;
		private bool _fromFinish;
		
		private Vector<PathVO> _path;
		
		public ActionVehiclePathfinding(VehicleVO vehicle, GameFieldObject startRoad, GameFieldObject finishRoad, int maxPathLength = 30, bool fromFinish = false)
		{
			_vehicle = vehicle;
			_startRoad = startRoad;
			_finishRoad = finishRoad;
			_maxPathLength = maxPathLength;
			_fromFinish = fromFinish;
			_path = null;
		}
		
		override public void onActionStart()
		{
			_vehicle.activeAction = this;
			if(_startRoad == null || _finishRoad == null || _startRoad.roadData == null || _finishRoad.roadData == null)
			{
				OnPathFound(null);
			}
			else
			{
				TransportManager.instance.findPathByTwoRoads(_startRoad, _finishRoad, OnPathFound, _maxPathLength, _fromFinish);
			}
		}
		
		private void OnPathFound(Vector<PathVO> path)
		{
			_path = path;
			finishAction();
		}
		
		override public void onActionKilled()
		{
			_vehicle.activeAction = null;
			_vehicle = null;
			_startRoad = null;
			_finishRoad = null;
		}
		
		/// <summary>
		/// Null before a result arrives, and null when a road or its data was missing.
		/// </summary>
		public Vector<PathVO> path
		{
			get
			{
				return _path;
			}
		}
	}
}
