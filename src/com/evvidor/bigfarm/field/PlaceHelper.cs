/*
 * Remembers the last placement event, either a harvested cell or a placed part, and derives a
 * direction for the next part from consecutive parts. One action value holds both memories, so
 * recording one hides the other, and Reset forgets only a part series. In GetNextPartPosition,
 * direction codes 0, 1, 2, 3 map to -x, -y, +x, +y.
 */
using com.evvidor.bigfarm.transport;
using System;
using UnityEngine;

namespace com.evvidor.bigfarm.field
{
    public class PlaceHelper
    {
        private ActionType _lastAction = ActionType.Clear;
        private Vector2Int _lastPartPosition;
        private Vector2Int _lastHarvestPosition;
        /// <summary>
        /// -1 means no direction; it becomes 2 (+x) after a part is added and on Reset.
        /// </summary>
        private int _currentDirection = -1;
        /// <summary>
        /// Counts turns made since the last placed part; SwitchDirection refuses after three.
        /// </summary>
        private int directionSwitchCounter;

        private enum ActionType
        {
            Harvest,
            Place,
            Clear
        }

        public PlaceHelper()
        {
        }

        public Vector2Int LastHarvestPosition
        {
            get
            {
                return _lastHarvestPosition;
            }
            set
            {
                _lastAction = PlaceHelper.ActionType.Harvest;
                _lastHarvestPosition = value;
            }
        }

        public bool HasHarvestPosition
        {
            get
            {
                return _lastAction == PlaceHelper.ActionType.Harvest;
            }
        }

        public bool HasLastPart
        {
            get
            {
                return _lastAction == PlaceHelper.ActionType.Place;
            }
        }

        public void Reset()
        {
            if (_lastAction != ActionType.Place)
                return;

            _lastAction = PlaceHelper.ActionType.Clear;
            _currentDirection = 2;
        }

        /// <summary>
        /// If the previous action was also a part and the new one lies within Manhattan distance 2
        /// of it, the direction follows that step; a farther part resets it to +x. After a harvest,
        /// the earlier direction is kept. Example: parts at (4,4) then (6,4) give a delta of (2,0).
        /// </summary>
        public void PartAddedAt(int positionX, int positionY)
        {
            directionSwitchCounter = 0;
            
            if (_lastAction == ActionType.Place)
            {
                int deltaX = positionX - _lastPartPosition.x;
                int deltaY = positionY - _lastPartPosition.y;
                bool differenceLittlerThan3 = Math.Abs(deltaX) + Math.Abs(deltaY) < 3;
                if (differenceLittlerThan3)
                {
                    _currentDirection = Direction.getDirectionByCoords(deltaX, deltaY);
                }
                else
                {
                    _currentDirection = -1;
                }
            }
            _lastPartPosition.x = positionX;
            _lastPartPosition.y = positionY;
            _lastAction = ActionType.Place;
            if (_currentDirection == -1)
            {
                _currentDirection = 2;
            }
        }

        /// <summary>
        /// Steps one part size away from the last part: direction 3 with a 2x3 part at (8,8) gives
        /// (8,11). A direction outside 0..3 returns the last part position itself.
        /// </summary>
        public Vector2Int GetNextPartPosition(int partSizeX, int partSizeY)
        {
            int nextOffsetX = 0;
            int nextOffsetY = 0;
            switch (_currentDirection)
            {
                case 2:
                    nextOffsetX = 1;
                    break;
                case 0:
                    nextOffsetX = -1;
                    break;
                case 1:
                    nextOffsetY = -1;
                    break;
                case 3:
                    nextOffsetY = 1;
                    break;
            }

            return new Vector2Int(_lastPartPosition.x + nextOffsetX * partSizeX, _lastPartPosition.y + nextOffsetY * partSizeY);
        }

        /// <summary>
        /// Rotates 2, 3, 0, 1 and so on. It returns false once three turns have been made since the
        /// last PartAddedAt, so the start direction plus three turns offers each of the four
        /// directions once.
        /// </summary>
        public bool SwitchDirection()
        {
            if (directionSwitchCounter > 2)
                return false;

            directionSwitchCounter++;
            _currentDirection++;
            if (_currentDirection > 3)
            {
                _currentDirection = 0;
            }
            return true;
        }
    }

}
