/*
 * Holds the isometric farm field as a display sprite: the placed objects, a layered cell mask that
 * records which object covers each cell, tag checkers for placement zones, and three display
 * containers for ground sprites, objects and particles. addObjectAt registers an object with its
 * library item, clears dirt under it, writes it into the mask, positions it on screen and indexes
 * it by object id, and removeObject reverses those steps. Placement queries read the mask and tag
 * checkers or hand off to PlaceFinder and RoadBuildHelper. Each cursor check resolves hit display
 * objects to one selected object and marks the objects in front of it for hiding. Only objects
 * registered in the update list are ticked each frame, and destroy kills and removes every object
 * before clearing the mask.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.field.checkers;
using com.evvidor.bigfarm.gui;
using com.evvidor.bigfarm.library;
using com.evvidor.bigfarm.transport;
using com.evvidor.geom;
using com.evvidor.iso;
using com.evvidor.runtime;
using EcoFarm.Field;
using flash.display;
using flash.events;
using flash.geom;
using flash.utils;
using UnityEngine;
using Array = UnityEngine.Array;
using BonusObject = EcoFarm.BonusObject;

namespace com.evvidor.bigfarm.field
{
	using static EcoFarm.Game.Facade;
	public class GameField : FSprite, IRuntime
	{
		/// <summary>
		/// Result codes of canPlaceObject, kept in _lastCanPlaceResult; UNDEFINED is the default
		/// value 0 and also remains when an upgrade check fails.
		/// </summary>
		public static int CAN_PLACE_UNDEFINED;
		
		public static int CAN_PLACE_OK = 1;
		public static int CAN_PLACE_WRONG_TAG = 2;
		public static int CAN_PLACE_NO_EXTENSION = 3;
		public static int CAN_PLACE_FIELD_OCCUPIED = 4;

		/// <summary>
		/// Cell grid per layer: GetObjectAt reads the object covering a cell, and SetObject writes
		/// an object's footprint or, with false, clears it.
		/// </summary>
		private IGameFieldMask _maskNew;
		private TagCheckers _taggedSectors;
		private GameFieldObject _objectUnderCursor;
		private BonusObject _bonusUnderCursor;
		private VehicleSprite _vehicleUnderCursor;
		/// <summary>
		/// Every object added through addObjectAt, in insertion order; the index-based getters,
		/// animation toggling and destroy all walk this vector.
		/// </summary>
		private Vector<GameFieldObject> _objects;
		private bool _highlightEnabled;
		private bool _hidden;
		/// <summary>
		/// Objects marked hidden by the most recent cursor pass; getMostUsefulObjectHideOthers
		/// rebuilds it on every call.
		/// </summary>
		private Vector<GameFieldObject> _hiddenObjects;
		private Vector<GameFieldObject> _dependency;
		/// <summary>
		/// An object mapped to 0 here is marked to hide, and the same object in _showingObject is
		/// marked to show; the two helpers below keep each object in only one of them.
		/// </summary>
		private Dictionary _hidingObjects;
		private Dictionary _showingObject;
		/// <summary>
		/// A removed object's slot is set to null rather than deleted, so a key can exist with a
		/// null value; addObjectAt treats such a slot as free.
		/// </summary>
		private Dictionary<uint, object> _objectsByObjId;
		private DisplayObjectContainer _containerGround;
		private DisplayObjectContainer _containerObjects;
		private DisplayObjectContainer _containerParticles;
		/// <summary>
		/// Only objects in this list receive update() each frame; AddObjectToUpdateList refuses
		/// duplicates.
		/// </summary>
		private LinkedList<GameFieldObject> _updatingObjectsList;
		private bool _animationEnabled;
		private IsoSort _objectSorter;
		/// <summary>
		/// Subset of _objects whose buildingData was non-null when added; getBuildingsProduced
		/// scans only this list.
		/// </summary>
		private List<GameFieldObject> _buildings;
		private int _lastCanPlaceResult = CAN_PLACE_UNDEFINED;

		private PlaceFinder _placeFinder = new PlaceFinder();

		
		public GameField()
		{
			_maskNew = new GameFieldMask();
			_objects = new Vector<GameFieldObject>();
			_updatingObjectsList = new LinkedList<GameFieldObject>();
			_hiddenObjects = new Vector<GameFieldObject>();
			_dependency = new Vector<GameFieldObject>();
			_hidingObjects = new Dictionary();
			_showingObject = new Dictionary();
			_objectsByObjId = new Dictionary<uint, object>();
			_highlightEnabled = true;
			_taggedSectors = new TagCheckers();
			#region Create Hierarchy

			// Children are drawn in the order added, so ground sprites sit beneath objects and
			// particles on top of both.
			_containerGround = new FSprite();
			_containerGround.name = "Container Ground";

			_containerObjects = new FSprite();
			_containerObjects.name = "Container Objects";

			_containerParticles = new FSprite();
			_containerParticles.name = "Container Particles";

			addChild(_containerGround);
			addChild(_containerObjects);
			addChild(_containerParticles);



			#region Add in field class

			_buildings = new List<GameFieldObject>();

			#endregion

			#endregion

			_animationEnabled = true;

            // Runs last, after the collections and containers exist.
            _placeFinder.Initialize(this);
        }

		/// <summary>
		/// Returns the internal vector itself, so changes made by a caller change the field; the
		/// children property below returns a copy instead.
		/// </summary>
		public Vector<GameFieldObject> getAllObjects
		{
			get { return _objects; }
		}

		public void onGameInitialized()
		{
			// Goes through the animationEnabled setter, so every object already on the field
			// receives the global setting too.
			animationEnabled = BigFarmGlobals.SETTINGS_ANIMATION_ENABLED;
		}
		
		public IGameFieldMask Mask
		{
			get { return _maskNew; }
		}

		public TagCheckers taggedSectors
		{
			get { return _taggedSectors; }
		}

		public int lastCanPlaceResult
		{
			get { return _lastCanPlaceResult; }
		}

		public DisplayObjectContainer containerObjects
		{
			get { return _containerObjects; }
		}

		public DisplayObjectContainer containerParticles
		{
			get { return _containerParticles; }
		}

		public bool hidden
		{
			get { return _hidden; }

			set
			{
				_hidden = value;
				// A hidden field stays visible but dims to 30% opacity.
				alpha = _hidden ? .3f : 1;
			}
		}

        #region Добавление объектов на поле

        /// <summary>
        /// A cell counts as bought when some object occupies it on the Legal layer.
        /// </summary>
        public bool isSectorBuyed(int x, int y)
		{
			return (Mask.GetObjectAt(x, y, GameFieldLayer.Legal) != null);
		}

		public bool isAdjacentSectorBuyed(int x, int y)
		{
			var sector = getAdjacentSector(x, y);
			return (sector != -1);
		}

		/// <summary>
		/// Sectors are 8 cells wide, so the four neighbours are checked at ±8 in the order left
		/// (0), right (2), top (1), bottom (3), and the first bought one wins. Example: with both
		/// (x-8,y) and (x+8,y) bought the result is 0. -1 means no neighbour is bought.
		/// </summary>
		public int getAdjacentSector(int x, int y) {
			if (isSectorBuyed(x - 8, y)) {
				return 0;
			}
			
			if (isSectorBuyed(x + 8, y)) {
				return 2;
			}
			
			if (isSectorBuyed(x, y - 8)) {
				return 1;
			}
			
			if (isSectorBuyed(x, y + 8)) {
				return 3;
			}
			
			return -1;
		}

		/// <summary>
		/// For each ring i from 1 to distance, scans the cells just outside the footprint's four
		/// edges at offset i, skipping the corners. Example: a 2x2 object at (0,0) with distance 1
		/// checks (0,-1),(1,-1),(0,2),(1,2),(-1,0),(-1,1),(2,0),(2,1). An object touching several
		/// scanned cells is pushed once per cell, so the result can hold repeats.
		/// </summary>
		public Vector<GameFieldObject> getConnectedObjects(GameFieldObject gameFieldObject, int distance = 1)
		{
			var connectedObjects = new Vector<GameFieldObject>();
			for (var i=1; i<=distance; i++)
			{
				int x0, y0, x1, y1;
				x0 = gameFieldObject.isoX;
				x1 = gameFieldObject.isoX + gameFieldObject.isoSizeX - 1;
				y0 = gameFieldObject.isoY;
				y1 = gameFieldObject.isoY + gameFieldObject.isoSizeY - 1;
				
				for (var x = x0; x <= x1; x++)
				{
					var linked = Mask.GetObjectAt(x, y0 - i, GameFieldLayer.Default);
					if (linked != null) connectedObjects.push(linked);

					linked = Mask.GetObjectAt(x, y1 + i, GameFieldLayer.Default);
					if (linked != null) connectedObjects.push(linked);
				}

				for (var y = y0; y <= y1; y++)
				{
					var linked = Mask.GetObjectAt(x0 - i, y, GameFieldLayer.Default);
					if (linked != null) connectedObjects.push(linked);

					linked = Mask.GetObjectAt(x1 + i, y, GameFieldLayer.Default);
					if (linked != null) connectedObjects.push(linked);
				}
			}
			return connectedObjects;
		}

		/// <summary>
		/// Finds a road_2x2 object next to gameFieldObject, optionally limited to the segment of
		/// linkedWithRoad. A road passed in is its own answer when the segments match or no filter
		/// is given. Any other object is scanned side by side in the order right, bottom, top,
		/// left, and each side is walked from its far end back toward the origin; the first match
		/// wins.
		/// </summary>
		public GameFieldObject getConnectedRoad(
			GameFieldObject gameFieldObject, 
			GameFieldObject linkedWithRoad = null)
        {
            // This only logs; the search still runs with the given object.
            if (linkedWithRoad != null && linkedWithRoad.libraryItem.id != "road_2x2")
                Debug.LogError("параметр linkedWithRoad должен быть дорогой");

            if (gameFieldObject.libraryItem.id == "road_2x2")
            {
                if (linkedWithRoad != null)
                {
                    // A road in a different segment returns null here without looking at its
                    // neighbours.
                    if (gameFieldObject.roadData.segment == linkedWithRoad.roadData.segment)
                        return gameFieldObject;
                }
                else
                {
                    return gameFieldObject;
                }
            }
            else
            {
                GameFieldObject tmpRoad;

                //проверяем справа
                var x1 = gameFieldObject.isoX + gameFieldObject.isoSizeX;
                // The right side is the column at isoX + isoSizeX; the other three loops scan the
                // row below, the row above and the column to the left in the same way.
                var y0 = gameFieldObject.isoY + gameFieldObject.isoSizeY - 1;
                for (var y = y0; y >= gameFieldObject.isoY; y--)
                {
                    tmpRoad = Mask.GetObjectAt(x1, y, GameFieldLayer.Default);
                    if (tmpRoad != null && tmpRoad.libraryItem.id == "road_2x2")
                    {
                        if (linkedWithRoad != null)
                        {
                            if (tmpRoad.roadData.segment == linkedWithRoad.roadData.segment)
                                return tmpRoad;
                        }
                        else
                            return tmpRoad;
                    }
                }

                //проверяем снизу
                var x2 = gameFieldObject.isoX + gameFieldObject.isoSizeX - 1;
                var y1 = gameFieldObject.isoY + gameFieldObject.isoSizeY;
                for (var x = x2; x >= gameFieldObject.isoX; x--)
                {
                    tmpRoad = Mask.GetObjectAt(x, y1, GameFieldLayer.Default);
                    if (tmpRoad != null && tmpRoad.libraryItem.id == "road_2x2")
                    {
                        if (linkedWithRoad != null)
                        {
                            if (tmpRoad.roadData.segment == linkedWithRoad.roadData.segment)
                                return tmpRoad;
                        }
                        else
                            return tmpRoad;
                    }
                }

                //проверяем сверху
                var x4 = gameFieldObject.isoX + gameFieldObject.isoSizeX - 1;
                var y3 = gameFieldObject.isoY - 1;
                for (var x = x4; x >= gameFieldObject.isoX; x--)
                {
                    tmpRoad = Mask.GetObjectAt(x, y3, GameFieldLayer.Default);
                    if (tmpRoad != null && tmpRoad.libraryItem.id == "road_2x2")
                    {
                        if (linkedWithRoad != null)
                        {
                            if (tmpRoad.roadData.segment == linkedWithRoad.roadData.segment)
                                return tmpRoad;
                        }
                        else
                            return tmpRoad;
                    }
                }

                //проверяем слева
                var x3 = gameFieldObject.isoX - 1;
                var y2 = gameFieldObject.isoY + gameFieldObject.isoSizeY - 1;
                for (var y = y2; y >= gameFieldObject.isoY; y--)
                {
                    tmpRoad = Mask.GetObjectAt(x3, y, GameFieldLayer.Default);
                    if (tmpRoad != null && tmpRoad.libraryItem.id == "road_2x2")
                    {
                        if (linkedWithRoad != null)
                        {
                            if (tmpRoad.roadData.segment == linkedWithRoad.roadData.segment)
                                return tmpRoad;
                        }
                        else
                            return tmpRoad;
                    }
                }
            }

            return null;
        }
        
		public void parseAndAddObject(GameFieldObject fobject, uint id, Array parametrs, bool noMask = false) {
			// Field, id and parameters are set before addObject, so objectId is already in place
			// when addObjectAt indexes it.
			fobject.field = this;
			fobject.setLoadedObjectId(id);
			fobject.deserializeParams(parametrs);
			addObject(fobject, noMask);
		}

		public void replaceObjectWith(GameFieldObject from, GameFieldObject to, bool noMask = false)
		{
			// The old object's depth is passed as the child index, so the replacement is inserted
			// where the old object was removed.
			var depth = from.depth;
			removeObject(from);
			addObjectAt(to, noMask, depth);
		}

        public void addObjectAt(GameFieldObject fobject, bool noMask = false, int childIndex = -1) {
			var libraryItem = fobject.libraryItem;
			// The counter and link registration are undone in removeObject;
			// getBuildingObjectsByType finds placed buildings through these linkedObjects.
			libraryItem.counter += 1;
			libraryItem.registerLink(fobject);
            
			fobject.fieldNoMask = noMask;
			
			// Runs before this object is written into the mask, so the dirt is still found on the
			// Default layer and its cells are cleared before this footprint is set.
			RemoveDirtUnderObject(fobject);
			
			Mask.SetObject(fobject);
			
			// Detaches any previous display parents, so the object and its ground sprite end up
			// with a single parent each.
			if (fobject.parent != null) fobject.parent.removeChild(fobject);
			if (fobject.groundSprite != null && fobject.groundSprite.parent != null) fobject.groundSprite.parent.removeChild(fobject.groundSprite);

			_objects.push(fobject);
			if (fobject.buildingData != null) {
				_buildings.Add(fobject);
			}
			var screenPosition = isoToScreen(new Point3D(fobject.isoX, fobject.isoY, fobject.isoZ));
			fobject.x = screenPosition.x;
			fobject.y = screenPosition.y;
			
			// -1 appends the object on top of the existing children.
			if (childIndex != -1) {
				_containerObjects.addChildAt(fobject, childIndex);
			}
			else {
				_containerObjects.addChild(fobject);
			}
			
			if (fobject.groundSprite != null) {
				// Legal-layer ground sprites go to index 0, beneath every other ground sprite.
				if (fobject.libraryItem.fieldData.Layer == GameFieldLayer.Legal) {
					_containerGround.addChildAt(fobject.groundSprite, 0);
				}
				else {
					_containerGround.addChild(fobject.groundSprite);
				}
			}
			
			// Set again because addObject can be called directly without parseAndAddObject.
			fobject.field = this;
			fobject.animationEnabled = _animationEnabled;
            
			// Id 0 is never indexed. If a duplicate id already has a live slot, the error is
			// logged and the earlier object keeps the slot, but the new object is still added.
			if (fobject.objectId != 0) {
				if (!_objectsByObjId.ContainsKey(fobject.objectId) || _objectsByObjId[fobject.objectId] == null) {
					_objectsByObjId[fobject.objectId] = fobject;
				} else {
					Debug.LogError("Объект с таким id уже существует");
				}
			}

			if (fobject.libraryItem.id == "opened_territory") {
				// Integer division maps cells to sector indices: a sector at (48,16) unlocks
				// sector (6,2).
				GameGround.SetSectorUnlocked(fobject.isoX / 8, fobject.isoY / 8);

				// At column 48, cells from isoX+6 to the right edge are tagged water, and when
				// isoY is at least 24 away from 0 the two columns isoX+4..isoX+5 are tagged coast.
				// Example: an 8x8 sector at (48,24) adds water x 54..55 and coast x 52..53, both
				// over y 24..31.
				if (fobject.isoX == 48) {
						
					var taggedSectorWater = taggedSectors.getSectorByTag("water") as TagCheckerMask;
					if (taggedSectorWater != null) {
						taggedSectorWater.addRectangleArea(
							fobject.isoX + 6,
							fobject.isoY,
							fobject.isoX + fobject.isoSizeX - 1,
							fobject.isoY + fobject.isoSizeY - 1
						);
					}
						
					if (fobject.isoY >= 24 || fobject.isoY <= -24) {
						var taggedSectorCoast = taggedSectors.getSectorByTag("coast") as TagCheckerMask;
						if (taggedSectorCoast != null) {
							taggedSectorCoast.addRectangleArea(
								fobject.isoX + 4,
								fobject.isoY,
								fobject.isoX + 5,
								fobject.isoY + fobject.isoSizeY - 1
							);
						}
					}
				}

				// Sectors from column 56 onward have their whole footprint tagged water.
				if (fobject.isoX >= 56) {
					var taggedSector = taggedSectors.getSectorByTag("water") as TagCheckerMask;
					if (taggedSector != null) {
						taggedSector.addRectangleArea(
							fobject.isoX,
							fobject.isoY,
							fobject.isoX + fobject.isoSizeX - 1,
							fobject.isoY + fobject.isoSizeY - 1
						);
					}
				}
			}
			
			
			// Called last, once the mask, display list and id index all include the object.
			fobject.AddedToField();
		}

		public void addObject(GameFieldObject fobject, bool noMask = false) {
			addObjectAt(fobject, noMask);
		}

		public void removeObject(GameFieldObject fobject) {
			var pos = _objects.indexOf(fobject);
			// Objects not on the field are ignored, so a second removal does nothing.
			if (pos < 0) return;
			
			// The object is not taken out of _updatingObjectsList here.
			_objects.splice(pos, 1);
			
			if (fobject.parent != null) fobject.parent.removeChild(fobject);
			if (fobject.groundSprite != null && fobject.groundSprite.parent != null) fobject.groundSprite.parent.removeChild(fobject.groundSprite);
			
			Mask.SetObject(fobject, false);
			fobject.libraryItem.counter -= 1;
			fobject.libraryItem.unregisterLink(fobject);
			
			if (fobject.objectId != 0 && _objectsByObjId != null && _objectsByObjId.ContainsKey(fobject.objectId)) {
				// The key is left with a null value, so getObjectByObjectId returns null for it
				// and the id can be reused.
				_objectsByObjId[fobject.objectId] = null;
			}

			if (fobject.buildingData != null) {
				_buildings.Remove(fobject);
			}
		}

		public int getObjectsCount() {
			return _objects.length;
		}

		public GameFieldObject getObjectByIndex(int idx) {
			// Out-of-range indices return null instead of throwing.
			if (idx < 0 || idx >= getObjectsCount()) return null;
			return _objects.args[idx];
		}

		public GameFieldObject getObjectByObjectId(uint objectId)
		{
			if (!_objectsByObjId.ContainsKey(objectId)) return null;
			return _objectsByObjId[objectId] as GameFieldObject;
		}

		/// <summary>
		/// Only the first object of each library id is examined, because later ones are skipped
		/// through checkedItemIds. With otherLvls, the parent_id chain is followed upward and the
		/// child_id chain downward through Library. Example: for an object of item B whose parent
		/// is A, a search for A with otherLvls returns that object.
		/// </summary>
		public GameFieldObject GetObjectByLibraryItem(string libraryItemId, bool otherLvls = false)
        {
            HashSet<string> checkedItemIds = new HashSet<string>();
            List<GameFieldObject> objects = _objects.args;
            foreach (GameFieldObject fieldObject in objects)
            {
                if (checkedItemIds.Contains(fieldObject.libraryItem.id))
                    continue;

                checkedItemIds.Add(fieldObject.libraryItem.id);
                if (fieldObject.libraryItem.id == libraryItemId)
                    return fieldObject;

                if (!otherLvls) continue;

                var linkedId = fieldObject.libraryItem.parent_id;
                var item = Library.instance.getItemById(linkedId);
                while (item != null)
                {
                    if (item.id == libraryItemId)
                        return fieldObject;

                    item = Library.instance.getItemById(item.parent_id);
                }

                linkedId = fieldObject.libraryItem.child_id;
                item = Library.instance.getItemById(linkedId);
                while (item != null)
                {
                    if (item.id == libraryItemId)
                        return fieldObject;

                    item = Library.instance.getItemById(item.child_id);
                }
            }
            return null;
        }

		/// <summary>
		/// Works from the Library's building items and their linkedObjects rather than from
		/// _objects; both loops run backwards, and entries that are not GameFieldObject are
		/// skipped.
		/// </summary>
		public Vector<GameFieldObject> getBuildingObjectsByType(int buildingType) {
			var result = new Vector<GameFieldObject>();
			var buildings = Library.instance.buildings;
			for (var i= buildings.length-1; i>=0; i--)
			{
				var item = buildings.args[i] as LibraryItem;
				if (item.buildingData.buildingType != buildingType || item.linkedObjects.length == 0) continue;
				
				for(var j=item.linkedObjects.length-1; j>=0; j--)
				{
					var linkedObject = item.linkedObjects.args[j] as GameFieldObject;
					if (linkedObject == null) continue;
					
					result.push(linkedObject);
				}
			}
			return result;
		}
		
		
		public Vector<GameFieldObject> getBuildingObjectsByTypes(int[] buildingTypes) {
			var result = new Vector<GameFieldObject>();
			var buildings = Library.instance.buildings;
			for (var i= buildings.length-1; i>=0; i--)
			{
				var item = buildings.args[i] as LibraryItem;
				if (item.linkedObjects.length == 0) continue;
				// int[].Contains comes from LINQ.
				if (!buildingTypes.Contains(item.buildingData.buildingType)) continue;
				
				for(var j=item.linkedObjects.length-1; j>=0; j--)
				{
					var linkedObject = item.linkedObjects.args[j] as GameFieldObject;
					if (linkedObject == null) continue;
					
					result.push(linkedObject);
				}
			}
			return result;
		}
		
		public List<GameFieldObject> getBuildingsProduced(string libraryItemId) {
			var result = new List<GameFieldObject>();
			foreach (var fobject in _buildings) {
				if (fobject.buildingData == null || fobject.libraryItem == null) continue;
				
				var buildingData = fobject.libraryItem.buildingData;
				// Only building types 3 and 10 are considered.
				if (buildingData == null || (buildingData.buildingType != 3 && buildingData.buildingType != 10)) continue;
				
				foreach (RecipeVO recipe in buildingData.recipes.args) {
					// The building is added once for each recipe that yields the item, so it can
					// appear several times.
					if (recipe.hasProduct(libraryItemId) > 0) {
						result.Add(fobject);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Collects objects that have buildingData and a library modifier with a non-zero
		/// garageType, in field order.
		/// </summary>
		public Vector<GameFieldObject> getAllGarageBuildings() {
			var result = new Vector<GameFieldObject>();
			var num = _objects.length;
			int i;

			for (i = 0; i < num; i++) {
				var fobject = _objects.args[i] as GameFieldObject;

				if (fobject.buildingData == null || fobject.libraryItem == null) continue;
				
				var modifierData = fobject.libraryItem.modifierData;
				if (modifierData == null || modifierData.garageType == 0) continue;
				
				result.push(fobject);
			}
			return result;
		}
		
		/// <summary>
		/// Same scan as getAllGarageBuildings but for electricity above 0, walked from the last
		/// object to the first.
		/// </summary>
		public List<GameFieldObject> GetAllElectricityBuildings() {
			var result = new List<GameFieldObject>();

			var num = _objects.length;
			for (var i = num - 1; i >= 0; i--) {
				var fobject = _objects.args[i] as GameFieldObject;

				if (fobject.buildingData == null || fobject.libraryItem == null) continue;
				
				var modifierData = fobject.libraryItem.modifierData;
				if (modifierData == null || modifierData.electricity <= 0) continue;
				
				result.Add(fobject);
			}
			return result;
		}

		/// <summary>
		/// A road change only matters when the road belongs to the same segment as the road at cell
		/// (MAIN_ROAD_1_CELL_X, 0); each neighbour then re-evaluates its road link, and neighbours
		/// without buildingData return early there.
		/// </summary>
		public void checkRoadForConnectedBuildings(GameFieldObject gameFieldObject)
		{
			if (!gameFieldObject.isRoad)
                return;
			
			var mainRoad = Mask.GetObjectAt(BigFarmGlobals.MAIN_ROAD_1_CELL_X, 0, GameFieldLayer.Default);
			if (mainRoad == null) return;

			if (gameFieldObject.roadData.segment != mainRoad.roadData.segment)
                return;
			
			var buildingsNearRoad = getConnectedObjects(gameFieldObject);
			foreach (GameFieldObject building in buildingsNearRoad.args)
				checkBuildingForRoads(building);
		}

		public void checkBuildingForRoads(GameFieldObject gameFieldObject) {
			if (gameFieldObject.buildingData == null)
				return;
			
			var mainRoad = Mask.GetObjectAt(BigFarmGlobals.MAIN_ROAD_1_CELL_X, 0, GameFieldLayer.Default);
			if (mainRoad == null) return;
			
			// Passing mainRoad limits the search to roads in the main road's segment.
			var nearestRoad = getConnectedRoad(gameFieldObject, mainRoad);

			// Stores that road's roadData, or null when no adjacent road reaches the main road.
			if (nearestRoad != null)
				gameFieldObject.buildingData.nearestRoadConnectedToMain = nearestRoad.roadData;
			else
				gameFieldObject.buildingData.nearestRoadConnectedToMain = null;
		}


		#region Место для строительства

		/// <summary>
		/// Pure coordinate rules: the main road column is excluded, x is capped at 64 when the sea
		/// is enabled and at 40 otherwise, and four fixed blocks are excluded. Example: x=40 fails
		/// without the sea and passes the cap with it.
		/// </summary>
		public static bool avaliableTerritoryAt(int x, int y) {
			if (x == BigFarmGlobals.MAIN_ROAD_SECTORS_X)
				return false;

			if (BigFarmGlobals.SEA_ENABLED) {
				if (x >= 64) return false;
			} else {
				if (x >= 40) return false;
			}
			
			if (y == -48 && x >= -40 && x <= -32) return false;
			if (y >= 48 && y <= 56 && x >= -40 && x <= -32) return false;
			if (y <= -48 && x <= -32) return false;
			if (y >= 80 && x <= -40) return false;
			
			return true;
		}

		public bool canBuySector(int x, int y) {
			// A sector must be allowed and border an already bought sector.
			return (avaliableTerritoryAt(x, y) && isAdjacentSectorBuyed(x, y));
		}



		public bool findSerialSpace(GameFieldObject fobject)
		{
			return _placeFinder.FindSerialSpace(fobject);
		}
		
		public void AddLastSerialPoint(int positionX, int positionY)
		{
			_placeFinder.PlaceHelper.PartAddedAt(positionX, positionY);
		}

		public void RefreshSerialPoints()
		{
			_placeFinder.PlaceHelper.Reset();
		}

		public void SetLastHarvestPoint(int positionX, int positionY)
		{
			_placeFinder.PlaceHelper.LastHarvestPosition = new Vector2Int(positionX, positionY);
		}
        

		public bool findEmptySpace(GameFieldObject fobject)
		{
			return _placeFinder.FindEmptySpace(fobject);
		}
		
		
		public Vector2 getClosestAvailableForBuyingSector(Vector2 fieldObjectCenter)
		{
			return _placeFinder.GetClosestAvailableForBuyingSector(fieldObjectCenter);
		}
		
		
		public bool findEmptySpaceNearRoad(GameFieldObject fieldObject)
		{
			// The object's own cells are cleared first so that its current footprint does not
			// block the search.
			Mask.SetObject(fieldObject, false);
			if (_placeFinder.FindEmptySpaceNearRoad(fieldObject))
			{
				// A successful move can change the adjacent road, so the main-road link is
				// recomputed.
				checkBuildingForRoads(fieldObject);
				return true;
			}
			
			// On failure the object's original cells are written back.
			Mask.SetObject(fieldObject);
			return false;
		}
		
		public Stack<Vector2Int> constructRoadPathTo(GameFieldObject fieldObject, int maxSteps)
		{
			var helper = new RoadBuildHelper(this, fieldObject, maxSteps);
			// The helper searches within maxSteps; null means it found no path.
			if (helper.IsPathFound)
				return helper.GetRoadPath();

			return null;
		}

		public bool canPlaceObject(GameFieldObject fobject, bool buyMode = true) {
			var layer = Mask.GetObjectLayer(fobject);
			// Reset first so every early return reports a fresh result.
			_lastCanPlaceResult = CAN_PLACE_UNDEFINED;
			
			if (_taggedSectors != null && !_taggedSectors.canPlaceObject(fobject)) {
				_lastCanPlaceResult = CAN_PLACE_WRONG_TAG;
				return false;
			}
			
			// Upgrades: when the item has a parent and buyMode is on, the single object
			// GetSingleObjectAt finds over the footprint must be that parent item. A failure here
			// returns with the result still UNDEFINED.
			if (fobject.libraryItem.parent_id != null && buyMode != false) {
				var otherObject = Mask.GetSingleObjectAt(fobject.isoX, fobject.isoY, fobject.isoSizeX, fobject.isoSizeY, layer);
				if (otherObject == null || otherObject.libraryItem.id != fobject.libraryItem.parent_id) return false;
			}
			else {
				// Objects not on the Legal layer need bought territory under every cell of their
				// footprint.
				if (fobject.libraryItem.fieldData.Layer != GameFieldLayer.Legal && !Mask.IsFull(fobject.isoX, fobject.isoY, fobject.isoSizeX, fobject.isoSizeY, GameFieldLayer.Legal)) {
					_lastCanPlaceResult = CAN_PLACE_NO_EXTENSION;
					return false;
				}
				
				// The footprint must then be free on the object's own layer.
				if (!Mask.IsEmpty(fobject.isoX, fobject.isoY, fobject.isoSizeX, fobject.isoSizeY, layer, true)) {
					_lastCanPlaceResult = CAN_PLACE_FIELD_OCCUPIED;
					return false;
				}
			}
			_lastCanPlaceResult = CAN_PLACE_OK;
			return true;
		}

		/// <summary>
		/// Ranges are half-open, so a 2x2 object at (3,5) checks x 3..4 and y 5..6 on the Default
		/// layer.
		/// </summary>
		private void RemoveDirtUnderObject(GameFieldObject gameFieldObject) {
			var isoMinX = gameFieldObject.isoX;
			var isoMaxX = gameFieldObject.isoX + gameFieldObject.isoSizeX;
			var isoMinY = gameFieldObject.isoY;
			var isoMaxY = gameFieldObject.isoY + gameFieldObject.isoSizeY;
			var layer = Mask.GetObjectLayer(gameFieldObject);
			
			for (var i = isoMinY; i < isoMaxY; i++) {
				for (var j = isoMinX; j < isoMaxX; j++) {
					var lowerObject = _maskNew.GetObjectAt(j, i, GameFieldLayer.Default);
					if (lowerObject != null && lowerObject.libraryItem.id == "dirt") {
						removeObject(lowerObject);
					}
				}
			}
		}

		#endregion

		#endregion

		/// <summary>
		/// Builds a new vector each call, so iterating it is not affected by later adds or removes.
		/// </summary>
		public Vector<GameFieldObject> children
		{
			get
			{
				var result = new Vector<GameFieldObject>();
				var len = (uint)_objects.length;
				for (var i = 0; i < len; ++i) {
					result.push(_objects.args[i]);
				}
				return result;
			}
		}

		/// <summary>
		/// Climbs the parent chain to the nearest selectable type, or returns null at the root.
		/// </summary>
		private DisplayObject getSignificantObjectOrParent(DisplayObject tmp) {
			while (tmp != null) {
				if (
					    tmp is GameFieldObject ||
					    tmp is StatePopUp ||
					    tmp is VehicleSprite ||
					    tmp is BonusObject ||
					    tmp is GameFieldGroundSprite) {
					break;
				}
				tmp = tmp.parent;
			}
			return tmp;
		}

		public void checkObjectsUnderCursor(bool debug = false) {
			var arr = new Array();

			var objectsUnderCursor = UserInterface.EventManager.ObjectsUnderCursor;

			if (objectsUnderCursor == null) return;

			var len = objectsUnderCursor.Count;

			// arr is built in the reverse order of ObjectsUnderCursor.
			for (var i = len - 1; i >= 0; i--) {
				var obj = objectsUnderCursor[i];
				if (obj == null) continue;

				if (obj is Bitmap) {
					var b = obj as Bitmap;
					// getPixel32 returns ARGB, so the top 8 bits are alpha; fully transparent
					// pixels of a bitmap do not count as hits.
					var px = (uint)b.bitmapData.getPixel32((int)b.mouseX, (int)b.mouseY);
					var alpha = (int)(px >> 24) & 0xff;

					if (alpha <= 0) continue;
				}

				var significantObject = getSignificantObjectOrParent(obj);

				if (significantObject != null) {
					if (!(significantObject is GameFieldObject)) {
						if (significantObject is GameFieldGroundSprite) {
							// A ground sprite stands for its owning field object, so both resolve
							// to one entry.
							significantObject = (significantObject as GameFieldGroundSprite).gameFieldObject;
						}
					}

					if (arr.indexOf(significantObject)<0) {
						arr.push(significantObject);
					}
				}
			}

			var selectedObject = getMostUsefulObjectHideOthers(arr);

			// Each "as" yields non-null only for the matching type, so at most one of the three
			// properties is set from the selection.
			objectUnderCursor = selectedObject as GameFieldObject;
			bonusUnderCursor = selectedObject as BonusObject;
			vehicleUnderCursor = selectedObject as VehicleSprite;
			// A road carrying a vehicle sprite reports that vehicle as well, so both are
			// highlighted.
			if (objectUnderCursor != null && objectUnderCursor.roadData != null && objectUnderCursor.roadData.vehicle != null && objectUnderCursor.roadData.vehicle.vehicleSprite != null)
			{
				vehicleUnderCursor = objectUnderCursor.roadData.vehicle.vehicleSprite;
			}

			// The hand cursor shows only when the object or vehicle under the cursor reports that
			// it can be clicked.
			buttonMode = (objectUnderCursor != null && (objectUnderCursor.buildingData != null && objectUnderCursor.buildingData.canClick() || objectUnderCursor.growData != null && objectUnderCursor.growData.canClick()) || vehicleUnderCursor != null && vehicleUnderCursor.canClick());
		}

		public object getMostUsefulObjectHideOthers(Array arr) {

			object selectedObject = null;

			GameFieldObject tmpObj;

			var newHidden = new Vector<GameFieldObject>();

			// Starts from last pass's hidden objects; any still hidden after this pass are removed
			// from newHidden, and the rest are shown again.
			while (_hiddenObjects.length > 0) {
				newHidden.push(_hiddenObjects.shift());
			}

			if (arr != null && arr.length > 0) {
				var last = 0;
				// Advances while the current entry is a field object and the next is a field
				// object, vehicle or popup. Example: [A, B, V] with A and B field objects and V a
				// vehicle gives last 2, so V is selected and A and B are hidden; [A, bonus] gives
				// last 0, and A is both selected and hidden.
				for (; (arr.args[last] is GameFieldObject)
					&& (last + 1 < arr.length)
					&& ((arr.args[last + 1] is GameFieldObject) || (arr.args[last + 1] is VehicleSprite) || (arr.args[last + 1] is StatePopUp)); last++) {
				}

				selectedObject = arr.args[last];

				//hide previuos objects
				for (var j = 0; j <= last; j++) {
					if (arr.args[j] is GameFieldObject) {
						tmpObj = arr.args[j] as GameFieldObject;

						//not hide, if parent
						var sp = selectedObject as StatePopUp;
						// A popup's own parent object is not hidden.
						if (sp != null && (object)sp.parent == arr.args[j]) continue;

						var pos = newHidden.indexOf(tmpObj);

						if (pos >= 0) newHidden.splice(pos, 1);

						_hiddenObjects.push(tmpObj);
						hideIntersectingObject(tmpObj);
					}
				}
			}

			while (newHidden.length > 0) {
				showIntersectingObject(newHidden.shift());
			}

			//нужно выбирать родительский объект за попапом
			var statePopUp = selectedObject as StatePopUp;
			if (statePopUp != null) {
				// A popup resolves to the object it belongs to.
				selectedObject = statePopUp.parent;
			}
			
			return selectedObject;
		}

		private void hideIntersectingObject(GameFieldObject obj) {
			// Clearing the other dictionary keeps an object marked either hiding or showing, never
			// both.
			_showingObject.args[obj] = null;
			_hidingObjects.args[obj] = 0;
		}

		private void showIntersectingObject(GameFieldObject obj) {
			_hidingObjects.args[obj] = null;
			_showingObject.args[obj] = 0;
		}

		public GameFieldObject objectUnderCursor {
			get { return _objectUnderCursor; }
			set {
				// Setting the same value does nothing; otherwise the old object loses its
				// highlight and the new one is highlighted only if highlighting is enabled.
				if (_objectUnderCursor != value) {
					if (_objectUnderCursor != null) {
						_objectUnderCursor.highlighted = false;
					}

					_objectUnderCursor = value;
					if (_objectUnderCursor != null) {
						_objectUnderCursor.highlighted = _highlightEnabled;
					}
				}
			}
		}

		public BonusObject bonusUnderCursor {
			get { return _bonusUnderCursor; }
			set { _bonusUnderCursor = value; }
		}

		public VehicleSprite vehicleUnderCursor {
			get { return _vehicleUnderCursor; }
			set {
				if (_vehicleUnderCursor != value) {
					if (_vehicleUnderCursor != null) {
						_vehicleUnderCursor.highlighted = false;
					}

					_vehicleUnderCursor = value;
					if (_vehicleUnderCursor != null) {
						_vehicleUnderCursor.highlighted = _highlightEnabled;
					}
				}
			}
		}

		public bool highlightEnabled {
			get {
				return _highlightEnabled;
			}
			// Reapplies the new value to the objects currently under the cursor.
			set {
				_highlightEnabled = value;
				if (_objectUnderCursor != null) {
					_objectUnderCursor.highlighted = _highlightEnabled;
				}
				if (_vehicleUnderCursor != null) {
					_vehicleUnderCursor.highlighted = _highlightEnabled;
				}
			}
		}

		public bool animationEnabled {
			get { return _animationEnabled; }
			set {
				// Pushed to every existing object; objects added later take it over in
				// addObjectAt.
				_animationEnabled = value;
				for (var i = _objects.length - 1; i >= 0; i--) {
					_objects.args[i].animationEnabled = _animationEnabled;
				}
			}
		}

		public void sort(bool saveSorter = true) {
			// The sorter is created lazily and kept for reuse unless saveSorter is false.
			if (_objectSorter == null) {
				_objectSorter = new IsoSort(this);
			}
			_objectSorter.render();
			
			if (!saveSorter) {
				_objectSorter = null;
			}
		}
        
		#region Динамические методы

		public static Point3D isoToScreen(Point3D wp) {
			return IsoMath.isoToScreen(wp);
		}

		public static Point3D screenToIso(Point3D rp) {
			var result = IsoMath.screenToIso(rp);

			// Floor, not truncation, maps a point to its cell: 2.7 becomes 2 and -0.3 becomes -1.
			result.x = Mathf.Floor((float)result.x);
			result.y = Mathf.Floor((float)result.y);
			result.z = Mathf.Floor((float)result.z);

			return result;
		}

		#endregion

		public void AddObjectToUpdateList(GameFieldObject obj)
		{
			// Contains is a linear scan over the linked list.
			if (_updatingObjectsList.Contains(obj))
			{
				Debug.LogWarningFormat("Object already in update list {0} {1}", obj.objectId, obj.libraryItem.id); 
				return;
			}
			_updatingObjectsList.AddLast(obj);
		}

		public void RemoveObjectFromUpdateList(GameFieldObject obj)
		{
			if (!_updatingObjectsList.Contains(obj))
			{
				Debug.LogWarningFormat("Object not found in update list {0} {1}", obj.objectId, obj.libraryItem.id); 
				return;
			}
			_updatingObjectsList.Remove(obj);
		}

		#region IRuntime реализация

		/** @inheritDoc */
		public void fixedUpdate(FEvent fevent = null) { }

		/** @inheritDoc */
		public void update(FEvent fevent = null)
        {
            // Objects must not add or remove list entries from inside update(), because changing a
            // LinkedList during foreach throws InvalidOperationException.
            foreach (var obj in _updatingObjectsList)
                obj.update();
        }

		/** @inheritDoc */
		public void onGUI(FEvent fevent = null) { }

		/** @inheritDoc */
		public void destroy() {
			// Walks backwards because removeObject splices _objects; each object is killed before
			// it is removed.
			for (var i = _objects.length - 1; i >= 0; i--) {
				_objects.args[i].kill();
				removeObject(_objects.args[i]);
			}
			
			// After destroy many fields are null, so no other method of this field can run
			// afterwards.
			_objects = null;
			_objectUnderCursor = null;
			_bonusUnderCursor = null;

			_vehicleUnderCursor = null;
			
			_maskNew.Clear();
			_maskNew = null;
			
			_hiddenObjects = null;
			_hidingObjects = null;
			_showingObject = null;
			_buildings = null;
			
			removeChild(_containerGround);
			removeChild(_containerObjects);
			removeChild(_containerParticles);
		}
        #endregion
	}
}
