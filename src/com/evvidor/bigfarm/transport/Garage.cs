using com.evvidor.bigfarm.field;
using com.evvidor.bigfarm.library;
using UnityEngine;

namespace com.evvidor.bigfarm.transport
{
	/// <summary>
	/// All garage buildings of one kind and the vehicles that belong to them. capacity is the
	/// places the buildings offer (kept by the field objects' modifiers); a vehicle takes as many
	/// places as its negative modifier capacity.
	/// </summary>
	public class Garage
	{
		public const int CITY = 1;
		public const int POLICE = 2;
		public const int AMBULANCE = 3;
		public const int FIRE = 4;
		public const int TAXI = 5;
		public const int AIRPORT = 6;
		public const int SCHOOL = 7;
		public const int SEAPORT = 8;
		public const int RECYCLE = 9;

		public int garageType;
		public int capacity;
		/// <summary>
		/// Vehicles of this garage standing on or driving to its road; a seaport lets one vessel at
		/// a time use its sea lane.
		/// </summary>
		public int vehiclesOnField;
		public Vector<VehicleVO> vehicles = new Vector<VehicleVO>();
		public Vector<GameFieldObject> buildingFieldObjects = new Vector<GameFieldObject>();

		private GameFieldObject _lastAddedBuilding;

		public Garage(int garageType)
		{
			this.garageType = garageType;
		}

		/// <summary>
		/// Adds a finished garage building once (callers may pass the same building again) and
		/// registers it with the TransportManager.
		/// </summary>
		public void addBuilding(GameFieldObject gameFieldObject)
		{
			if (buildingFieldObjects.indexOf(gameFieldObject) >= 0)
			{
				return;
			}
			buildingFieldObjects.push(gameFieldObject);
			_lastAddedBuilding = gameFieldObject;
			TransportManager.instance.registerGarage(gameFieldObject);
		}

		public void removeBuilging(GameFieldObject gameFieldObject)
		{
			int index = buildingFieldObjects.indexOf(gameFieldObject);
			if (index < 0)
			{
				return;
			}
			buildingFieldObjects.splice(index, 1);
			if (_lastAddedBuilding == gameFieldObject)
			{
				_lastAddedBuilding = buildingFieldObjects.length > 0 ? buildingFieldObjects.args[buildingFieldObjects.length - 1] : null;
			}
			TransportManager.instance.unregisterGarage(gameFieldObject);
		}

		public GameFieldObject getLastAddedBuilding()
		{
			return _lastAddedBuilding;
		}

		public void addVehicle(VehicleVO vehicle)
		{
			if (vehicles.indexOf(vehicle) < 0)
			{
				vehicles.push(vehicle);
			}
			vehicle.garage = this;
		}

		public void removeVehicle(VehicleVO vehicle)
		{
			int index = vehicles.indexOf(vehicle);
			if (index >= 0)
			{
				vehicles.splice(index, 1);
			}
			if (vehicle.garage == this)
			{
				vehicle.garage = null;
			}
		}

		/// <summary>
		/// Buildings in object id order, so the capacity split hands the same vehicles to the same
		/// building after every load.
		/// </summary>
		public void sortBuildingsById()
		{
			buildingFieldObjects.args.Sort((a, b) => a.objectId.CompareTo(b.objectId));
		}

		/// <summary>
		/// Places left: capacity minus the places the vehicles take.
		/// </summary>
		public int freeSpace
		{
			get
			{
				int used = 0;
				foreach (VehicleVO vehicle in vehicles.args)
				{
					if (vehicle.libraryItem.modifierData != null)
					{
						used -= vehicle.libraryItem.modifierData.capacity;
					}
				}
				return capacity - used;
			}
		}

		/// <summary>
		/// The first-level catalogue building that offers places of this kind (what the shop shows
		/// when one is missing).
		/// </summary>
		public string libraryItemId
		{
			get
			{
				foreach (LibraryItem item in Library.instance.buildings.args)
				{
					if (item.modifierData != null && item.modifierData.garageType == garageType && item.modifierData.capacity > 0 && string.IsNullOrEmpty(item.parent_id))
					{
						return item.id;
					}
				}
				return null;
			}
		}
	}
}
