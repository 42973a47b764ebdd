/*
 * Holds the transport state of the field: player vehicles are filed into lists by state (free,
 * waiting for action, on duty, with reward, buying), beside pools of ambient NPC cars, guest cars
 * and guest ships. Road tiles are stored by their "isoX:isoY" key, linked to their eight
 * neighbours and grouped into connected segments, and each road change resets the path pool and
 * retries vehicles still waiting for a path. After onGameInitialized, every fixedUpdate polls one
 * on-duty vehicle, advances the path pool and tries to launch NPC cars, guest cars and guest
 * ships. Movement runs as actions on the transport animation queue, and callbacks such as
 * onVehicleReturned, onNPCVehicleReturned and onBuyingVehicleArrivedFinish move vehicles back
 * between the lists. A seaport garage gets a hidden lane of road tiles, built in registerGarage
 * and torn down in unregisterGarage, with its parked ships kept aside until the lane returns.
 */
using UnityEngine;
using flash.events;
using com.evvidor.actions;
using com.evvidor.utils;
using com.evvidor.bigfarm.gui;
using com.evvidor.bigfarm.library;
using com.evvidor.bigfarm.data;
using com.evvidor.runtime;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.field;
using System.Collections.Generic;
using com.evvidor.bigfarm.missions;
using EcoFarm.Field;
using System;
using com.evvidor.bigfarm.transport;
using com.evvidor.bigfarm.transport.actions;
using Debug = com.evvidor.utils.Debug;

namespace com.evvidor.bigfarm.transport {
public class TransportManager : EventDispatcher, IRuntime {

/// <summary>
/// Creates a named GameObject with a TransportActivity component and hands that component this
/// manager. It then starts every collection empty and copies the static guest launch defaults into
/// instance fields, so they can be tuned per manager. The manager stays uninitialized until
/// onGameInitialized runs, and until then fixedUpdate and onAddRoad return at once.
/// </summary>
public TransportManager(): base(null) {
	UnityEngine.Debug.LogWarning("New TransportManager created");
	_transManager = new GameObject();
	_transManager.name = "Transport Manager";
	_transManager.AddComponent<TransportActivity>();
	(_transManager.GetComponent<TransportActivity>() as TransportActivity).instance = this;
	
_vehicles = new Vector<VehicleVO>();
			_vehiclesWaitingForAction = new Vector<VehicleVO>();
			_vehiclesOnDuty = new Vector<VehicleVO>();
			_freeVehicles = new Vector<VehicleVO>();
			_vehiclesWithReward = new Vector<VehicleVO>();
			// Keys are "isoX:isoY" of a road tile's top-left cell. removeRoad stores null under
			// the key rather than deleting it.
			_roads = new flash.utils.Dictionary(false);
			_roadSegments = new Vector<RoadSegmentVO>();
			_availableTrips = new Vector<TripVO>();
			_garageDict = new Dictionary<GameFieldObject, GarageData>();
			_numArrivingVehicles = 0;
			_pathsPool = new PathsPool();
			_npcVehicles = new Vector<VehicleVO>();
			_npcVehiclesActive = new Vector<VehicleVO>();
			_npcVehiclesWaiting = new Vector<VehicleVO>();
			_guestVehiclesActive = new Vector<VehicleVO>();
			_guestShipsWaiting = new Vector<VehicleVO>();
			_guestShipsActive = new Vector<VehicleVO>();
			_buyingVehicles = new Vector<VehicleVO>();
			_initialized = false;
			_paused = false;
			guestVehicleFramesBetweenLaunch = TransportManager.GUEST_VEHICLE_FRAMES_BETWEEN_LAUNCH;
			guestVehiclesActiveMax = TransportManager.GUEST_VEHICLES_ACTIVE_MAX;
}
public flash.utils.Dictionary roads {get{ return _roads; }}
/// <summary>
/// Lazy singleton: the first read builds a manager. Kill destroys it and clears the field, so the
/// next read builds a fresh one. The setter replaces the instance without destroying the old one.
/// </summary>
public static TransportManager instance {
	get {
		if (_instance == null) {
			_instance = new TransportManager();
		}
		return _instance;
	}
	set {
		_instance = value;
	}
}
/// <summary>
/// Only checks that the key exists. Because removeRoad leaves removed tiles as null entries, a
/// position whose road was removed still answers true.
/// </summary>
public bool roadAtPositionExists(int isoX, int isoY) {
	return roads.args.ContainsKey(string.Format("{0}:{1}", isoX, isoY));
}
public const string CONSOLE_COMMAND = "transport";
public const string CONSOLE_SUBCOMAND_HELP = "help";
public const string CONSOLE_SUBCOMAND_LIST = "list";
public const string CONSOLE_SUBCOMAND_STARTNPC = "startnpc";
public const string CONSOLE_SUBCOMAND_STARTGUEST = "startguest";
private static TransportManager _instance;
public GameField gameField;
/// <summary>
/// The main road is two lanes, at x = -6 and x = -4. The ends lie at y = 28 and y = -16, and
/// getRoadOfArrival and getRoadOfDeparture read their tiles from these four values.
/// </summary>
public static int MAIN_ROAD_1_X = -6;
public static int MAIN_ROAD_2_X = -4;
public static int MAIN_ROAD_DIR_1_Y = 28;
public static int MAIN_ROAD_DIR_2_Y = -16;
/// <summary>
/// Cap on vehicles flagged IsArriving at once, counted in _numArrivingVehicles.
/// startBuyingAnimationActionForVehicle also uses this value plus one, which is 6, as a maximum
/// path length.
/// </summary>
public static int MAX_ARRIVING_VEHICLES = 5;
/// <summary>
/// 15 * 60 = 900 fixedUpdate ticks must pass between launches of a guest car, and the same count
/// applies to guest ships.
/// </summary>
public static int GUEST_VEHICLE_FRAMES_BETWEEN_LAUNCH = 15 * 60;
/// <summary>
/// One guest car and one guest ship may be active at once; the two kinds are counted in separate
/// lists.
/// </summary>
public static uint GUEST_VEHICLES_ACTIVE_MAX = 1;
public int guestVehicleFramesBetweenLaunch;
public uint guestVehiclesActiveMax;

/// <summary>
/// Every player vehicle added through addVehicle. Each one is also kept in exactly one of the state
/// lists below, and the methods here move it between them.
/// </summary>
Vector<VehicleVO> _vehicles;
Vector<VehicleVO> _freeVehicles;
Vector<VehicleVO> _vehiclesWaitingForAction;
Vector<VehicleVO> _vehiclesOnDuty;
Vector<VehicleVO> _vehiclesWithReward;
Vector<TripVO> _availableTrips;
/// <summary>
/// Round-robin cursor into _vehiclesOnDuty, used by fixedUpdate to poll one vehicle per tick.
/// </summary>
int _idxObjects;
/// <summary>
/// Count of vehicles whose IsArriving flag is set. It goes up in startArrivingActionForVehicle and
/// startBuyingAnimationActionForVehicle, and down wherever the flag is cleared.
/// </summary>
int _numArrivingVehicles;
flash.utils.Dictionary _roads;
Vector<RoadSegmentVO> _roadSegments;
PathsPool _pathsPool;
bool _initialized;
private bool _paused;
/// <summary>
/// Every NPC car ever created. A car sits in either _npcVehiclesActive or _npcVehiclesWaiting, and
/// guest cars are borrowed from the same waiting pool.
/// </summary>
Vector<VehicleVO> _npcVehicles;
Vector<VehicleVO> _npcVehiclesActive;
Vector<VehicleVO> _npcVehiclesWaiting;
/// <summary>
/// Ticks since the last NPC launch. startGuestVehicle also sets it back to zero, so ambient cars
/// pause after a guest car starts.
/// </summary>
int _npcVehiclesFramesSinceLastLaunch;
Vector<VehicleVO> _guestVehiclesActive;
int _guestVehiclesFramesSinceLastLaunch;

Vector<VehicleVO> _guestShipsWaiting;
Vector<VehicleVO> _guestShipsActive;
int _guestShipsFramesSinceLastLaunch;
/// <summary>
/// Player ships parked at a seaport whose lane was removed in unregisterGarage. They are put back
/// on the new lane by the next registerGarage call for a seaport, and the list is then nulled.
/// </summary>
Vector<VehicleVO> _stuckShips;
Vector<VehicleVO> _buyingVehicles;
/// <summary>
/// Holds an entry only for seaport buildings, with their hidden lane tiles. The other lookups in
/// this class use it to choose lane ends over main-road ends.
/// </summary>
private Dictionary<GameFieldObject, GarageData> _garageDict;
GameObject _transManager;

/// <summary>
/// Runs once; later calls return at once. It fills the NPC car pool and the guest ship pool from
/// the library ids in BigFarmGlobals, then sorts every garage's buildings. Setting _initialized
/// first is what allows fixedUpdate and onAddRoad to do work.
/// </summary>
public void onGameInitialized() {
	if (_initialized) {
		return;
	}
	_initialized = true;
	
	flash.utils.Logger.Instance.LogNotCompleteFunction();
	
	foreach(string vehicleLibraryId in BigFarmGlobals.NPC_VEHICLES) {
		addNPCVehicle(vehicleLibraryId);
	}
	
	foreach(string vehicleLibraryId in BigFarmGlobals.NPC_SHIPS) {
		_guestShipsWaiting.push(new VehicleVO(Library.instance.getItemById(vehicleLibraryId), false));
	}

	sortGaragesById();
}

/// <summary>
/// For a seaport, builds a 20-tile hidden lane of road_2x2 tiles starting at the port's right edge.
/// The first tile becomes seaRoadNearGarage and the last becomes seaRoadAway. The lane is then set
/// as the port's sea route, and any stuck ships are parked again. Other garages only trigger the
/// path reset and retry done by onAddRoad.
/// </summary>
public void registerGarage(GameFieldObject fobject) {
	if (fobject.libraryItem.garageType == Garage.SEAPORT) {
		GarageData _data = new GarageData();
		_data.garage = fobject;
		_garageDict[fobject] = _data;
		_data.seaRoads = new Vector<GameFieldObject>();
		LibraryItem roadLibraryItem = Library.instance.getItemById("road_2x2");
		int isoX = fobject.isoX + fobject.isoSizeX;
		// Snaps isoY down to a multiple of the tile height. With a tile height of 2, isoY 7
		// becomes 7 - 1 = 6. C# % keeps the sign, so isoY -7 becomes -7 - (-1) = -6.
		int isoY = fobject.isoY - (fobject.isoY % roadLibraryItem.fieldData.sizeY);
		GameFieldObject road;
		// Each tile is placed first and the cursor moves afterwards. Tiles placed at i = 20 and 19
		// step in y, tiles at i = 18 to 15 step four times in x, and the rest step in y, so the
		// lane turns twice.
		for (int i = 20; i > 0; i--) {
			road = new GameFieldObject(roadLibraryItem);
			road.groundSprite.visible = false;
			road.mouseEnabled = false;
			road.isoX = isoX;
			road.isoY = isoY;
			GameController.instance.field.addObject(road, false);
			// refreshSegment is false, so these tiles are linked to their neighbours but never put
			// into a road segment.
			addRoad(road, false);
			_data.seaRoads.push(road);
			if (_data.seaRoadNearGarage == null) {
				_data.seaRoadNearGarage = road;
			}
			_data.seaRoadAway = road;
			if (i <= 18 && i >= 15) {
				isoX += roadLibraryItem.fieldData.sizeX;
			} else {
				isoY += roadLibraryItem.fieldData.sizeY;
			}
		}
		
		Garage port = getGarageByType(Garage.SEAPORT);
		// Starts the port's on-field count at zero and forgets active guest ships. The loop below
		// counts again only the parked ships whose trip is completed.
		port.vehiclesOnField = 0;
		_guestShipsActive.splice(0, (uint) _guestShipsActive.length);
		
		if (_stuckShips != null) {
			foreach(VehicleVO vehicle in _stuckShips.args) {
				// Only ships that are ready to leave, failed or completed are parked again; any
				// other state is left off the lane.
				if (vehicle.state != VehicleVO.READY_TO_START_TRIP && vehicle.state != VehicleVO.TRIP_FAILED && vehicle.state != VehicleVO.TRIP_COMPLETED) {
					continue;
				}
				_data.seaRoadNearGarage.addChild(vehicle.vehicleSprite);
				_data.seaRoadNearGarage.roadData.addVehicleOnRoad(vehicle);
				if (vehicle.state == VehicleVO.TRIP_COMPLETED) {
					port.vehiclesOnField++;
				}
			}
			_stuckShips.splice(0, (uint) _stuckShips.length);
			_stuckShips = null;
		}
		// The lane's tiles join no segment, so paths are reset and waiting vehicles retried once here.
		onAddRoad();
		GameController.instance.field.sort(true);
	} else {
		onAddRoad();
	}
}
/// <summary>
/// For a registered seaport, removes its lane tiles from the roads and the field and cancels the
/// active guest ships. It then lifts the port's own vehicles off their road tiles and keeps the
/// parked ones in _stuckShips for the next registerGarage. Buildings of other garage types are
/// ignored.
/// </summary>
public void unregisterGarage(GameFieldObject fobject) {
	UnityEngine.Debug.Log("unregistered" + fobject);
	if (_garageDict.ContainsKey(fobject) && fobject.libraryItem.garageType == Garage.SEAPORT) {
		GarageData _data = _garageDict[fobject] as GarageData;
		while(_data.seaRoads.length > 0) {
			GameFieldObject road = _data.seaRoads.shift() as GameFieldObject;
			removeRoad(road, false);
			GameController.instance.field.removeObject(road);
		}
		
		// Copies the list first because onNPCVehicleReturned splices _guestShipsActive while the
		// loop runs.
		VehicleVO[] vehicles = new VehicleVO[_guestShipsActive.length];
		_guestShipsActive.args.CopyTo(vehicles);
		foreach (VehicleVO vehicle in vehicles) {
			if (vehicle.activeAction == null) {
				continue;
			}
			// An ActionNPCVehicleAnimation is only cancelled. Any other action is cancelled,
			// cleared and returned to the ship pool here.
			if (vehicle.activeAction is ActionNPCVehicleAnimation) {
				vehicle.activeAction.cancelAction();
			} else {
				vehicle.activeAction.cancelAction();
				vehicle.activeAction = null;
				onNPCVehicleReturned(vehicle);
			}
		}
		
		Garage port = getGarageByType(Garage.SEAPORT);
		// A non-zero count makes startGuestShip refuse to launch, and makes updateVehicle hold
		// seaport arrivals, until registerGarage sets it back to 0.
		port.vehiclesOnField = 1;
		List<VehicleVO> vehiclesInGarage = getVehiclesInGarage(fobject);
		_stuckShips = new Vector<VehicleVO>();
		foreach (VehicleVO vehicle in vehiclesInGarage) {
			if (vehicle.road != null) {
				vehicle.road.removeVehicleFromRoad(vehicle);
			}
			// Same state filter that registerGarage applies when it parks these ships again.
			if (vehicle.state != VehicleVO.READY_TO_START_TRIP && vehicle.state != VehicleVO.TRIP_FAILED && vehicle.state != VehicleVO.TRIP_COMPLETED) {
				continue;
			}
			_stuckShips.push(vehicle);
		}
		_data.seaRoads = null;
		_data.seaRoadNearGarage = null;
		_data.seaRoadAway = null;
	}
}
/// <summary>
/// Sorts the buildings of all eight garages. getGarageForVehicle and getVehiclesInGarage map a
/// vehicle's index to a building by summing capacities in buildingFieldObjects order, so this order
/// decides which building owns which vehicle slot.
/// </summary>
public void sortGaragesById() {
	flash.utils.Logger.Instance.LogNotCompleteFunction();
	PlayerSelf playerSelf = GameController.instance.playerSelf;
	playerSelf.garage.sortBuildingsById();
	playerSelf.policeDepartment.sortBuildingsById();
	playerSelf.ambulance.sortBuildingsById();
	playerSelf.fireDepartment.sortBuildingsById();
	playerSelf.taxiStation.sortBuildingsById();
	playerSelf.terminal.sortBuildingsById();
	playerSelf.school.sortBuildingsById();
	playerSelf.port.sortBuildingsById();
}

public Vector<VehicleVO> npcVehicles{get{ return _npcVehicles; }}
/// <summary>
/// A new pool car starts out waiting, so startNPCVehicle and startGuestVehicle can use it.
/// </summary>
public void addNPCVehicle(string vehicleType) {
	VehicleVO vehicleVO = new VehicleVO(Library.instance.getItemById(vehicleType), true);
	_npcVehicles.push(vehicleVO);
	_npcVehiclesWaiting.push(vehicleVO);
}
/// <summary>
/// Called every tick. A launch needs more than 120 ticks since the last one, a 10% roll and fewer
/// than 3 active cars. The counter resets only when startNPCVehicle gets past all its checks, so
/// after a failed attempt it rolls again each tick.
/// </summary>
public void tryToStartRandomNPCVehicle() {
	_npcVehiclesFramesSinceLastLaunch++;
	if (_npcVehiclesFramesSinceLastLaunch > 120 &&
		UnityEngine.Random.value < 0.1 && _npcVehiclesActive.length < 3) {
		startNPCVehicle();
	}
}
public void startNPCVehicle() {
	// Random.value lies in [0, 1], so this gives 1 or 2, or 0 only when value is exactly 0, and 0
	// makes the road getters pick at random. With value 0.3, ceil(0.6) = 1: the car enters at (-4,
	// 28) and leaves at (-4, -16). Direction 2 runs from (-6, -16) to (-6, 28), so each lane is
	// driven one way.
	int dirIdx = (int) UnityEngine.Mathf.Ceil(UnityEngine.Random.value * 2);
	GameFieldObject roadStart = getRoadOfArrival(dirIdx);
	GameFieldObject roadFinish = getRoadOfDeparture(dirIdx == 1 ? 2 : 1);
	if (roadStart == null || roadStart.roadData == null) {
		Debug.instance.writeLog("Не найдена точка старта");
		return;
	}
	if (roadFinish == null || roadFinish.roadData == null) {
		Debug.instance.writeLog("Не найдена точка финиша");
		return;
	}
	// Both ends must lie in the same road segment, or no path can join them.
	if (roadFinish.roadData.segment != roadStart.roadData.segment) {
		Debug.instance.writeLog("Точка старта и точка финиша принадлежат к разным сегментам дорог");
		return;
	}
	
	if (_npcVehiclesWaiting.length == 0) {
		Debug.instance.writeLog("Нет свободных NPC автомобилей");
		return;
	}
	
	// Reset only after every check passes, so failed attempts leave the throttle counter running.
	_npcVehiclesFramesSinceLastLaunch = 0;
	
	VehicleVO vehicle = _npcVehiclesWaiting.shift() as VehicleVO;
	_npcVehiclesActive.push(vehicle);
	ActionManager.instance.startAction(new ActionNPCVehicleAnimation(vehicle, roadStart, roadFinish, true, true, true), BigFarmGlobals.TRANSPORT_ANIMATION_QUEUE);
}

/// <summary>
/// Called every tick. It needs a seaport garage with non-zero capacity. The counter advances only
/// while fewer than guestVehiclesActiveMax ships are active, and once it passes the threshold a
/// launch is tried on each tick until one succeeds.
/// </summary>
private void tryToStartGuestShip() {

	Garage port = getGarageByType(Garage.SEAPORT);
	if (port == null || port.capacity == 0) {
		return;
	}
	if (_guestShipsActive.length < guestVehiclesActiveMax) {
		_guestShipsFramesSinceLastLaunch++;
		if (_guestShipsFramesSinceLastLaunch > guestVehicleFramesBetweenLaunch) {
			startGuestShip(port);
		}
	}
}

/// <summary>
/// Sends a waiting guest ship from the lane's far end (seaRoadAway) to a random sea tile on the
/// port's right edge and back again. It needs the last added port building to have a registered
/// lane, room under the active cap, no port vehicle on the field and a ship in the pool. It returns
/// true only when the animation was queued.
/// </summary>
private bool startGuestShip(Garage port) {
	
	GameFieldObject portRoadStart = null;
	
	GameFieldObject portGFO = port.getLastAddedBuilding();
	if (_garageDict.ContainsKey(portGFO)) {
		portRoadStart = (_garageDict[portGFO] as GarageData).seaRoadAway;
	} else {
		UnityEngine.Debug.Log("Не найден порт для гостевого кораблика");
		return false;
	}
	
	if (_guestShipsActive.length >= guestVehiclesActiveMax) {
		UnityEngine.Debug.Log("Все гостевые корабли уже в пути");
		return false;
	}
	
	if (port.vehiclesOnField > 0) {
		return false;
	}
	
	if (_guestShipsWaiting.length == 0) {
		UnityEngine.Debug.Log("Нет свободных NPC ships");
		return false;
	}
	
	// The only candidate is the port building itself. The launch fails if an active ship's
	// guestTargetFieldObject is already that building.
	GameFieldObject destinationGFO = portGFO;
	int i;
	for (i = 0; i < _guestShipsActive.length; i++) {
		if (_guestShipsActive.args[i].guestTargetFieldObject == destinationGFO) {
			destinationGFO = null;
			break;
		}
	}
	if (destinationGFO == null) {
		Debug.instance.writeLog("Не найден пункт назначения для гостевого корабля");
		return false;
	}
	Debug.instance.writeLog("Пункт назначения для гостевого  корабля " + destinationGFO.libraryItem.id);

	GameFieldObject roadFinish = null;

	HashSet<GameFieldObject> seaports = getNearestSeaRoads(destinationGFO);
	// Drops the tile next to the port from the choice, so the ship turns around somewhere else
	// along the edge.
	seaports.RemoveWhere(o => (_garageDict[portGFO] as GarageData).seaRoadNearGarage == o);
	if (seaports.Count > 0) {
		// Takes the element at position rndIdx in the set's enumeration order. With 3 tiles and
		// rndIdx 1, the first pass sets j = 1 and does not stop, and the second sets j = 2 > 1 and
		// breaks, so the second tile is chosen.
		int rndIdx = UnityEngine.Random.Range(0, seaports.Count);
		int j = 0;
		foreach (GameFieldObject seaport in seaports) {
			roadFinish = seaport;
			j++;
			if (j > rndIdx) {
				break;
			}
		}
	}
	
	if (roadFinish == null) {
		Debug.instance.writeLog("У пункта назначения нет водного подхода");
		return false;
	}

	_guestShipsFramesSinceLastLaunch = 0;
	
	VehicleVO vehicle = _guestShipsWaiting.shift() as VehicleVO;
	vehicle.guest = true;
	// The target is the chosen sea tile, not the port building.
	vehicle.guestTargetFieldObject = roadFinish;
	_guestShipsActive.push(vehicle);
	ActionManager.instance.startAction(new ActionGuestVehicleAnimation(vehicle, portRoadStart, roadFinish, portRoadStart), BigFarmGlobals.TRANSPORT_ANIMATION_QUEUE);
	
	return true;
}

/// <summary>
/// Same throttle as tryToStartGuestShip, but for guest cars: the counter grows only while under the
/// cap, and a launch is tried each tick once it passes the threshold.
/// </summary>
public void tryToStartGuestVehicle() {
	if (_guestVehiclesActive.length < guestVehiclesActiveMax) {
		_guestVehiclesFramesSinceLastLaunch++;
		if (_guestVehiclesFramesSinceLastLaunch > guestVehicleFramesBetweenLaunch) {
			startGuestVehicle();
		}
	}
}
/// <summary>
/// Borrows a car from the NPC waiting pool and sends it in at one main-road end, to the road tile
/// next to a random building, and out at the other end. It returns false when the cap is reached,
/// the pool is empty, no building is found, the building has no road, or any of the three tiles is
/// in a different segment.
/// </summary>
public bool startGuestVehicle() {
	int dirIdx = (int) UnityEngine.Mathf.Ceil(UnityEngine.Random.value * 2);
	GameFieldObject roadStart = getRoadOfArrival(dirIdx);
	GameFieldObject roadFinish = getRoadOfDeparture(dirIdx == 1 ? 2 : 1);
	
	// For a cap of 1 or more this is length >= cap. Because the cap is unsigned, a cap of 0 wraps
	// the subtraction to its maximum value, and tryToStartGuestVehicle then never gets this far.
	if (_guestVehiclesActive.length > guestVehiclesActiveMax-1) {
		Debug.instance.writeLog("Все гостевые автомобили уже в пути");
		return false;
	}
	
	if (_npcVehiclesWaiting.length == 0) {
		Debug.instance.writeLog("Нет свободных NPC автомобилей");
		return false;
	}
	
	// The loop below rejects the building when an active guest car already targets it. Targets are
	// stored as road tiles, so only an equal object matches.
	GameFieldObject destinationGFO = getRandomBuildingForGuestVehicle();
	int i;
	for (i = 0; i < _guestVehiclesActive.length; i++) {
		if (_guestVehiclesActive.args[i].guestTargetFieldObject == destinationGFO) {
			destinationGFO = null;
			break;
		}
	}
	if (destinationGFO == null) {
		Debug.instance.writeLog("Не найден пункт назначения для гостевого автомобиля");
		return false;
	}
	Debug.instance.writeLog("Пункт назначения для гостевого  автомобиля " + destinationGFO.libraryItem.id);
	
	GameFieldObject roadGuestEnd = getNearestRoad(destinationGFO);
	if (roadGuestEnd == null) {
		Debug.instance.writeLog("У пункта назначения нет дороги");
		return false;
	}
	
	if (roadStart.roadData.segment != roadGuestEnd.roadData.segment) {
		Debug.instance.writeLog("Пункт отправления и пункт назначения находятся в разных сегментах дороги");
		return false;
	}
	
	if (roadFinish.roadData.segment != roadGuestEnd.roadData.segment) {
		Debug.instance.writeLog("Пункт отправления и пункт назначения находятся в разных сегментах дороги (2)");
		return false;
	}
	
	// Resets both counters, so ambient NPC cars also wait another 120 ticks after a guest car
	// starts.
	_npcVehiclesFramesSinceLastLaunch = 0;
	_guestVehiclesFramesSinceLastLaunch = 0;
	
	VehicleVO vehicle = _npcVehiclesWaiting.shift() as VehicleVO;
	vehicle.guest = true;
	vehicle.guestTargetFieldObject = roadGuestEnd;
	_guestVehiclesActive.push(vehicle);
	ActionManager.instance.startAction(new ActionGuestVehicleAnimation(vehicle, roadStart, roadGuestEnd, roadFinish), BigFarmGlobals.TRANSPORT_ANIMATION_QUEUE);
	
	return true;
}
/// <summary>
/// Picks a random field object that has buildingData. When a "government_l1" object exists,
/// candidates are limited to buildings whose iso centre lies within 12 cells of its centre. Returns
/// null when nothing qualifies.
/// </summary>
public GameFieldObject getRandomBuildingForGuestVehicle() {
	List<int> arr = new List<int>();
	GameFieldObject building = null;
	int i = 0;
	GameFieldObject city = gameField.GetObjectByLibraryItem("government_l1", true);
	if (city != null) {
		Vector3 cityCenter = EcoFarm.IsoMath.ObjectCenterIso(city);
		// Compares squared distances against 12² = 144 to avoid a square root. A building centred
		// 8 and 7 cells from the city centre gives 64 + 49 = 113 <= 144, so it is kept.
		float radiusSquared = UnityEngine.Mathf.Pow(12, 2);

		for (i = 0; i < gameField.getObjectsCount (); ++i) {
			building = gameField.getObjectByIndex(i);
			if (building.buildingData == null) {
				continue;
			}
			Vector3 pos = EcoFarm.IsoMath.ObjectCenterIso(building);
			double dx = pos.x - cityCenter.x;
			double dy = pos.y - cityCenter.y;
			if (dx * dx + dy * dy <= radiusSquared) {
				arr.Add (i);
			}
		}
	}
	else {
		for (i = 0; i < gameField.getObjectsCount (); ++i) {
			if (gameField.getObjectByIndex(i).buildingData != null) {
				arr.Add (i);
			}
		}
	}
	if (arr.Count > 0) {
		int rand = UnityEngine.Random.Range(0, arr.Count);
		int index = arr[rand];
		return gameField.getObjectByIndex(index);
	}
	return null;
}

/// <summary>
/// Takes a finished NPC car, guest car or guest ship out of its active list and puts it back in its
/// pool. Guest ships go back to _guestShipsWaiting. NPC cars, guest cars and any guest vehicle
/// found in neither active list go to the shared _npcVehiclesWaiting pool.
/// </summary>
public void onNPCVehicleReturned(VehicleVO vehicle) {
	int idx;
	bool guestShip = false;
	if (vehicle.guest) {
		idx = _guestVehiclesActive.indexOf(vehicle);
		if (idx >= 0) {
			_guestVehiclesActive.splice(idx, 1);
		} else {
			idx = _guestShipsActive.indexOf(vehicle);
			if (idx >= 0) {
				guestShip = true;
				_guestShipsActive.splice(idx, 1);
				getGarageByType(Garage.SEAPORT);
			}
		}
		// Clearing the guest fields lets the car serve as an ordinary NPC car next time.
		vehicle.guest = false;
		vehicle.guestTargetFieldObject = null;
	} else {
		idx = _npcVehiclesActive.indexOf(vehicle);
		if (idx >= 0) {
			_npcVehiclesActive.splice(idx, 1);
		}
	}
	
	if (guestShip) {
		_guestShipsWaiting.push(vehicle);
	} else {
		_npcVehiclesWaiting.push(vehicle);
	}
}

/// <summary>
/// Builds one TripVO for each vehicle type and each of its cargo entries. subIndex is the cargo's
/// position in the vehicle's list. Every trip goes into the global list and into the vehicle type's
/// own availableTrips, which sendVehicle searches to find a trip index.
/// </summary>
public void afterLibraryLoaded() {
	Vector<LibraryItem> vehiclesLibrary = Library.instance.vehicles;
	foreach(LibraryItem vehicle in vehiclesLibrary.args) {
		Vector<CargoVO> cargos = vehicle.carData.availableCargo;
		for (int i = 0; i < cargos.length; i++) {
			CargoVO cargo = cargos.args [i];
			TripVO trip = new TripVO();
			trip.vehicleId = vehicle.id;
			trip.cargoId = cargo.id;
			trip.vehicle = vehicle;
			trip.subIndex = i;
			
			trip.cargo = Library.instance.getItemById(cargo.id);
			if (trip.cargo == null) {
				UnityEngine.Debug.LogError("Wrong vehicle cargo " + vehicle.id);
			}
			// A cargo becomes transportable if at least one vehicle carries it with an entry that
			// is not disabled, and is never set back to false here.
			if (!cargo.disabled) {
				trip.cargo.transportable = true;
			}
			trip.cnt = cargo.cnt;
			trip.fuel = cargo.fuel;
			trip.time = cargo.time;
			trip.reward = cargo.price;
			trip.disabled = cargo.disabled;
			trip.temporary = cargo.temporary;
			
			
			
			_availableTrips.push(trip);
			vehicle.carData.availableTrips.push(trip);
		}
	}
	// Only the global list is sorted. Each vehicle type's own list stays in cargo order, matching
	// subIndex.
	_availableTrips.sort(new TransportComaprer());
}
public Vector<VehicleVO> vehicles {get{ return _vehicles; }}
public Vector<VehicleVO> freeVehicles {get{ return _freeVehicles; }}
public Vector<VehicleVO> buyingVehicle {get{ return _buyingVehicles; }}
public Vector<TripVO> availableTrips {get{ return _availableTrips; }}
/// <summary>
/// Walks the trips that carry this cargo in sorted order and returns the first whose vehicle type
/// has a free vehicle. If none has one, it falls back to the first matching trip, and it returns
/// null when no trip carries the cargo.
/// </summary>
public TripVO getAvailableTripByCargoId(string id) {
	List<TripVO> trips = getTripsWhichCanTransportCargo(id);
	if (trips.Count > 0) {
		foreach (TripVO trip in trips) {
			foreach (VehicleVO vehicle in _freeVehicles.args) {
				if (vehicle.libraryItem.id == trip.vehicleId) {
					return trip;
				}
			}
		}
		return trips[0];
	}
	return null;
}
/// <summary>
/// Linear filter by vehicle type id that keeps the sorted order of _availableTrips.
/// </summary>
public Vector<TripVO> getAvailableTripsByVehicleId(string vehicleId) {
	Vector<TripVO> list = new Vector<TripVO>();
	
	for (int i=0; i<_availableTrips.length; i++) {
		if (_availableTrips.args [i].vehicle.id == vehicleId) {
			list.push(_availableTrips.args [i]);
		}
	}
	
	return list;
}
public void update(FEvent fevent = null) {

}
/// <summary>
/// Does nothing until initialized or while paused. Each tick polls one on-duty vehicle, so with N
/// on duty each vehicle is checked every N ticks. Example: with 3 on duty and the cursor at 2,
/// vehicle 2 is checked; next tick the cursor is 3 and wraps to 0. A shrinking list is handled the
/// same way.
/// </summary>
public void fixedUpdate(FEvent fevent = null) {
	if (!_initialized || _paused) {
		return;
	}
	
	if (_vehiclesOnDuty.length > 0) {
		if (_idxObjects >= _vehiclesOnDuty.length) {
			_idxObjects = 0;
		}
		VehicleVO vehicle = _vehiclesOnDuty.args[_idxObjects];
		updateVehicle(vehicle);
		++_idxObjects;
	}
	_pathsPool.update();
	
	tryToStartGuestVehicle();
	tryToStartRandomNPCVehicle();
	// The three launchers run on every tick, each with its own throttle counter.
	tryToStartGuestShip();
}
public void onGUI(FEvent fevent = null) {

}
/// <summary>
/// Finishes a vehicle's trip: the vehicle moves from on duty to the reward list, shows a completion
/// popup and is placed on the road tile next to its garage, and VEHICLE_RETURNED is dispatched. A
/// vehicle not on duty is treated as a bought vehicle arriving and handed to
/// onBuyingVehicleArrivedFinish.
/// </summary>
public void onVehicleReturned(VehicleVO vehicle) {
	int index = _vehiclesOnDuty.indexOf(vehicle);
	if (index == -1) {
		onBuyingVehicleArrivedFinish(vehicle);
		return;
	}
	if (index != -1) {
		_vehiclesOnDuty.splice(index, 1);
	}
	if (index != -1) {
		_vehiclesWithReward.push(vehicle);
	}
	if (vehicle.state != VehicleVO.ARRIVING) {
		Debug.instance.trackEvent("catch", "unknown vehicle state on return", vehicle.state.ToString(), 1);
	}
	// Only special vehicles pass their dynamic type to the popup.
	string dynamicType = vehicle.IsSpecial ? vehicle.DynamicType : null;
	vehicle.state = VehicleVO.TRIP_COMPLETED;
	vehicle.vehicleSprite.setStatePopUp(1, 1, 3, dynamicType, null);

	GameFieldObject garage = getGarageForVehicle(vehicle);
	// For seaport vehicles this is the lane tile next to the port; otherwise it is the building's
	// nearest road connected to the main road.
	GameFieldObject garageRoad = instance.getRoadNearGarage(vehicle, garage);
	if (garageRoad == null) {
		UnityEngine.Debug.LogError("no road near of garage");
		return;
	}
	if (garageRoad.roadData == null) {
		UnityEngine.Debug.LogError("Road near garage already killed");
		return;
	}
	// Both conditions below are only logged; the vehicle is added to the tile either way.
	if (garageRoad.roadData.vehicle == vehicle) {
		UnityEngine.Debug.LogError("Nearest road for this garage is busy by same vehicle");
	}
	if (garageRoad.roadData.isContainVehicle()) {
		UnityEngine.Debug.LogError("Nearest road for this garage is busy");
	}
	garageRoad.roadData.addVehicleOnRoad(vehicle);
	
	dispatchEvent(new TransportsEvent(TransportsEvent.VEHICLE_RETURNED, vehicle, false, false));
}

/// <summary>
/// Undoes the bookkeeping of startArrivingActionForVehicle: it lowers the arriving count and the
/// garage's on-field count and sets the state back to TRIP_STARTED. updateVehicle can then start
/// the arrival again when the vehicle is next polled.
/// </summary>
public void OnArrivingVehicleInterrupted(VehicleVO vehicle){
    if (vehicle.IsArriving){
        _numArrivingVehicles--;
        vehicle.IsArriving = false;
    }

    if (vehicle.garage != null) {
        vehicle.garage.vehiclesOnField--;
    }

    vehicle.state = VehicleVO.TRIP_STARTED;
}


/// <summary>
/// Moves a vehicle from the reward list to the free list and puts it back in the garage. It clears
/// the popup, the arriving flag, the road tile and the trip, and lowers the on-field count raised
/// when the arrival started. REWARD_COLLECTED is dispatched last.
/// </summary>
public void onRewardCollected(VehicleVO vehicle) {
	int index = _vehiclesWithReward.indexOf(vehicle);
	_vehiclesWithReward.splice(index, 1);
	_freeVehicles.push(vehicle);
	vehicle.state = VehicleVO.IN_GARAGE;
	if (vehicle.vehicleSprite != null) {
		vehicle.vehicleSprite.setStatePopUp(0, 0, 0, null, null);
	}
	
	if (vehicle.IsArriving ){
	    _numArrivingVehicles--;
		vehicle.IsArriving = false;
	}

	if(vehicle.road != null)
		vehicle.road.removeVehicleFromRoad(vehicle);
	if (vehicle.garage != null) {
		vehicle.garage.vehiclesOnField--;
	}
	vehicle.ClearTrip();
	dispatchEvent(new TransportsEvent(TransportsEvent.REWARD_COLLECTED, vehicle, false, false));
}

/// <summary>
/// Cancels the running action and removes the vehicle from all four state lists, so adding it to
/// the free list once at the end leaves no duplicate even if it was already free. It also undoes
/// the arriving count, the road tile and the garage count, and takes the sprite off the field.
/// </summary>
public void CancelTrip(VehicleVO vehicle) {
	if (vehicle.activeAction != null)
		vehicle.activeAction.cancelAction();
	vehicle.activeAction = null;
	_freeVehicles.args.Remove(vehicle);
	_vehiclesWaitingForAction.args.Remove(vehicle);
	_vehiclesOnDuty.args.Remove(vehicle);
	_vehiclesWithReward.args.Remove(vehicle);

	if (vehicle.IsArriving ){
	    _numArrivingVehicles--;
		vehicle.IsArriving = false;
	}
	if(vehicle.road != null)
	vehicle.road.removeVehicleFromRoad(vehicle);
		
	if (vehicle.garage != null) {
		vehicle.garage.vehiclesOnField--;
	}

	if (vehicle.vehicleSprite != null && vehicle.vehicleSprite.parent != null) {
		vehicle.vehicleSprite.parent.removeChild(vehicle.vehicleSprite);
	}
	vehicle.ClearTrip();
	vehicle.state = VehicleVO.IN_GARAGE;
	_freeVehicles.args.Add(vehicle);
    
}
/// <summary>
/// Decides when an on-duty vehicle starts driving home. It also refreshes the vehicle's window
/// progress bar on each poll.
/// </summary>
private void updateVehicle(VehicleVO vehicle) {
	// && binds tighter than ||, so this reads (TRIP_STARTED and timeLeft <= 21) or speedupUsed. A
	// TRIP_STARTED vehicle with timeLeft 21 qualifies and one with 22 does not; a used speedup
	// qualifies in any state.
	if (vehicle.state == VehicleVO.TRIP_STARTED && vehicle.timeLeft <= 21 || vehicle.speedupUsed) {
		// A seaport vehicle waits while another port vehicle is on the field, since the port's
		// count must be 0.
		if (vehicle.garage == null || vehicle.libraryItem.garageType != Garage.SEAPORT || vehicle.garage.vehiclesOnField == 0) {
			// Limited to 5 concurrent arrivals. Vehicles with an action running or a path pending
			// are skipped, so one arrival is not started twice.
			if(_numArrivingVehicles < MAX_ARRIVING_VEHICLES && vehicle.activeAction == null && !vehicle.isWaitingForPath ) {
				startArrivingActionForVehicle(vehicle);
				if (vehicle.speedupUsed) {
					EcoFarm.Game.Facade.UserInterface.FocusOnSpeedUpVehicle(vehicle);
				}
			}
		}
	}
	
	//transport windows:
	if (vehicle.vehiclesWindowItem != null) {
		vehicle.vehiclesWindowItem.FillProgressBar();
	}
}
public Vector<RoadSegmentVO> roadSegments {get{ return _roadSegments; }}
/// <summary>
/// Registers a road tile under its "isoX:isoY" key; a key that already holds a non-null tile is
/// logged and ignored. It links the tile both ways to the road tiles around it on the same mask
/// layer and applies the one-way rule of the main road lanes. When refreshSegment is true, it also
/// files the tile into a segment and retries waiting vehicles.
/// </summary>
public void addRoad(GameFieldObject gameFieldObject, bool refreshSegment = true) {
	string xy = gameFieldObject.isoX + ":" + gameFieldObject.isoY;
	if (_roads.args.ContainsKey(xy) && _roads.args[xy] != null) {
		UnityEngine.Debug.LogError("Road already exists");
		return;
	}
	_roads.args[xy] = gameFieldObject;


	GameFieldObject tmpGFO;
	var mask = gameField.Mask;
	var  gfoLayer = mask.GetObjectLayer(gameFieldObject);
	// Each neighbour is found by looking up the cell just outside the tile. For a 2x2 tile at (0,
	// 0), nn is (-1, -1), ne is (0, -1), nw is (-1, 0), ss is (2, 2), sw is (0, 2), se is (2, 0),
	// ww is (-1, 2) and ee is (2, -1).
	tmpGFO = mask.GetObjectAt(gameFieldObject.isoX-1, gameFieldObject.isoY-1, gfoLayer);
	if (tmpGFO != null && tmpGFO.isRoad) {
		gameFieldObject.roadData.nn = tmpGFO.roadData;
		tmpGFO.roadData.ss = gameFieldObject.roadData;
	}
	tmpGFO = mask.GetObjectAt(gameFieldObject.isoX, gameFieldObject.isoY-1, gfoLayer);
	if (tmpGFO != null && tmpGFO.isRoad) {
		gameFieldObject.roadData.ne = tmpGFO.roadData;
		tmpGFO.roadData.sw = gameFieldObject.roadData;
	}
	tmpGFO = mask.GetObjectAt(gameFieldObject.isoX-1, gameFieldObject.isoY, gfoLayer);
	if (tmpGFO != null && tmpGFO.isRoad) {
		gameFieldObject.roadData.nw = tmpGFO.roadData;
		tmpGFO.roadData.se = gameFieldObject.roadData;
	}
	
	tmpGFO = mask.GetObjectAt(gameFieldObject.isoX + gameFieldObject.isoSizeX, gameFieldObject.isoY + gameFieldObject.isoSizeY, gfoLayer);
	if (tmpGFO != null && tmpGFO.isRoad) {
		gameFieldObject.roadData.ss = tmpGFO.roadData;
		tmpGFO.roadData.nn = gameFieldObject.roadData;
	}
	tmpGFO = mask.GetObjectAt(gameFieldObject.isoX, gameFieldObject.isoY + gameFieldObject.isoSizeY, gfoLayer);
	if (tmpGFO != null && tmpGFO.isRoad) {
		gameFieldObject.roadData.sw = tmpGFO.roadData;
		tmpGFO.roadData.ne = gameFieldObject.roadData;
	}
	tmpGFO = mask.GetObjectAt(gameFieldObject.isoX + gameFieldObject.isoSizeX, gameFieldObject.isoY, gfoLayer);
	if (tmpGFO != null && tmpGFO.isRoad) {
		gameFieldObject.roadData.se = tmpGFO.roadData;
		tmpGFO.roadData.nw = gameFieldObject.roadData;
	}
	
	tmpGFO = mask.GetObjectAt(gameFieldObject.isoX - 1, gameFieldObject.isoY + gameFieldObject.isoSizeY, gfoLayer);
	if (tmpGFO != null && tmpGFO.isRoad) {
		gameFieldObject.roadData.ww = tmpGFO.roadData;
		tmpGFO.roadData.ee = gameFieldObject.roadData;
	}
	tmpGFO = mask.GetObjectAt(gameFieldObject.isoX + gameFieldObject.isoSizeX, gameFieldObject.isoY - 1, gfoLayer);
	if (tmpGFO != null && tmpGFO.isRoad) {
		gameFieldObject.roadData.ee = tmpGFO.roadData;
		tmpGFO.roadData.ww = gameFieldObject.roadData;
	}
	bool existsForbiddenRoadNextToPort = false;
	// A road at x = -2 or x = -8 on the same row lifts the lane rule for this tile.
	if (gameFieldObject.isoX == -4 || gameFieldObject.isoX == -6) {
		tmpGFO = mask.GetObjectAt(-2, gameFieldObject.isoY, gfoLayer);
		if (tmpGFO != null && tmpGFO.isRoad) {
			existsForbiddenRoadNextToPort = true;
		}
		tmpGFO = mask.GetObjectAt(-8, gameFieldObject.isoY, gfoLayer);
		if (tmpGFO != null && tmpGFO.isRoad) {
			existsForbiddenRoadNextToPort = true;
		}
	}
	if (!existsForbiddenRoadNextToPort) {
		// A tile on lane x = -4 outside row 8 is cut from the x = -6 tile beside it, unless it
		// also has a link on its se side, and gets forbiddenDirection 3. Row 8 keeps its links
		// between the lanes.
		if (gameFieldObject.isoX == -4 && gameFieldObject.isoY != 8) {
			if (gameFieldObject.roadData.se == null && gameFieldObject.roadData.nw != null) {
				gameFieldObject.roadData.nw.se = null;
				gameFieldObject.roadData.nw = null;
			}
			gameFieldObject.roadData.forbiddenDirection = 3;
		}
		// Mirror rule for lane x = -6: the link toward x = -4 is cut unless a link on the nw side
		// exists, and forbiddenDirection becomes 1.
		if (gameFieldObject.isoX == -6 && gameFieldObject.isoY != 8) {
			if (gameFieldObject.roadData.nw == null && gameFieldObject.roadData.se != null) {
				gameFieldObject.roadData.se.nw = null;
				gameFieldObject.roadData.se = null;
			
			}
			gameFieldObject.roadData.forbiddenDirection = 1;
		}
		
	}
	
	
	// With refreshSegment false the caller must file the tile into a segment itself, and no retry
	// happens.
	if (refreshSegment) {
		addRoadToSegment(gameFieldObject);
		onAddRoad();
	}
}

/// <summary>
/// Puts a new road tile into the segment it touches. With no neighbouring segment it starts a new
/// one; with one it joins it; with several, the first absorbs the others and the absorbed ones
/// leave _roadSegments. Example: a tile bridging segments A and B makes A.join(B), drops B, then
/// adds the tile to A. Building road connections are re-checked afterwards either way.
/// </summary>
public void addRoadToSegment(GameFieldObject gameFieldObject) {
	RoadSegmentVO segment;
	UnityEngine.Array segments = gameFieldObject.roadData.getConnectedSegments();
	if (segments != null) {
		if (segments.length == 0) {
			segment = new RoadSegmentVO();
			_roadSegments.push(segment);
		} else if (segments.length == 1) {
			segment = segments.args[0] as RoadSegmentVO;
		} else {
			segment = segments.shift() as RoadSegmentVO;
			while (segments.length > 0) {
				RoadSegmentVO anotherSegment = segments.shift() as RoadSegmentVO;
 				segment.join(anotherSegment);
				_roadSegments.splice(_roadSegments.indexOf(anotherSegment), 1);
			}
		}
		segment.addRoad(gameFieldObject);
	}
	checkBuildingsForConnectToMainRoad();
}
public void removeRoadFromSegment(GameFieldObject gameFieldObject) {
	RoadSegmentVO segment = gameFieldObject.roadData.segment;
	if (segment == null) {
		UnityEngine.Debug.LogError("Trying to remove road without segment from segment");
	}

	segment.removeRoad(gameFieldObject);
	// Rebuilds the segment right away from its remaining tiles, then disposes the rebuilder.
	SegmentRebuilder rebuilder = new SegmentRebuilder(segment);
	rebuilder.start();
	rebuilder.kill();

	// An empty segment is dropped from the list; non-empty ones stay.
	if (segment.length == 0) {
		_roadSegments.splice(_roadSegments.indexOf(segment), 1);
	}
	checkBuildingsForConnectToMainRoad();
}

/// <summary>
/// Re-runs the road check for every field child that has buildingData, so connections follow any
/// change to the road network.
/// </summary>
private void checkBuildingsForConnectToMainRoad() {
	Vector<GameFieldObject> children = gameField.children;
	for (int i = 0; i < children.length; i++) {
		if (children.args[i].buildingData == null) {
			continue;
		}
		gameField.checkBuildingForRoads(children.args[i]);
	}
}

/// <summary>
/// Unregisters a road tile by nulling its key and clearing the links between it and each
/// neighbouring road tile. For tiles at x = -8 or -2 it also restores the cut between the main
/// lanes. If the tile was in a segment, it leaves it and cached paths are reset, but waiting
/// vehicles are not retried here.
/// </summary>
public void removeRoad(GameFieldObject gameFieldObject, bool recursive = false) {
	string xy = gameFieldObject.isoX + ":" + gameFieldObject.isoY;
	if (!_roads.args.ContainsKey(xy)) {
		UnityEngine.Debug.LogError("Road not exists");
	}
	_roads.args[xy] = null;

	GameFieldObject tmpGFO;
	var mask = gameField.Mask;
	var  gfoLayer = mask.GetObjectLayer(gameFieldObject);

	tmpGFO = mask.GetObjectAt(gameFieldObject.isoX - 1, gameFieldObject.isoY - 1, gfoLayer);
	if (tmpGFO != null && tmpGFO.isRoad) {
		gameFieldObject.roadData.nn = null;
		tmpGFO.roadData.ss = null;
	}
	tmpGFO = mask.GetObjectAt(gameFieldObject.isoX, gameFieldObject.isoY - 1, gfoLayer);
	if (tmpGFO != null && tmpGFO.isRoad) {
		gameFieldObject.roadData.ne = null;
		tmpGFO.roadData.sw = null;
	}
	tmpGFO = mask.GetObjectAt(gameFieldObject.isoX - 1, gameFieldObject.isoY, gfoLayer);
	if (tmpGFO != null && tmpGFO.isRoad) {
		gameFieldObject.roadData.nw = null;
		tmpGFO.roadData.se = null;
	}
	
	tmpGFO = mask.GetObjectAt(gameFieldObject.isoX + gameFieldObject.isoSizeX, gameFieldObject.isoY + gameFieldObject.isoSizeY, gfoLayer);
	if (tmpGFO != null && tmpGFO.isRoad) {
		gameFieldObject.roadData.ss = null;
		tmpGFO.roadData.nn = null;
	}
	tmpGFO = mask.GetObjectAt(gameFieldObject.isoX, gameFieldObject.isoY + gameFieldObject.isoSizeY, gfoLayer);
	if (tmpGFO != null && tmpGFO.isRoad) {
		gameFieldObject.roadData.sw = null;
		tmpGFO.roadData.ne = null;
	}
	tmpGFO = mask.GetObjectAt(gameFieldObject.isoX + gameFieldObject.isoSizeX, gameFieldObject.isoY, gfoLayer);
	if (tmpGFO != null && tmpGFO.isRoad) {
		gameFieldObject.roadData.se = null;
		tmpGFO.roadData.nw = null;
	}
	
	tmpGFO = mask.GetObjectAt(gameFieldObject.isoX - 1, gameFieldObject.isoY + gameFieldObject.isoSizeY, gfoLayer);
	if (tmpGFO != null && tmpGFO.isRoad) {
		gameFieldObject.roadData.ww = null;
		tmpGFO.roadData.ee = null;
	}
	tmpGFO = mask.GetObjectAt(gameFieldObject.isoX + gameFieldObject.isoSizeX, gameFieldObject.isoY - 1, gfoLayer);
	if (tmpGFO != null && tmpGFO.isRoad) {
		gameFieldObject.roadData.ee = null;
		tmpGFO.roadData.ww = null;
	}

	// Removing the x = -8 road while no road remains at x = -2 cuts the x = -4 tile's nw link
	// again, putting back the separation that addRoad applies.
	if (gameFieldObject.isoX == -8) {
		tmpGFO = mask.GetObjectAt(-2, gameFieldObject.isoY, gfoLayer);
		if (tmpGFO == null || !tmpGFO.isRoad) {
			tmpGFO = mask.GetObjectAt(-4, gameFieldObject.isoY, gfoLayer);
			if (tmpGFO != null && tmpGFO.isRoad) {
				if (tmpGFO.roadData.nw != null) {
					tmpGFO.roadData.nw.se = null;
					tmpGFO.roadData.nw = null;
					tmpGFO.roadData.updateRoadsAround(false);
				}
			}
		}
	}
	// Mirror case: removing the x = -2 road while none remains at x = -8 cuts the x = -6 tile's se
	// link.
	if (gameFieldObject.isoX == -2) {
		tmpGFO = mask.GetObjectAt(-8, gameFieldObject.isoY, gfoLayer);
		if (tmpGFO == null || !tmpGFO.isRoad) {
			tmpGFO = mask.GetObjectAt(-6, gameFieldObject.isoY, gfoLayer);
			if (tmpGFO != null && tmpGFO.isRoad) {
				if (tmpGFO.roadData.se != null) {
					tmpGFO.roadData.se.nw = null;
					tmpGFO.roadData.se = null;
					tmpGFO.roadData.updateRoadsAround(false);
				}
			}
		}
	}
	
	if (gameFieldObject.roadData.segment != null) {
		removeRoadFromSegment(gameFieldObject);
		_pathsPool.reset();
	}
}

/// <summary>
/// Runs after any road change once initialized. It drops cached paths, then starts the matching
/// action for each vehicle that is waiting for a path and has no action: arrival for on-duty
/// vehicles, departure for waiting ones, the buying animation for bought ones.
/// </summary>
public void onAddRoad() {
	if (!_initialized) {
		return;
	}
	_pathsPool.reset();
	
	for(int i = _vehiclesOnDuty.length-1; i >= 0; i--) {
		if (_vehiclesOnDuty.args[i].isWaitingForPath && _vehiclesOnDuty.args[i].activeAction == null) {
			startArrivingActionForVehicle(_vehiclesOnDuty.args[i]);
		}
	}
	for(int i = _vehiclesWaitingForAction.length-1; i >= 0; i--) {
		if (_vehiclesWaitingForAction.args[i].isWaitingForPath && _vehiclesWaitingForAction.args[i].activeAction == null) {
			startDepartureActionForVehicle(_vehiclesWaitingForAction.args[i]);
		}
	}
	// Walking backwards keeps indices valid when a start removes an entry; for example, a buying
	// vehicle whose roads are missing is spliced out right away.
	for(int i = _buyingVehicles.length-1; i >= 0; i--) {
		if (_buyingVehicles.args[i].isWaitingForPath && _buyingVehicles.args[i].activeAction == null) {
			startBuyingAnimationActionForVehicle(_buyingVehicles.args[i]);
		}
	}
}

/// <summary>
/// Records a vehicle, files it into a state list by its state and attaches it to the garage of its
/// modifier type if both exist. VEHICLE_GO_ON_DUTY is dispatched for vehicles already travelling.
/// Every state not handled below, such as READY_TO_START_TRIP, goes to the waiting-for-action list.
/// </summary>
public void addVehicle(VehicleVO vehicle) {
	
	_vehicles.push(vehicle);
	
	vehicle.libraryItem.registerLink(vehicle);
	
	if (vehicle.state == VehicleVO.IN_GARAGE) {
		_freeVehicles.push(vehicle);
	}
	else if (vehicle.state == VehicleVO.TRIP_STARTED || vehicle.state == VehicleVO.MISSION_FINAL_PART_STARTED || vehicle.state == VehicleVO.MISSION_INITIAL_PART_STARTED) {
		_vehiclesOnDuty.push(vehicle);
		dispatchEvent(new TransportsEvent(TransportsEvent.VEHICLE_GO_ON_DUTY, vehicle, false, false));
	}
	else if(vehicle.state == VehicleVO.TRIP_COMPLETED) {
		_vehiclesWithReward.push(vehicle);
	}
	else if(vehicle.state == VehicleVO.BOUGHT) {
		_buyingVehicles.push(vehicle);
	}
	else {
		_vehiclesWaitingForAction.push(vehicle);
	}
	
	if (vehicle.libraryItem.modifierData != null) {
		Garage garage = getGarageByType(vehicle.libraryItem.modifierData.garageType);
		if (garage != null) {
			garage.addVehicle(vehicle);
		}
	}
	// Count of vehicles of this library item. onBuyingVehicleArrivedFinish treats a count of 1 as
	// the first vehicle of that type.
	vehicle.libraryItem.counter++;
}
/// <summary>
/// Removes the vehicle from the master list, from every state list where it appears and from its
/// garage, lowers the type counter and kills the vehicle.
/// </summary>
public void removeVehicle(VehicleVO vehicle) {
	vehicle.libraryItem.unregisterLink(vehicle);
	
	int index = _vehicles.indexOf(vehicle);
	if (index >= 0) {
		_vehicles.splice(index, 1);
	}
	index = _vehiclesOnDuty.indexOf(vehicle);
	if (index >= 0) {
		_vehiclesOnDuty.splice(index, 1);
	}
	index = _freeVehicles.indexOf(vehicle);
	if (index >= 0) {
		_freeVehicles.splice(index, 1);
	}
	index = _vehiclesWithReward.indexOf(vehicle);
	if (index >= 0) {
		_vehiclesWithReward.splice(index, 1);
	}
	index = _vehiclesWaitingForAction.indexOf(vehicle);
	if (index >= 0) {
		_vehiclesWaitingForAction.splice(index, 1);
	}
	index = _buyingVehicles.indexOf(vehicle);
	if (index >= 0) {
		_buyingVehicles.splice(index, 1);
	}
	Garage garage = getGarageByType(vehicle.libraryItem.modifierData.garageType);
	if (garage != null) {
		garage.removeVehicle(vehicle);
	}

	vehicle.libraryItem.counter--;
	vehicle.kill();
}
/// <summary>
/// Picks the building that owns a vehicle. An explicit GarageId wins. Otherwise the vehicle's index
/// in its garage's list is matched to buildings by running capacity. Example: capacities 2 and 3,
/// index 3: after the first building the total is 2 (not &gt; 3), after the second it is 5 &gt; 3,
/// so the second building is chosen.
/// </summary>
public GameFieldObject getGarageForVehicle(VehicleVO vehicle) {
	if (vehicle.GarageId > 0)
	return gameField.getObjectByObjectId(vehicle.GarageId);
	
	Garage garage = vehicle.garage;
	if (garage == null)
	return null;
	
	
	int capacity = 0;
	int index = garage.vehicles.indexOf(vehicle);
	int length = garage.buildingFieldObjects.length;
	for (int i = 0; i < length; i++) {
		LibraryItemModifierData data = garage.buildingFieldObjects.args[i].libraryItem.modifierData;
		capacity += data.capacity;
		
		if(capacity > index) {
			return garage.buildingFieldObjects.args[i];
		}
	}
	// An index beyond the total capacity falls back to a random building of the garage; a garage
	// without buildings gives null.
	if (garage.buildingFieldObjects.length > 0) {
		var t = UnityEngine.Random.Range(0, length);
		return garage.buildingFieldObjects.args[t];
	} else {
		return null;
	}
}
/// <summary>
/// Returns the vehicles assigned to one garage building, using the same capacity layout as
/// getGarageForVehicle. Example: capacities 2 and 3 with 4 vehicles; for the second building start
/// is 2 and end is min(4, 5) = 4, giving vehicles 2 and 3. A building not in the garage's list
/// yields an empty list.
/// </summary>
public List<VehicleVO> getVehiclesInGarage(GameFieldObject gameFieldObject) {
	List<VehicleVO> vehicles = new List<VehicleVO>();
	Garage garage = getGarageByType(gameFieldObject.libraryItem.modifierData.garageType);
	
	if (garage != null) {
		// School garages return every vehicle of the garage, whichever building is asked about.
		if (garage.garageType == Garage.SCHOOL) {
			vehicles.AddRange(garage.vehicles.args);
			return vehicles;
		} else {
			int capacity = 0;
			int gameFieldObjectIdx = garage.buildingFieldObjects.indexOf(gameFieldObject);
			if (gameFieldObjectIdx >= 0) {
				foreach(GameFieldObject o in garage.buildingFieldObjects.args) {
					if (o == gameFieldObject) {
						int start = capacity;
						int end = UnityEngine.Mathf.Min(garage.vehicles.length, start + o.libraryItem.modifierData.capacity);
						for (int j = start; j < end; j++) {
							vehicles.Add(garage.vehicles.args[j]);
						}
						break;
					}
					capacity += o.libraryItem.modifierData.capacity;
				}
			}
		}
	}
	return vehicles;
}
/// <summary>
/// Maps a garage type constant to the matching PlayerSelf garage; any other value returns null.
/// </summary>
public Garage getGarageByType(int garageType) {
	flash.utils.Logger.Instance.LogNotCompleteFunction();

	Garage garage = null;
	switch (garageType) {
	case Garage.CITY:
		garage = GameController.instance.playerSelf.garage;
		break;
	case Garage.POLICE:
		garage = GameController.instance.playerSelf.policeDepartment;
		break;
	case Garage.AMBULANCE:
		garage = GameController.instance.playerSelf.ambulance;
		break;
	case Garage.FIRE:
		garage = GameController.instance.playerSelf.fireDepartment;
			break;
	case Garage.TAXI:
		garage = GameController.instance.playerSelf.taxiStation;
			break;
	case Garage.AIRPORT:
		garage = GameController.instance.playerSelf.terminal;
			break;
	case Garage.SCHOOL:
		garage = GameController.instance.playerSelf.school;
			break;
	case Garage.SEAPORT:
		garage = GameController.instance.playerSelf.port;
		break;
	}
	
	return garage;
}
/// <summary>
/// Finds a road_2x2 tile touching the object, trying the right edge, then the bottom, top and left
/// edges, every 2 cells, and stops at the first hit. Example: a 4x4 building at (0, 0) first checks
/// (4, 0) and (4, 2). A road tile returns itself, and null means no road touches the object.
/// </summary>
public GameFieldObject getNearestRoad (GameFieldObject gameFieldObject) {
	GameFieldObject arroundGFO;
	IGameFieldMask mask = gameField.Mask;
	
	arroundGFO = null;
	if (gameFieldObject.libraryItem.id == "road_2x2") {
		arroundGFO = gameFieldObject;
	} else {
		for (int i = 0; i <= gameFieldObject.isoSizeY - 2 && arroundGFO == null; i += 2) {
			arroundGFO = mask.GetObjectAt(gameFieldObject.isoX + gameFieldObject.isoSizeX, gameFieldObject.isoY + i, GameFieldLayer.Default);
			if (arroundGFO != null && arroundGFO.libraryItem.id != "road_2x2") {
				arroundGFO = null;
			}
		}
		for (int j = 0; j <= gameFieldObject.isoSizeX - 2 && arroundGFO == null; j += 2) {
			arroundGFO = mask.GetObjectAt(gameFieldObject.isoX + j, gameFieldObject.isoY + gameFieldObject.isoSizeY, GameFieldLayer.Default);
			if (arroundGFO != null && arroundGFO.libraryItem.id != "road_2x2") {
				arroundGFO = null;
			}
		}
		for (int k = 0; k <= gameFieldObject.isoSizeX - 2 && arroundGFO == null; k += 2) {
			arroundGFO = mask.GetObjectAt(gameFieldObject.isoX + k, gameFieldObject.isoY - 1, GameFieldLayer.Default);
			if (arroundGFO != null && arroundGFO.libraryItem.id != "road_2x2") {
				arroundGFO = null;
			}
		}
		for (int n = 0; n <= gameFieldObject.isoSizeY - 2 && arroundGFO == null; n += 2) {
			arroundGFO = mask.GetObjectAt(gameFieldObject.isoX - 1, gameFieldObject.isoY + n, GameFieldLayer.Default);
			if (arroundGFO != null && arroundGFO.libraryItem.id != "road_2x2") {
				arroundGFO = null;
			}
		}
	}
	
	return arroundGFO;
}
/// <summary>
/// Collects every road_2x2 tile along the object's right edge only, stepping 2 cells. The set drops
/// duplicates when one tile covers two probed cells.
/// </summary>
public HashSet<GameFieldObject> getNearestSeaRoads(GameFieldObject gameFieldObject) {
	HashSet<GameFieldObject> seaRoads = new HashSet<GameFieldObject>();
	IGameFieldMask mask = gameField.Mask;
	if (gameFieldObject.libraryItem.id == "road_2x2") {
		seaRoads.Add(gameFieldObject);
	} else {
		for (int i = 0; i <= gameFieldObject.isoSizeY - 2; i += 2) {
			GameFieldObject sea = mask.GetObjectAt(gameFieldObject.isoX + gameFieldObject.isoSizeX, gameFieldObject.isoY + i, GameFieldLayer.Default);
			if (sea != null && sea.libraryItem.id == "road_2x2") {
				seaRoads.Add(sea);
			}
		}
	}
	return seaRoads;
}
/// <summary>
/// Direction 1 gives (-6, 28) and direction 2 gives (-4, -16); 0 picks one at random.
/// </summary>
public GameFieldObject getRoadOfDeparture(int dirIdx = 0) {
	dirIdx = dirIdx != 0 ? dirIdx : (int) UnityEngine.Mathf.Ceil(UnityEngine.Random.value * 2);
	int x = dirIdx == 1 ? MAIN_ROAD_1_X : MAIN_ROAD_2_X;
	int y = dirIdx == 1 ? MAIN_ROAD_DIR_1_Y : MAIN_ROAD_DIR_2_Y;
	return gameField.Mask.GetObjectAt(x, y, GameFieldLayer.Default);
}
/// <summary>
/// Direction 1 gives (-4, 28) and direction 2 gives (-6, -16). Pairing arrival 1 with departure 2
/// keeps a vehicle on one lane from one end to the other.
/// </summary>
public GameFieldObject getRoadOfArrival(int dirIdx = 0) {
	dirIdx = dirIdx != 0 ? dirIdx : (int) UnityEngine.Mathf.Ceil(UnityEngine.Random.value * 2);
	int x = dirIdx == 1 ? MAIN_ROAD_2_X : MAIN_ROAD_1_X;
	int y = dirIdx == 1 ? MAIN_ROAD_DIR_1_Y : MAIN_ROAD_DIR_2_Y;
	return gameField.Mask.GetObjectAt(x, y, GameFieldLayer.Default);
}
/// <summary>
/// Seaport vehicles of a registered port start from the far end of its lane; others enter at the
/// main-road end chosen by the vehicle's direction index.
/// </summary>
public GameFieldObject getStartRoadOfArrival (VehicleVO vehicle, GameFieldObject garage) {
	if (_garageDict.ContainsKey(garage) && vehicle.libraryItem.garageType == Garage.SEAPORT) {
		return (_garageDict[garage] as GarageData).seaRoadAway;
	}
	return getRoadOfArrival(vehicle.getRoadDirectionIdx(false));
}
/// <summary>
/// A seaport lane's far end is both the start of arrivals and the finish of departures.
/// </summary>
public GameFieldObject getFinishRoadOfDeparture (VehicleVO vehicle, GameFieldObject garage) {
	if (_garageDict.ContainsKey(garage) && vehicle.libraryItem.garageType == Garage.SEAPORT) {
		return (_garageDict[garage] as GarageData).seaRoadAway;
	}
	return getRoadOfDeparture(vehicle.getRoadDirectionIdx(false));
}
/// <summary>
/// Non-seaport garages need a road joined to the main road; without one this returns null and trips
/// cannot start or end there.
/// </summary>
public GameFieldObject getRoadNearGarage(VehicleVO vehicle, GameFieldObject garage) {
	if (_garageDict.ContainsKey(garage) && vehicle.libraryItem.garageType == Garage.SEAPORT) {
		return (_garageDict[garage] as GarageData).seaRoadNearGarage;
	}
	if (garage.buildingData.nearestRoadConnectedToMain != null) {
		return garage.buildingData.nearestRoadConnectedToMain.gameFieldObject;
	}
	return null;
}
/// <summary>
/// Missing tiles or road data answer the callback with null at once. Otherwise the search is handed
/// to the path pool, which fixedUpdate advances and onAddRoad and removeRoad reset.
/// </summary>
public void findPathByTwoRoads(GameFieldObject startRoad, GameFieldObject finishRoad, PathsPool.pathVOCallback callback, 
									   int maxPathLength = 30, bool fromFinish = false) {
	
	if (startRoad == null || finishRoad == null || startRoad.roadData == null || finishRoad.roadData == null) {
		callback(null);
		return;
	}
	_pathsPool.findPath(gameField, startRoad, finishRoad, callback, maxPathLength, fromFinish);
}
/// <summary>
/// Queues a pathfinding step followed by a departure animation, from the tile the vehicle is parked
/// on to the departure end for its garage. isWaitingForPath is set before queueing, so onAddRoad
/// can restart the departure if it is still set with no action after a road change.
/// </summary>
public void startDepartureActionForVehicle(VehicleVO vehicle) {
	flash.utils.Logger.Instance.LogNotCompleteFunction();

	GameFieldObject garage = getGarageForVehicle(vehicle);
	if (garage == null) {
		UnityEngine.Debug.LogError("Garage for vehicle not found");
	}
	GameFieldObject roadFinish = getFinishRoadOfDeparture(vehicle, garage);
	if ( roadFinish == null) {
		Debug.instance.writeLog("Finish road not found");
	}
	GameFieldObject roadStart = null;
	if(vehicle.road != null){
	    roadStart = vehicle.road.gameFieldObject;
	}
	else{
		Debug.instance.writeLog("Start road not found");
	} 
	vehicle.isWaitingForPath = true;
	vehicle.vehicleSprite.setStatePopUp(0, 0, 0, null, null);
	ComplexAction departure = new ComplexAction();
	ActionVehiclePathfinding pathFinding = new ActionVehiclePathfinding(vehicle, roadStart, roadFinish);
	departure.addAction(pathFinding);
	departure.addAction(new ActionDepartureVehicleAnimation(vehicle, pathFinding));
	ActionManager.instance.startAction(departure, BigFarmGlobals.TRANSPORT_ANIMATION_QUEUE); 	
}
/// <summary>
/// Queues a pathfinding step followed by an arrival animation, from the arrival start to the road
/// next to the vehicle's garage. The waiting flag is set first, so a vehicle that returns early
/// without a garage or road stays flagged and is retried by onAddRoad on the next road change.
/// </summary>
public void startArrivingActionForVehicle(VehicleVO vehicle) {
	vehicle.isWaitingForPath = true;
	GameFieldObject garage = getGarageForVehicle(vehicle);
	if (garage == null) {
		UnityEngine.Debug.LogErrorFormat("Garage not found for vehicle {0} ({1})", vehicle.vehicleId, vehicle.libraryItem.id);
		return;
	}
	GameFieldObject roadFinish = getRoadNearGarage(vehicle, garage);
	if (roadFinish == null) {
		UnityEngine.Debug.LogErrorFormat("Finish road not found for vehicle {0} ({1})", vehicle.vehicleId, vehicle.libraryItem.id);
		return;
	}

	GameFieldObject roadStart = getStartRoadOfArrival(vehicle, garage);
	if (roadStart == null) {
		UnityEngine.Debug.LogErrorFormat("Start road not found for vehicle {0} ({1})", vehicle.vehicleId, vehicle.libraryItem.id);
	}

	// Path length is limited by the remaining time: timeLeft 12.7 gives floor(12.7) - 1 = 11
	// steps. With no time left the limit is 30.
	int maxLength = vehicle.timeLeft > 0 ? (int) UnityEngine.Mathf.Floor((float) vehicle.timeLeft)-1 : 30;
    
	// These increments are undone by onRewardCollected, OnArrivingVehicleInterrupted or
	// CancelTrip.
	if (vehicle.garage != null) {
	    vehicle.garage.vehiclesOnField++;
	}
    
	_numArrivingVehicles++;
	vehicle.IsArriving = true;
    
	ComplexAction arrival = new ComplexAction();
	ActionVehiclePathfinding pathFinding = new ActionVehiclePathfinding(vehicle, roadStart, roadFinish, maxLength, true);
	arrival.addAction(pathFinding);
	var animationDuration = 1;
	arrival.addAction(new ActionArrivalVehicleAnimation(vehicle, garage, pathFinding, animationDuration));
	ActionManager.instance.startAction(arrival, BigFarmGlobals.TRANSPORT_ANIMATION_QUEUE);
}
/// <summary>
/// Animates a bought vehicle from the arrival start to the road next to its garage. If either tile
/// is missing, the animation is skipped and the vehicle goes straight to the garage through
/// onBuyingVehicleArrivedFinish.
/// </summary>
public void startBuyingAnimationActionForVehicle(VehicleVO vehicle) {
	vehicle.isWaitingForPath = true;
	int type = vehicle.libraryItem.modifierData.garageType;
	Garage garage = getGarageByType(type);
	if (garage == null) {
		UnityEngine.Debug.LogError("Vehicle does not belong to any garage");		
	}

	
	
	vehicle.state = VehicleVO.BOUGHT;
	
	// Vehicles not yet tracked in _vehicles are added through the game facade before their garage
	// is looked up.
	if(_vehicles.indexOf(vehicle) == -1)
		EcoFarm.Game.Facade.TransportManager.AddVehicle(vehicle);

	var garageGFO = getGarageForVehicle(vehicle);
	GameFieldObject roadStart = getStartRoadOfArrival(vehicle, garageGFO);
	GameFieldObject roadFinish = getRoadNearGarage(vehicle, garageGFO);
	if (roadStart == null) {
		Debug.instance.writeLog("Start road not found");
	}
	if (roadFinish == null) {
		Debug.instance.writeLog("Finish road not found");
	}
	
	
	
	// Counted as arriving, like a trip arrival; onBuyingVehicleArrivedFinish undoes it.
	_numArrivingVehicles++;
	vehicle.IsArriving = true;
	
	if (roadStart == null || roadFinish == null) {
		vehicle.isWaitingForPath = false;
		onBuyingVehicleArrivedFinish(vehicle);
	} else {
		ComplexAction arrival = new ComplexAction();
		// Path length is limited to MAX_ARRIVING_VEHICLES + 1 = 6 steps.
		ActionVehiclePathfinding pathAction = new ActionVehiclePathfinding(vehicle, roadStart, roadFinish, MAX_ARRIVING_VEHICLES+1, true);
		arrival.addAction(pathAction);
		arrival.addAction(new ActionBuyingVehicleAnimation(vehicle, garageGFO, pathAction));
		ActionManager.instance.startAction(arrival, BigFarmGlobals.TRANSPORT_ANIMATION_QUEUE);
	}
}
/// <summary>
/// Moves a bought vehicle from the buying list to the free list, puts it in the garage, takes its
/// sprite off the field and clears the arriving flag. The first vehicle of its type, once the
/// tutorial is complete, plays a sound and opens the new-vehicle window.
/// </summary>
public void onBuyingVehicleArrivedFinish(VehicleVO vehicle) {
	Debug.Log("Arrived finish");
	int index = _buyingVehicles.indexOf(vehicle);
	// A failing splice is rethrown with the index, the list size and the original exception
	// details attached.
	try {
		_buyingVehicles.splice(index, 1);
	} catch(Exception e) {
		throw new Exception("onBuyingVehicleArrivedFinish Exception" +
			"\nIndex:" +  index +
			"\n_buyingVehicles count:" + _buyingVehicles.length +
			"\nStart time: " + UnityEngine.Time.realtimeSinceStartup +
			"\nUserId: " + UnityEngine.PlayerPrefs.GetString("uid") +
			"\n"+ e.Message + 
			"\n"+ e.StackTrace + 
			"\n"+ e.Source);
	}
	_freeVehicles.push(vehicle);
	vehicle.state = VehicleVO.IN_GARAGE;
	if (vehicle.vehicleSprite != null && vehicle.vehicleSprite.parent != null) {
		vehicle.vehicleSprite.setStatePopUp(0, 0, 0, null, null);
		vehicle.vehicleSprite.parent.removeChild(vehicle.vehicleSprite);
	}

	if (vehicle.IsArriving ){
		_numArrivingVehicles--;
		vehicle.IsArriving = false;
	}
	if (vehicle.libraryItem.counter == 1 && MissionManager.instance.tutorialComplete) {
		BigFarmSounds.instance.playGrandOpen();
        BigFarmGUI.instance.openNewVehicleWindow(vehicle.libraryItem, true, true);
	}
}

/// <summary>
/// Prepares a free vehicle for a trip by parking it on the road next to its garage in
/// READY_TO_START_TRIP. It returns false when the garage, a free road tile next to it or the
/// departure end is missing. With interactive set, those failures also close the window, stop an
/// obligatory tutorial and show the reason.
/// </summary>
public bool sendVehicle(VehicleVO vehicle, TripVO trip, bool interactive = false) {
	if (vehicle.state != VehicleVO.IN_GARAGE) {
		UnityEngine.Debug.LogError("Invalid vehicle state");
	}
	GameFieldObject garage;
	// Recipe trips carry their own building; other trips use the garage chosen by
	// getGarageForVehicle.
	EcoFarm.Data.TripRecipeAdapter recipe = trip as EcoFarm.Data.TripRecipeAdapter;
	if (recipe != null) {
		garage = recipe.GameFieldObject;
	} else {
		garage = getGarageForVehicle(vehicle);	
	}
	if (garage == null) {
		UnityEngine.Debug.LogErrorFormat("Garage not found for vehicle {0} ({1})", vehicle.vehicleId, vehicle.libraryItem.id);
		return false;
	}
	GameFieldObject roadNearGarege = getRoadNearGarage(vehicle, garage);
	if (roadNearGarege == null || roadNearGarege.roadData.isContainVehicle()) {
		if (interactive) {
			EcoFarm.Game.Facade.UserInterface.TutorialArrow.Kill();
			if (TutorialManager.instance.isCurrTutorialObligatory()) {
				TutorialManager.instance.abortCurrentTutorialEvents();
			}
			EcoFarm.Game.Facade.WindowsManager.CloseWindow();
			BigFarmSounds.instance.playFaFa();
			if (roadNearGarege == null) {
				BigFarmGUI.instance.openMessageWindow("", BigFarmTexts.TXT_PATH_NOT_FOUND, NPC.TRUCKER, true
				                                      , delegate() { BigFarmGUI.instance.showHelpArrowOnFieldObject(null, garage, false);});
			} else {
				BigFarmGUI.instance.openMessageWindow("", BigFarmTexts.TXT_NO_ENOUGH_SPACE_NEAR_THE_GARAGE, NPC.TRUCKER, true
				                                      , delegate() { TutorialManager.instance.showVehicleNearGarage(garage, null); });
			}
		}
		return false;
	} else {
		GameFieldObject finishRoad = getFinishRoadOfDeparture(vehicle, garage);
		if (finishRoad == null) {
			if (interactive) {
				if (TutorialManager.instance.isCurrTutorialObligatory()) {
					TutorialManager.instance.abortCurrentTutorialEvents();
				}
				BigFarmSounds.instance.playFaFa();
				EcoFarm.Game.Facade.WindowsManager.CloseWindow();
				BigFarmGUI.instance.openMessageWindow("", BigFarmTexts.TXT_PATH_NOT_FOUND, NPC.TRUCKER, true);
				BigFarmGUI.instance.showHelpArrowOnFieldObject(null, garage, false);
				GameController.instance.viewPort.smoothTransitionCenterViewPortOn(garage.isoX, garage.isoY, false, null, 20);
			}
			return false;
		}
		
		vehicle.initializeSprite();
		// Faces the sprite along the tile's links. When links exist on both axes, the second check
		// runs last and direction 3 wins.
		if (roadNearGarege.roadData.nw != null || roadNearGarege.roadData.se != null) {
			vehicle.vehicleSprite.direction = 0;
		}
		if (roadNearGarege.roadData.ne != null || roadNearGarege.roadData.sw != null) {
			vehicle.vehicleSprite.direction = 3;
		}
		roadNearGarege.addChild(vehicle.vehicleSprite);
		roadNearGarege.roadData.addVehicleOnRoad(vehicle);
		if (recipe != null) {
			vehicle.SetTripWithRecipe(garage.objectId, recipe.Recipe.Id, recipe.DynamicType, recipe.DynamicCount);
		} else {
			// The trip must be in the vehicle type's own list, because its index there is stored
			// as the cargo index.
			int tripIdx = vehicle.libraryItem.carData.availableTrips.indexOf(trip);
			if (tripIdx < 0) {
				UnityEngine.Debug.LogError("Vehicle wrong trip");
			}
			vehicle.SetTripWithCargoIndex(0, tripIdx);
		}
		// Moves the vehicle from free to waiting before changing its state, then hands it to the
		// game controller for fueling.
		setVehicleWaitingForAction(vehicle);
		vehicle.state = VehicleVO.READY_TO_START_TRIP;
		GameController.instance.onVehicleReadyForFueling(vehicle);
	}
		
	return true;
}
/// <summary>
/// Moves a vehicle from the free list to the waiting-for-action list; the caller must make sure it
/// is in the free list.
/// </summary>
public void setVehicleWaitingForAction(VehicleVO vehicle) {
	int index = _freeVehicles.indexOf(vehicle);
	_freeVehicles.splice(index, 1);
	_vehiclesWaitingForAction.push(vehicle);
}
public Vector<VehicleVO> getVehiclesWaitingForActions() {
	return _vehiclesWaitingForAction;
}
/// <summary>
/// Moves a vehicle from waiting to on duty, after which fixedUpdate polls it for arrival, and
/// dispatches VEHICLE_GO_ON_DUTY.
/// </summary>
public void setVehicleOnDuty(VehicleVO vehicle) {
	int index = _vehiclesWaitingForAction.indexOf(vehicle);
	_vehiclesWaitingForAction.splice(index, 1);
	_vehiclesOnDuty.push(vehicle);
	dispatchEvent(new TransportsEvent(TransportsEvent.VEHICLE_GO_ON_DUTY, vehicle));
}
public Vector<VehicleVO> getVehiclesOnDuty() {
	return _vehiclesOnDuty;
}
public Vector<VehicleVO> getVehiclesWithReward() {
	return _vehiclesWithReward;
}
/// <summary>
/// Sets the same highlight flag on every road segment.
/// </summary>
public void highlightRoadSegments(bool value) {
	int len = _roadSegments.length;
	
	for (int i = 0; i < len; i++) {
		RoadSegmentVO segVO = _roadSegments.args[i];
		segVO.highlighted = value;
	}
}
/// <summary>
/// Pausing stops fixedUpdate and pauses the transport animation queue together. Setting the current
/// value again does nothing.
/// </summary>
public bool pause {
	get {
		return _paused;
	}
	set {
		if (value == _paused) {
			return;
		}
		_paused = value;
		ActionManager.instance.setPauseQueue(BigFarmGlobals.TRANSPORT_ANIMATION_QUEUE, _paused);
	}
}
/// <summary>
/// Destroys the helper GameObject made in the constructor; a second call finds it null and does
/// nothing.
/// </summary>
public void destroy() {
	if (_transManager) {
		UnityEngine.Object.Destroy(_transManager);
		_transManager = null;
	}
}
		
		
/// <summary>
/// Returns the first vehicle with a trip whose reward list contains the bonus item, skipping
/// vehicles without a trip. Returns null when none matches.
/// </summary>
public static VehicleVO getVehiclesWithActiveBonusFromArray(Vector<VehicleVO> vehicles, string bonusId) {
	foreach(VehicleVO vehicle in vehicles.args) {
		if (vehicle.Trip == null) {
			continue;
		}
		foreach(PriceVO p in vehicle.Trip.reward.args) {
			if (p.item == bonusId) {
				return vehicle;
			}
		}
	}
	return null;
}
/// <summary>
/// An empty list gives null without scanning; the same holds for the two lookups below.
/// </summary>
public static VehicleVO getVehicleWithActiveBonusWaitingForAction(string bonusId) {
	return instance.getVehiclesWaitingForActions().length > 0 ? getVehiclesWithActiveBonusFromArray(instance.getVehiclesWaitingForActions(), bonusId) : null;
}
public static VehicleVO getVehicleWithActiveBonusOnDuty(string bonusId) {
	return instance.getVehiclesOnDuty().length > 0 ? getVehiclesWithActiveBonusFromArray(instance.getVehiclesOnDuty(), bonusId) : null;
}
public static VehicleVO getVehicleWithActiveBonusWithReward(string bonusId) {
	return instance.getVehiclesWithReward().length > 0 ? getVehiclesWithActiveBonusFromArray(instance.getVehiclesWithReward(), bonusId) : null;
}
/// <summary>
/// Returns the first non-special vehicle whose main cargo id matches, or null.
/// </summary>
public static VehicleVO getVehicleWithCargoFromArray(List<VehicleVO> vehicles, string cargoId) {
	foreach(VehicleVO vehicle in vehicles) {
		if (vehicle.IsSpecial) {
			continue;
		}
		if (vehicle.MainCargoLibraryItemId == cargoId) {
			return vehicle;
		}
	}
	return null;
}
public static VehicleVO getVehicleWithCargoWaitingForAction(string cargoId) {
	return getVehicleWithCargoFromArray(instance.getVehiclesWaitingForActions().args, cargoId);
}
public static VehicleVO getVehicleWithCargoOnDuty(string cargoId) {
	return getVehicleWithCargoFromArray(instance.getVehiclesOnDuty().args, cargoId);
}
public static VehicleVO getVehicleWithCargoWithReward(string cargoId) {
	return getVehicleWithCargoFromArray(instance.getVehiclesWithReward().args, cargoId);
}
/// <summary>
/// Returns every trip for this cargo, in the sorted order of availableTrips.
/// </summary>
public static List<TripVO> getTripsWhichCanTransportCargo(string cargoId) {
	List<TripVO> result = new List<TripVO>();
	List<TripVO> trips = instance.availableTrips.args;
	foreach (TripVO trip in trips) {
		if (trip.cargo.id == cargoId) {
			result.Add(trip);
		}
	}
	return result;
}
/// <summary>
/// The break adds a trip at most once, even if several reward entries match the bonus.
/// </summary>
public static Vector<TripVO> getTripsWithBonus(string bonusId) {
	Vector<TripVO> result = new Vector<TripVO>();
	Vector<TripVO> trips = instance.availableTrips;
	foreach (TripVO trip in trips.args) {
		Vector<PriceVO> rewards = trip.reward;
		foreach (PriceVO price in rewards.args) {
			if (price.item == bonusId) {
				result.push(trip);
				break;
			}
		}
	}
	return result;
}
/// <summary>
/// Keeps the vehicles whose type has at least one trip carrying the cargo, in their input order.
/// </summary>
public static List<VehicleVO> getVehiclesWhichCanTransportCargoFromArray(List<VehicleVO> vehicles, string cargoId) {
	flash.utils.Logger.Instance.LogNotCompleteFunction();

	List<VehicleVO> result = new List<VehicleVO>();
	
	HashSet<string> allowedTransport = new HashSet<string>();
	List<TripVO> trips = getTripsWhichCanTransportCargo(cargoId);
	foreach (TripVO trip in trips) {
		allowedTransport.Add(trip.vehicle.id);
	}
	foreach (VehicleVO vehicle in vehicles) {
		if(allowedTransport.Contains(vehicle.libraryItem.id)) {
			result.Add(vehicle);
		}
	}
	
	return result;
}
/// <summary>
/// Same filter as the cargo version, but with the vehicle types found through getTripsWithBonus.
/// </summary>
public static List<VehicleVO> getVehiclesWithBonusFromArray(List<VehicleVO> vehicles, string bonusId) {
	flash.utils.Logger.Instance.LogNotCompleteFunction();
	
	List<VehicleVO> result = new List<VehicleVO>();
	
	HashSet<string> allowedTransport = new HashSet<string>();
	//get array of vehicles which can transport cargo from bonus from this trip maybe use some function for this later
	Vector<TripVO> trips = getTripsWithBonus(bonusId);
	foreach (TripVO trip in trips.args) {
		allowedTransport.Add(trip.vehicle.id);
	}
	//filter array of vehicle leaving only vehicles which can transport cargo from reward
	foreach (VehicleVO vehicle in vehicles) {
		if(allowedTransport.Contains(vehicle.libraryItem.id)) {
			result.Add(vehicle);
		}
	}
	
	return result;
}
/// <summary>
/// Returns the first trip for the cargo, in availableTrips order, whose vehicle type appears among
/// the given vehicles, or null if none does.
/// </summary>
public static TripVO getSmallestTripWhichCanTransportCargoFromArray(Vector<VehicleVO> vehicles, string cargoId) {
	Vector<TripVO> result = new Vector<TripVO>();


	Dictionary<string,bool> allowedTransport = new Dictionary<string, bool>();

	foreach (VehicleVO vehicle in vehicles.args)
		allowedTransport[vehicle.libraryItem.id] = true;

	List<TripVO> trips = getTripsWhichCanTransportCargo(cargoId);

	foreach (TripVO trip in trips)
	{
		if (allowedTransport.ContainsKey(trip.vehicle.id))
			result.push(trip);
	}

	return result.length <= 0 ? null : result.args[0];
}
/// <summary>
/// Same as the cargo version but matches trips by reward bonus; the first match in availableTrips
/// order is returned, or null.
/// </summary>
public static TripVO getSmallestTripWithBonusFromArray(Vector<VehicleVO> vehicles, string bonusId) {
	Vector<TripVO> result = new Vector<TripVO>();
	
	
	Dictionary<string,bool> allowedTransport = new Dictionary<string, bool>();
	
	foreach (VehicleVO vehicle in vehicles.args)
		allowedTransport[vehicle.libraryItem.id] = true;
	
	Vector<TripVO> trips = getTripsWithBonus(bonusId);
	
	foreach (TripVO trip in trips.args)
	{
		if (allowedTransport.ContainsKey(trip.vehicle.id))
			result.push(trip);
	}
	
	return result.length <= 0 ? null : result.args[0];
}
/// <summary>
/// First vehicle in input order that can carry the cargo, or null.
/// </summary>
public static VehicleVO getFirstVehicleWhichCanTransportCargoFromArray(List<VehicleVO> vehicles, string cargoId) {
	List<VehicleVO> matching = getVehiclesWhichCanTransportCargoFromArray(vehicles, cargoId);
	if (matching.Count > 0) {
		return matching[0];
	}
	return null;
}
/// <summary>
/// First vehicle in input order whose type has a trip rewarding the bonus, or null.
/// </summary>
public static VehicleVO getFirstVehicleWithBonusFromArray(List<VehicleVO> vehicles, string bonusId) {
	List<VehicleVO> matching = getVehiclesWithBonusFromArray(vehicles, bonusId);
	if (matching.Count > 0) {
		return matching[0];
	}
	return null;
}
/// <summary>
/// Destroys the current singleton's GameObject and clears the field, so the next read of instance
/// creates a new manager; with no instance it does nothing.
/// </summary>
public static void Kill() {
	if (_instance == null) {
		return;
	}
	_instance.destroy();
	_instance = null;
}
public void ResetArrivingVehicle(VehicleVO vehicle){
}
}
}
