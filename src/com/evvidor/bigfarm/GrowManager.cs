using System.Collections.Generic;
using com.evvidor.bigfarm.field;
using com.evvidor.bigfarm.missions;
using com.evvidor.runtime;
using EcoFarm.Core;
using flash.events;

namespace com.evvidor.bigfarm
{
	/// <summary>
	/// Times crops and buildings: once per second of game time it moves each registered object's
	/// state on by the clock (the extensions' updateVisualState), which reports a ripe crop and a
	/// finished building to the game controller; a crop of the player's own that withers is reported
	/// to the missions. A crop stays registered while it lives; a building leaves when it reaches a
	/// state that waits for the player, and is registered again when the player starts its next
	/// phase.
	/// </summary>
	public class GrowManager : IRuntime
	{
		private static GrowManager _instance;

		private List<GameFieldObject> _growingObjects;
		private List<GameFieldObject> _buildings;
		private uint _lastUpdateTime;

		public static GrowManager instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new GrowManager();
				}
				return _instance;
			}
			set
			{
				_instance = value;
			}
		}

		public GrowManager()
		{
			_growingObjects = new List<GameFieldObject>();
			_buildings = new List<GameFieldObject>();
		}

		public void registerGrowingObject(GameFieldObject gameFieldObject)
		{
			if (!_growingObjects.Contains(gameFieldObject))
			{
				_growingObjects.Add(gameFieldObject);
			}
		}

		public void registerBuilding(GameFieldObject gameFieldObject)
		{
			if (!_buildings.Contains(gameFieldObject))
			{
				_buildings.Add(gameFieldObject);
			}
		}

		/// <summary>
		/// Brings every registered object up to the current time at once.
		/// </summary>
		public void onGameInitialized()
		{
			updateObjects();
		}

		private void updateObjects()
		{
			foreach (var gameFieldObject in _growingObjects.ToArray())
			{
				if (gameFieldObject.growData == null)
				{
					_growingObjects.Remove(gameFieldObject);
					continue;
				}
				bool withered = gameFieldObject.growData.isWithered();
				gameFieldObject.growData.updateVisualState();
				if (!withered && !gameFieldObject.isFriendOwner && gameFieldObject.growData != null && gameFieldObject.growData.isWithered())
				{
					MissionManager.instance.onWithered(gameFieldObject);
				}
			}

			foreach (var gameFieldObject in _buildings.ToArray())
			{
				if (gameFieldObject.buildingData == null || !gameFieldObject.buildingData.updateVisualState())
				{
					_buildings.Remove(gameFieldObject);
				}
			}
		}

		#region IRuntime

		public void update(FEvent e = null)
		{
			var timeManager = Singleton<TimeManager>.Instance;
			var now = (uint)timeManager.UnixTime;
			if (!timeManager.Initialized || now == _lastUpdateTime)
			{
				return;
			}
			_lastUpdateTime = now;
			updateObjects();
		}

		public void fixedUpdate(FEvent e = null)
		{
		}

		public void onGUI(FEvent e = null)
		{
		}

		#endregion
	}
}
