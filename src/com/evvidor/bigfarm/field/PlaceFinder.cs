/*
 * Chooses iso grid positions for a game field object being placed, either by continuing a row of
 * serially placed parts or by searching the opened 8x8 territories for the free cell nearest a
 * search point; it also finds the nearest buyable sector. Each candidate is tested by writing it
 * straight into the object's isoX and isoY and asking the field whether the object fits. A
 * successful search leaves the object at the chosen cell with matching screen x and y, then
 * recenters the viewport. PlaceHelper state (last placed part, last harvest cell) decides where
 * searches start. Initialize must run before any search, because every search reads the field.
 */
using com.evvidor.bigfarm.transport;
using com.evvidor.geom;
using com.evvidor.iso;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace com.evvidor.bigfarm.field
{
    public class PlaceFinder
    {
        /// <summary>
        /// Reached through the PlaceHelper property; its remembered part and harvest state steer
        /// the serial and harvest-centred searches below.
        /// </summary>
        private PlaceHelper _placeHelper = new PlaceHelper();
        /// <summary>
        /// Set by Initialize and null until then, so a search made before Initialize fails on its
        /// first field access.
        /// </summary>
        private GameField field;


        public PlaceFinder()
        {
        }

        public PlaceHelper PlaceHelper
        {
            get
            {
                return _placeHelper;
            }
        }

        public void Initialize(GameField field)
        {
            this.field = field;
        }

        /// <summary>
        /// When the helper remembers a placed part, tries the cell one object size further along
        /// the current direction, then each other direction in turn. If none fits, it ends the
        /// series and falls back to the nearest-free-space search.
        /// </summary>
        public bool FindSerialSpace(GameFieldObject fobject)
        {
            if (_placeHelper.HasLastPart)
            {
                // Example: last part at (10,4), direction 2 and a 2x2 object give (12,4).
                Vector2Int position = _placeHelper.GetNextPartPosition(fobject.isoSizeX, fobject.isoSizeY);
                fobject.isoX = position.x;
                fobject.isoY = position.y;
                if (field.canPlaceObject(fobject))
                {
                    placeObjInHand(fobject, true);
                    GameController.instance.viewPort.centerViewOn();
                    return true;
                }
                // SwitchDirection allows at most three turns per placed part, so at most four
                // neighbours are tested, counting the first try.
                while (_placeHelper.SwitchDirection())
                {
                    position = _placeHelper.GetNextPartPosition(fobject.isoSizeX, fobject.isoSizeY);
                    fobject.isoX = position.x;
                    fobject.isoY = position.y;
                    if (field.canPlaceObject(fobject))
                    {
                        placeObjInHand(fobject, true);
                        GameController.instance.viewPort.centerViewOn();
                        return true;
                    }
                }
                // Ends the series so the next call goes straight to FindEmptySpace instead of
                // retrying the same blocked neighbours.
                _placeHelper.Reset();
            }
            return FindEmptySpace(fobject);
        }

        /// <summary>
        /// Returns false when no opened territory holds a valid spot; the object may then be left
        /// at the last cell the scan tried.
        /// </summary>
        public bool FindEmptySpace(GameFieldObject fobject)
        {
            // The search is centred on the last harvest cell for growable items right after a
            // harvest, and on the screen centre otherwise.
            var centerPoint = GetNearestPoint(fobject);
            var sortedOpenedTerritories = getTerritoriesSortedByDist(centerPoint);
            // Buildings that need a road first try spots that connect to the main road; only if
            // that fails is any legal spot accepted.
            if (fobject.libraryItem.buildingData != null && !fobject.libraryItem.buildingData.withoutRoad && findEmptySpaceNearRoad(fobject, centerPoint, sortedOpenedTerritories))
                return true;
            
            if (!findGoodPosition(fobject, sortedOpenedTerritories, centerPoint,  fieldObject=>field.canPlaceObject(fieldObject)))
                return false;
            
            return true;
        }

        /// <summary>
        /// Road-only search centred on the object's own current middle. On failure, the object's
        /// original iso position is restored.
        /// </summary>
        public bool FindEmptySpaceNearRoad(GameFieldObject fieldObject)
        {
            // Example: an object at (10,6) with size 3x2 gives the centre (11.5, 7).
            Point3D searchCenterPoint = new Point3D(
                fieldObject.isoX + fieldObject.isoSizeX/2f,
                fieldObject.isoY + fieldObject.isoSizeY/2f,
                fieldObject.isoZ);
            Vector2Int storedPosition = new Vector2Int(fieldObject.isoX, fieldObject.isoY);
            Vector<Vector2Int> sortedOpenedTerritories = getTerritoriesSortedByDist(searchCenterPoint);
            if (findEmptySpaceNearRoad(fieldObject, searchCenterPoint, sortedOpenedTerritories))
                return true;
            fieldObject.SetPositionIso(storedPosition);
            return false;
        }

        /// <summary>
        /// Runs the same scan as findGoodPosition, but each candidate must also fit the field and
        /// reach the main road. Only the 20 nearest opened territories are considered.
        /// </summary>
        private bool findEmptySpaceNearRoad(GameFieldObject fobject, Point3D searchCenterPoint, Vector<Vector2Int> openedTerritory)
        {
            // The main road is whatever object sits at column MAIN_ROAD_1_CELL_X, row 0 of the
            // Default layer; with nothing there, no road search can succeed.
            var mainRoad = field.Mask.GetObjectAt(BigFarmGlobals.MAIN_ROAD_1_CELL_X, 0, EcoFarm.Field.GameFieldLayer.Default);
            if (mainRoad == null)
                return false;
            Predicate<GameFieldObject> predicate = fieldObject =>
            {
                if (!field.canPlaceObject(fieldObject, false))
                    return false;

                var road = field.getConnectedRoad(fieldObject, mainRoad);
                if (road == null)
                    return false;

                // For a dead-end connecting road, each of the four 2x2 blocks offset by 2 cells
                // up, down, left and right counts as busy when it is not wholly Legal or not
                // empty. Three or four busy sides reject the candidate, so at least two open sides
                // must remain.
                if (road.roadData.isDeadEnd())
                {
                    int busySides = 0;
                    if (!field.Mask.IsFull(road.isoX, road.isoY - 2, 2, 2, EcoFarm.Field.GameFieldLayer.Legal) ||
                        !field.Mask.IsEmpty(road.isoX, road.isoY - 2, 2, 2, EcoFarm.Field.GameFieldLayer.Default, false))
                        busySides +=1;

                    if (!field.Mask.IsFull(road.isoX, road.isoY + 2, 2, 2, EcoFarm.Field.GameFieldLayer.Legal) ||
                        !field.Mask.IsEmpty(road.isoX, road.isoY + 2, 2, 2, EcoFarm.Field.GameFieldLayer.Default, false))
                        busySides++;

                    if (!field.Mask.IsFull(road.isoX - 2, road.isoY, 2, 2, EcoFarm.Field.GameFieldLayer.Legal) ||
                        !field.Mask.IsEmpty(road.isoX - 2, road.isoY, 2, 2, EcoFarm.Field.GameFieldLayer.Default, false))
                        busySides++;

                    if (!field.Mask.IsFull(road.isoX + 2, road.isoY, 2, 2, EcoFarm.Field.GameFieldLayer.Legal) ||
                        !field.Mask.IsEmpty(road.isoX + 2, road.isoY, 2, 2, EcoFarm.Field.GameFieldLayer.Default, false))
                        busySides++;
                    if (busySides > 2)
                        return false;
                }
                return true;
            };
            if (!findGoodPosition(fobject, openedTerritory, searchCenterPoint, predicate, 20))
                return false;
            return true;
            
        }

        /// <summary>
        /// Records a sector only if it is not yet bought and buying it is allowed. Distance is
        /// measured to the sector centre, its origin plus the (4,4) offset.
        /// </summary>
        void checkSectorCalculateDistance(Vector2Int sectorPosition, Vector2 objectCenter, Dictionary<Vector2Int, float> positionsStorage,Vector2 sectorCenterOffset)
        {
            if (!field.isSectorBuyed(sectorPosition.x, sectorPosition.y) && field.canBuySector(sectorPosition.x, sectorPosition.y))
                addPositionCalculateDistance(positionsStorage, sectorPosition, objectCenter, sectorPosition + sectorCenterOffset);
        }

        /// <summary>
        /// Squared distances skip the square root but keep the same ordering as real distances.
        /// Dictionary.Add throws ArgumentException if the same position is recorded twice.
        /// </summary>
        void addPositionCalculateDistance(Dictionary<Vector2Int, float> positionsStorage, Vector2Int position, Vector2 distanceFrom, Vector2 distanceTo)
        {
            float distanceSqr = (distanceFrom - distanceTo).sqrMagnitude;
            positionsStorage.Add(position, distanceSqr);
        }

        /// <summary>
        /// Walks square rings of 8-cell sectors outward from the sector holding objectCenter. It
        /// stops at the first ring, up to ring 15, that holds any buyable sector and returns the
        /// origin of the nearest one. If there is none, objectCenter comes back unchanged.
        /// </summary>
        public Vector2 GetClosestAvailableForBuyingSector(Vector2 objectCenter)
        {
            // Snaps to the sector grid by truncation: x 19.5 gives 2, then 16. The cast truncates
            // toward zero, so small negative values also snap to 0.
            var sectorX = ((int)(objectCenter.x / 8f)) * 8;
            var sectorY = ((int)(objectCenter.y / 8f)) * 8;
            var iterator = 1;
            var sectorCenterOffset = new Vector2(4f, 4f);

            var availableSectors = new Dictionary<Vector2Int, float>();
            // The object's own sector is never tested; the first ring is its eight neighbours.
            while (availableSectors.Count == 0)
            {
                // Covers the top and bottom rows of the ring, corners included: ring 1 checks x
                // offsets -1..1 on rows sectorY-8 and sectorY+8.
                for (int xOffset = -iterator; xOffset <= iterator; xOffset++)
                {
                    checkSectorCalculateDistance(
                        new Vector2Int(sectorX + xOffset * 8, sectorY - iterator * 8), 
                        objectCenter, 
                        availableSectors,
                        sectorCenterOffset);
                    checkSectorCalculateDistance(
                        new Vector2Int(sectorX + xOffset * 8, sectorY + iterator * 8), 
                        objectCenter, 
                        availableSectors,
                        sectorCenterOffset);
                }

                // Covers the left and right columns without the corners already checked above.
                // Ring 1 adds only (sectorX±8, sectorY), making 8 sectors; ring 2 makes 16.
                for (int yOffset = 1 - iterator; yOffset <= iterator - 1; yOffset++)
                {
                    checkSectorCalculateDistance(
                        new Vector2Int(sectorX + iterator * 8, sectorY + yOffset * 8), 
                        objectCenter, 
                        availableSectors,
                        sectorCenterOffset);
                    checkSectorCalculateDistance(
                        new Vector2Int(sectorX - iterator * 8, sectorY + yOffset * 8), 
                        objectCenter, 
                        availableSectors,
                        sectorCenterOffset);
                }
                iterator++;
                // The 15-ring cap ends the loop on a field with no buyable sector.
                if (iterator > 15)
                    break;
            }

            if (availableSectors.Count > 0)
            {
                var closest = availableSectors.OrderBy(entry => entry.Value);
                return closest.ToList().First().Key;
            }
            return objectCenter;
        }

        /// <summary>
        /// Scans every cell of each opened territory, nearest territory first, as a possible object
        /// origin. It keeps the cells the predicate accepts, with the squared distance from the
        /// object's centre to the search point, and commits the closest one. A limit of 0 means all
        /// territories.
        /// </summary>
        private bool findGoodPosition(GameFieldObject fobject, Vector<Vector2Int> openedTerritory, Point3D searchCenterPoint, Predicate<GameFieldObject> predicate, int searchTerritoriesLimit = 0)
        {
            if (searchTerritoriesLimit == 0)
            {
                searchTerritoriesLimit = openedTerritory.length;
            }
            int territoryChecked = 0;
            var availablePositions = new Dictionary<Vector2Int, float>();
            foreach (var territoryPos in openedTerritory.args)
            {
                int territoryStartX = territoryPos.x;
                int territoryStartY = territoryPos.y;
                int territoryEndX = territoryStartX + 8;
                int territoryEndY = territoryStartY + 8;
                for (int sectorIter = territoryStartX; sectorIter < territoryEndX; sectorIter++)
                {
                    for (int sectorIter2 = territoryStartY; sectorIter2 < territoryEndY; sectorIter2++)
                    {
                        // The object's isoX and isoY are overwritten for each tested cell, because
                        // the predicate reads the position from the object itself.
                        fobject.isoX = sectorIter;
                        fobject.isoY = sectorIter2;
                        if (predicate(fobject))
                        {
                            addPositionCalculateDistance(availablePositions, new Vector2Int(fobject.isoX, fobject.isoY),
                                new Vector2(fobject.isoX + fobject.isoSizeX / 2f, fobject.isoY + fobject.isoSizeY / 2f),
                                new Vector2((float)searchCenterPoint.x, (float)searchCenterPoint.y));
                        }
                    }
                }
                territoryChecked += 1;
                // Commits once four territories are scanned or the limit is reached, provided
                // candidates exist; otherwise it keeps adding later territories' cells. Example:
                // with two territories and limit 0, the choice is made after the second. Cells in
                // territories after the commit are never compared.
                if ((territoryChecked > 3 || territoryChecked == searchTerritoriesLimit) && availablePositions.Count > 0)
                {
                    var closest = availablePositions.OrderBy(entry => entry.Value);
                    var closestPosition = closest.ToList().First().Key;
                    fobject.isoX = closestPosition.x;
                    fobject.isoY = closestPosition.y;
                    placeObjInHand(fobject, true);
                    GameController.instance.viewPort.centerViewOn();
                    return true;
                }

                if (territoryChecked > searchTerritoriesLimit)
                    break;
            }
            return false;
        }

        /// <summary>
        /// With find true, the object's iso cell is kept and only its screen x and y are
        /// recomputed. With find false, the object is first moved to the iso cell under the screen
        /// centre.
        /// </summary>
        private void placeObjInHand(GameFieldObject fobject, bool find = false)
        {
            if (!find)
            {
                // Screen y is negated before the iso conversion, as in GetNearestPoint.
                Vector3 screenPoint = GameController.instance.viewPort.ViewportCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2f, Screen.height / 2f));
                Point3D point3D = IsoMath.screenToIso(new Point3D(screenPoint.x, -screenPoint.y, 0.0), false);
                fobject.isoX = (int)point3D.x;
                fobject.isoY = (int)point3D.y;
            }
            Point3D point3D1 = IsoMath.isoToScreen(new Point3D(fobject.isoX, fobject.isoY, fobject.isoZ), false);
            fobject.x = point3D1.x;
            fobject.y = point3D1.y;
        }

        private Point3D GetNearestPoint(GameFieldObject fieldObject)
        {            
            // Only items with growData use the harvest anchor, and only while the helper's last
            // action was a harvest; a later placed part hides it.
            if (fieldObject.libraryItem != null && fieldObject.libraryItem.growData != null && _placeHelper.HasHarvestPosition)
            {
                var harvestPosition = _placeHelper.LastHarvestPosition;
                return new Point3D(harvestPosition.x, _placeHelper.LastHarvestPosition.y, 0.0);
            }

            // Converts the screen centre to world space, flips y, then maps it to iso coordinates.
            Vector3 screenPoint = GameController.instance.viewPort.ViewportCamera.ScreenToWorldPoint(new Vector3((float)(Screen.width / 2), (float)(Screen.height / 2)));
            return IsoMath.screenToIso(new Point3D(screenPoint.x, -screenPoint.y, 0.0), false);

        }

        /// <summary>
        /// Takes every field object whose library id is "opened_territory" as an 8x8 territory
        /// origin. It returns these origins ordered by the squared distance from their centres to
        /// fromPoint; the result is empty when there are none.
        /// </summary>
        private Vector<Vector2Int> getTerritoriesSortedByDist(Point3D fromPoint)
        {
            var availableTerritories = new Dictionary<Vector2Int, float>();
            var sectorCenterOffset = new Vector2(4f, 4f);
            var allObjects = field.getAllObjects;
            var objectCenter = new Vector2((float)fromPoint.x, (float)fromPoint.y);
            foreach (var gameFieldObject in allObjects.args)
            {
                if (gameFieldObject.libraryItem.id == "opened_territory")
                {
                    var v2Pos = new Vector2Int(gameFieldObject.isoX, gameFieldObject.isoY);
                    addPositionCalculateDistance(availableTerritories, v2Pos, objectCenter, v2Pos + sectorCenterOffset);
                }
            }

            var sorted = availableTerritories.OrderBy(entry => entry.Value);
                                 
            var openedTerritories = new Vector<Vector2Int>();
            foreach (var e in sorted.ToList())
            {
                openedTerritories.push(e.Key);
            }
            return openedTerritories;
        }
    }

}
