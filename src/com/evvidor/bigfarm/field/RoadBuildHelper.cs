/*
 * Plans a road from a game field object to the main road with a breadth-first search over 2x2 road
 * cells. The constructor runs the search at once, pushing each frontier layer onto a stack until a
 * layer touches a road_2x2 of the main road's segment, nothing can expand, or maxSteps is passed.
 * GetRoadPath then walks those layers backwards from the reached road cell. Visited cells, the
 * current end cell and the walking direction live in fields, so each instance serves one search
 * and one path.
 */
using System;
using System.Collections.Generic;
using com.evvidor.geom;
using com.evvidor.bigfarm.transport;
using EcoFarm.Field;
using System.Linq;
using UnityEngine;

namespace com.evvidor.bigfarm.field
{
    public class RoadBuildHelper
    {
        private readonly GameField field;
        private readonly HashSet<Vector2Int> visitedCells;
        /// <summary>
        /// Preference order for the first backtracking move and the fallback order after that; the
        /// codes match getPositionAlongDirection.
        /// </summary>
        private readonly int[] directions = { 1, 0, 2, 3 };
        /// <summary>
        /// Direction of the last backtracking move; -1 before the first move.
        /// </summary>
        private int pathDirection = -1;
        private readonly GameFieldObject mainRoad;
        /// <summary>
        /// Layer i holds the cells first reached after i expansions; layer 0 is the object's own
        /// footprint.
        /// </summary>
        private readonly Stack<HashSet<Vector2Int>> steps;
        private bool pathFound;
        /// <summary>
        /// After the search, holds the main-road cell that was reached; during GetRoadPath, it
        /// moves to each chosen path cell.
        /// </summary>
        private Vector2Int startPosition;


        public RoadBuildHelper(GameField field, GameFieldObject gameFieldObject, int maxSteps)
        {
            this.field = field;
            visitedCells  = new HashSet<Vector2Int>();
            steps = new Stack<HashSet<Vector2Int>>();
            mainRoad = field.Mask.GetObjectAt(BigFarmGlobals.MAIN_ROAD_1_CELL_X, 0, EcoFarm.Field.GameFieldLayer.Default);
            // Without a main road the search is skipped: no path is found, and GetRoadPath returns
            // an empty stack.
            if (mainRoad == null)
                return;
            var roadFrontier = createRoadFrontierFromFieldObject(gameFieldObject);
            steps.Push(roadFrontier);
            while (!pathFound)
            {
                var nextStepFrontier = createRoadFrontierNextStep(roadFrontier);
                // The layer being built when the road is hit is partial and is not pushed, so the
                // top layer is the one next to the road.
                if (pathFound || nextStepFrontier.Count == 0)
                    break;
                steps.Push(nextStepFrontier);
                // The layer that exceeds maxSteps is still pushed, so up to maxSteps+1 layers are
                // kept.
                if (steps.Count > maxSteps)
                    break;
                roadFrontier = nextStepFrontier;
                
            }
        }

        /// <summary>
        /// Pops layers from the road end down to, but not including, the footprint layer, picking
        /// in each layer a cell two cells from the previous pick. The result pops from the cell
        /// next to the object toward the road. Layers F0, F1, F2 give two cells; the result is
        /// empty when the road borders the footprint.
        /// </summary>
        public Stack<Vector2Int> GetRoadPath()
        {
            var path = new Stack<Vector2Int>();
            while (steps.Count > 1)
            {
                var previousStartPos = startPosition;
                path.Push(getNextRoadPositionFromStep(steps.Pop()));
                // If no cell of the layer neighbours the current position, startPosition stays put
                // and the path is abandoned with null.
                if (previousStartPos == startPosition)
                {
                    Debug.LogWarning("cant construct road");
                    return null;
                }
            }
            return path;
        }

        public bool IsPathFound { get { return pathFound; } }

        private Vector2Int getPositionAlongDirection(int direction)
        {
            if (direction == 0)
                return new Vector2Int(startPosition.x - 2, startPosition.y);
            if (direction == 2)
                return new Vector2Int(startPosition.x + 2, startPosition.y);
            if (direction == 3)
                return new Vector2Int(startPosition.x, startPosition.y + 2);
            if (direction == 1)
                return new Vector2Int(startPosition.x, startPosition.y - 2);
            return startPosition;
        }

        /// <summary>
        /// Tries the previous direction first, drops the opposite of it, then tries the rest in
        /// array order. When none matches, the unchanged startPosition is returned.
        /// </summary>
        private Vector2Int getNextRoadPositionFromStep(HashSet<Vector2Int> step)
        {
            var variants = new List<int>(directions);
            var direction = pathDirection;
            if (pathDirection != -1)
            {
                variants.Remove(Direction.getOppositeDirection(pathDirection));
            }
            else
            {
                direction = variants[0];
            }

            while (variants.Count > 0)
            {
                variants.Remove(direction);
                var findPosition = getPositionAlongDirection(direction);
                if (step.Contains(findPosition))
                {
                    startPosition = findPosition;
                    pathDirection = direction;
                    break;
                }
                if (variants.Count > 0)
                    direction = variants[0];
            }

            return startPosition;
        }

        /// <summary>
        /// Removes the object from the mask for a moment so its own cells test as free, collects
        /// the road-capable 2x2 cells over its footprint, then puts it back.
        /// </summary>
        private HashSet<Vector2Int> createRoadFrontierFromFieldObject(GameFieldObject gameFieldObject)
        {
            field.Mask.SetObject(gameFieldObject, false);
            var isoXBase = gameFieldObject.isoX;
            var isoYBase = gameFieldObject.isoY;
            var isoXlimit = isoXBase + gameFieldObject.isoSizeX;
            var isoYlimit = isoYBase + gameFieldObject.isoSizeY;

            // Odd origins are lowered to even so candidates sit on the even road grid: origin 5
            // with size 3 tests x 4 and x 6.
            if (isoXBase % 2 != 0) //fix object pos in case of non-even pos
                --isoXBase;

            if (isoYBase % 2 != 0) //fix object pos in case of non-even pos
                --isoYBase;

            var roadFrontier = new HashSet<Vector2Int>();
            for (int isoX = isoXBase; isoX < isoXlimit; isoX += 2)
            {
                for (int isoY = isoYBase; isoY < isoYlimit; isoY += 2)
                {
                    var isoXisoYPoint = new Vector2Int(isoX, isoY);
                    if (!canPlaceRoadAt(isoXisoYPoint))
                        continue;
                    roadFrontier.Add(isoXisoYPoint);
                    visitedCells.Add(isoXisoYPoint);
                }
            }
            field.Mask.SetObject(gameFieldObject, true);
            return roadFrontier;
        }

        /// <summary>
        /// Expands each frontier cell two cells in four directions. Once the main road is reached,
        /// the loop stops and returns the partial frontier.
        /// </summary>
        private HashSet<Vector2Int> createRoadFrontierNextStep(HashSet<Vector2Int> fromFrontier)
        {
            var newFrontier = new HashSet<Vector2Int>();
            foreach (var cell in fromFrontier)
            {
                if (checkGoodRoadFound(new Vector2Int(cell.x + 2, cell.y), newFrontier)) break;
                if (checkGoodRoadFound(new Vector2Int(cell.x - 2, cell.y), newFrontier)) break;
                if (checkGoodRoadFound(new Vector2Int(cell.x, cell.y + 2), newFrontier)) break;
                if (checkGoodRoadFound(new Vector2Int(cell.x, cell.y - 2), newFrontier)) break;
            }
            return newFrontier;
        }
        /// <summary>
        /// An unvisited placeable cell joins the next layer and is marked visited. A non-placeable
        /// cell is the goal only if it holds a road_2x2 in the main road's segment. Other blocked
        /// cells are not marked visited.
        /// </summary>
        private bool checkGoodRoadFound(Vector2Int roadPosition, HashSet<Vector2Int> newFrontier)
        {
            if (!visitedCells.Contains(roadPosition))
            {
                if (canPlaceRoadAt(roadPosition))
                {
                    newFrontier.Add(roadPosition);
                    visitedCells.Add(roadPosition);
                }
                else
                {
                    var road = field.Mask.GetObjectAt(roadPosition.x, roadPosition.y, EcoFarm.Field.GameFieldLayer.Default);

                    if (road != null && road.libraryItem.id == "road_2x2" && road.roadData.segment == mainRoad.roadData.segment)
                    {
                        pathFound = true;
                        startPosition = roadPosition;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// A 2x2 road cell is allowed only if it touches none of the listed tagged sectors, lies
        /// fully on Legal ground, and is empty on the Default layer.
        /// </summary>
        private bool canPlaceRoadAt(Vector2Int position)
        {
            
            if (field.taggedSectors != null)
            {
                var tagNames = new[] { "water", "blocked", "coast", "university", "city_park" };
                foreach (var tag in tagNames)
                {
                    var taggedSector = field.taggedSectors.getSectorByTag(tag);
                    if (taggedSector != null && 
                        taggedSector is checkers.TagCheckerMask && 
                        ((checkers.TagCheckerMask)taggedSector).isRectPartiallyIntersect(position.x, position.y, 2, 2))
                        return false;
                }
            }

            if (!field.Mask.IsFull(position.x, position.y, 2, 2, EcoFarm.Field.GameFieldLayer.Legal))
                return false;

            if (!field.Mask.IsEmpty(position.x, position.y, 2, 2, EcoFarm.Field.GameFieldLayer.Default, true))
                return false;

            return true;
        }
    }

}
