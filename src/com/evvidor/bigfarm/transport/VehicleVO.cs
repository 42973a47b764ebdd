using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.field;
using com.evvidor.bigfarm.library;
using EcoFarm.Core;
using EcoFarm.Data;
using UnityEngine;

namespace com.evvidor.bigfarm.transport
{
	/// <summary>
	/// One vehicle: the player's own (with its garage, trip, cargo and timing), an NPC car or a
	/// guest. A player vehicle goes IN_GARAGE (0) → READY_TO_START_TRIP (4, waits for fuel) →
	/// FUELING (5) → WAITING_FOR_LOAD (6) → LOADING (7) → on duty: TRIP_STARTED (1) with
	/// MOVING_NEAR_GARAGE (10) while it leaves and SPEEDING_UP (11) after a speed-up → back at the
	/// garage TRIP_COMPLETED (2) → COLLECTING_REVENUE (3) → IN_GARAGE. VehicleState names the same
	/// numbers step by step; the saved game and the windows use the numbers themselves.
	/// </summary>
	public class VehicleVO
	{
		public const int IN_GARAGE = 0;
		public const int TRIP_STARTED = 1;
		/// <summary>
		/// A returning vehicle drives home as VehicleState.MOVING, the same number as a trip.
		/// </summary>
		public const int ARRIVING = TRIP_STARTED;
		public const int TRIP_COMPLETED = 2;
		public const int READY_TO_START_TRIP = 4;
		public const int BOUGHT = 8;
		public const int TRIP_FAILED = 9;
		public const int SPEEDING_UP_MONEY = 11;
		public const int SPEEDING_UP_OIL = 11;
		public const int MISSION_INITIAL_PART_STARTED = 21;
		public const int MISSION_FINAL_PART_STARTED = 22;

		/// <summary>
		/// Seconds of trip time one unit of oil buys off (what the oil generator needs for one unit)
		/// and one unit of money buys off.
		/// </summary>
		private const double SECONDS_PER_OIL = 120;
		private const double SECONDS_PER_MONEY = 3600;

		public LibraryItem libraryItem;
		public VehicleSprite vehicleSprite;
		public com.evvidor.actions.Action activeAction;
		public bool guest;
		public GameFieldObject guestTargetFieldObject;
		public Garage garage;
		public GameFieldObjectRoadData road;
		public bool isWaitingForPath;
		public bool IsArriving;
		public double speed = 1;
		public bool speedupUsed;
		public double sendTime;
		public bool IsOilReserved;
		public EcoFarm.TripsWindowVehicleItem vehiclesWindowItem;

		private bool _npc;
		private int _state = IN_GARAGE;
		private uint _vehicleId;

		private uint _garageId;
		private TripVO _trip;
		private CargoVO _cargo;
		private int _cargoIndex = -1;
		private RecipeNew _recipe;
		private int _recipeId;
		private string _dynamicType;
		private int _dynamicCount;
		private PriceVO _mainCargo;
		private int _oil;
		private double _duration;

		public VehicleVO(LibraryItem item, bool npc = false)
		{
			libraryItem = item;
			_npc = npc;
		}

		/// <summary>
		/// Changing the state of a player vehicle tells the transport services (windows, tutorial,
		/// HUD counters). Setting a speed-up state marks the speed-up used.
		/// </summary>
		public int state
		{
			get { return _state; }
			set
			{
				int oldState = _state;
				_state = value;
				if (value == SPEEDING_UP_MONEY || value == SPEEDING_UP_OIL)
				{
					speedupUsed = true;
				}
				if (oldState == value || _npc || guest)
				{
					return;
				}
				EcoFarm.Game.Facade.TransportManager.OnVehicleStateChanged(this, oldState, value);
				TransportManager.instance.dispatchEvent(new TransportsEvent(TransportsEvent.VEHICLE_STATE_CHANGED, this));
			}
		}

		public uint vehicleId
		{
			get { return _vehicleId; }
		}

		public void setLoadedObjectId(uint value)
		{
			_vehicleId = value;
		}

		/// <summary>
		/// Makes the picture once; a picture that is off the field (faded out after the last trip)
		/// comes back fully visible.
		/// </summary>
		public void initializeSprite()
		{
			if (vehicleSprite == null)
			{
				vehicleSprite = new VehicleSprite(this);
			}
			else if (vehicleSprite.parent == null)
			{
				vehicleSprite.alpha = 1;
			}
		}

		/// <summary>
		/// Vehicles that work by recipes for a building (their cargo is given when they are sent).
		/// </summary>
		public bool IsSpecial
		{
			get { return libraryItem.carData != null && libraryItem.carData.Recipes.Count > 0; }
		}

		public uint GarageId
		{
			get { return _garageId; }
		}

		public TripVO Trip
		{
			get { return _trip; }
		}

		public CargoVO Cargo
		{
			get { return _cargo; }
		}

		public int CargoIndex
		{
			get { return _cargoIndex; }
		}

		public RecipeNew Recipe
		{
			get { return _recipe; }
		}

		public int RecipeId
		{
			get { return _recipeId; }
		}

		public string DynamicType
		{
			get { return _dynamicType; }
		}

		public int DynamicCount
		{
			get { return _dynamicCount; }
		}

		public PriceVO MainCargo
		{
			get { return _mainCargo; }
		}

		public string MainCargoLibraryItemId
		{
			get { return _mainCargo != null ? _mainCargo.item : null; }
		}

		public LibraryItem MainCargoLibraryItem
		{
			get { return _mainCargo != null ? Library.instance.getItemById(_mainCargo.item) : null; }
		}

		/// <summary>
		/// Oil the trip burns.
		/// </summary>
		public int Oil
		{
			get { return _oil; }
		}

		/// <summary>
		/// Seconds the trip takes.
		/// </summary>
		public double Duration
		{
			get { return _duration; }
		}

		/// <summary>
		/// Seconds until the trip ends, counted from sendTime; 0 once it has ended or was sped up.
		/// </summary>
		public double timeLeft
		{
			get
			{
				if (speedupUsed || !Singleton<TimeManager>.Instance.Initialized)
				{
					return 0;
				}
				return Mathf.Max(0f, (float)(sendTime + _duration - Singleton<TimeManager>.Instance.UnixTime));
			}
		}

		/// <summary>
		/// Share of the trip done, 0 to 1.
		/// </summary>
		public double progress
		{
			get { return _duration > 0 ? 1 - timeLeft / _duration : 1; }
		}

		public bool JobFinished
		{
			get { return timeLeft <= 0; }
		}

		public bool CanSpeedup
		{
			get { return (_state == TRIP_STARTED || _state == VehicleState.MOVING_NEAR_GARAGE) && !speedupUsed && timeLeft > 0; }
		}

		public int speedUpPriceMoney
		{
			get { return Mathf.Max(1, Mathf.CeilToInt((float)(timeLeft / SECONDS_PER_MONEY))); }
		}

		public int speedUpPriceOil
		{
			get { return Mathf.Max(1, Mathf.CeilToInt((float)(timeLeft / SECONDS_PER_OIL))); }
		}

		/// <summary>
		/// 1 or 2: the main-road end the vehicle leaves and comes back by; fixed per vehicle unless
		/// a random one is asked for.
		/// </summary>
		public int getRoadDirectionIdx(bool random)
		{
			return random ? Random.Range(1, 3) : (int)(_vehicleId % 2) + 1;
		}

		public double getStatePopUpProgress()
		{
			if (vehicleSprite == null || vehicleSprite.statePopUp == null)
			{
				return 1;
			}
			return vehicleSprite.statePopUp.progress;
		}

		/// <summary>
		/// A trip from the vehicle's catalogue cargo list (index into carData.availableTrips).
		/// </summary>
		public void SetTripWithCargoIndex(uint destinationObjectId, int cargoIndex)
		{
			ClearTrip();
			_garageId = destinationObjectId;
			_cargoIndex = cargoIndex;
			if (cargoIndex < 0 || cargoIndex >= libraryItem.carData.availableTrips.length)
			{
				return;
			}
			_trip = libraryItem.carData.availableTrips.args[cargoIndex];
			_cargo = cargoIndex < libraryItem.carData.availableCargo.length ? libraryItem.carData.availableCargo.args[cargoIndex] : null;
			_mainCargo = new PriceVO(_trip.cargoId, _trip.cnt);
			_oil = (int)_trip.fuel;
			_duration = _trip.time;
		}

		/// <summary>
		/// A trip by one of the vehicle's recipes for a building; "{dynamic}" products take the
		/// dynamic type and count.
		/// </summary>
		public void SetTripWithRecipe(uint garageObjectId, int recipeId, string dynamicType, int dynamicCount)
		{
			ClearTrip();
			_garageId = garageObjectId;
			_recipeId = recipeId;
			_dynamicType = dynamicType;
			_dynamicCount = dynamicCount;
			_recipe = libraryItem.carData.GetRecipe(recipeId);
			if (_recipe == null)
			{
				return;
			}
			GameField field = TransportManager.instance.gameField;
			GameFieldObject building = field != null ? field.getObjectByObjectId(garageObjectId) : null;
			_trip = new TripRecipeAdapter(libraryItem, building, _recipe, dynamicType, dynamicCount);
			_mainCargo = _recipe.MainCargo;
			_oil = _recipe.Oil;
			_duration = _recipe.Duration;
		}

		public void ClearTrip()
		{
			_garageId = 0;
			_trip = null;
			_cargo = null;
			_cargoIndex = -1;
			_recipe = null;
			_recipeId = 0;
			_dynamicType = null;
			_dynamicCount = 0;
			_mainCargo = null;
			_oil = 0;
			_duration = 0;
			speedupUsed = false;
		}

		public void kill()
		{
			if (activeAction != null)
			{
				activeAction.cancelAction();
				activeAction = null;
			}
			if (road != null)
			{
				road.removeVehicleFromRoad(this);
			}
			if (vehicleSprite != null)
			{
				vehicleSprite.kill();
				vehicleSprite = null;
			}
			vehiclesWindowItem = null;
			guestTargetFieldObject = null;
			garage = null;
		}
	}
}
