/*
 * Drives a vehicle back along a precomputed road path to its garage and reports the result to the
 * transport manager. The constructor staggers start times through a static counter, one second for
 * each vehicle still waiting. onActionUpdate counts that delay down before the inherited movement
 * runs. onActionStart takes the path from a pathfinding action and ends at once when there is
 * none. checkMoveAllowed gates every step, marking roads as occupied so vehicles line up at the
 * garage, and onActionFinish releases them before calling an overridable arrival or interruption
 * hook.
 */
using com.evvidor.bigfarm.@field;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.gui;
using EcoFarm;
using EcoFarm.Game;
using UnityEngine;

namespace com.evvidor.bigfarm.transport.actions
{
    public class ActionArrivalVehicleAnimation : ActionMoveVehicleAnimation
    {
        protected bool _inGarageQueue;
        protected bool _soundPlayed;
        private double _startTimer;
        protected GameFieldObject _garage;
        private ActionVehiclePathfinding _pathfinding;
        /// <summary>
        /// Shared by all instances: start slots handed out and not yet released, used as the next
        /// vehicle's start delay in seconds.
        /// </summary>
        private static double _startQueueTimer;

        public ActionArrivalVehicleAnimation(VehicleVO vehicle, GameFieldObject garage, ActionVehiclePathfinding pathfinding, double speed = 1)
            : base(vehicle, null, true, false, speed)
        {
            if (double.IsNaN(_startQueueTimer))
            {
                _startQueueTimer = 0;
            }
            // With the counter at 2, this vehicle waits 2 s and the counter becomes 3.
            _startTimer = _startQueueTimer;
            _startQueueTimer++;
            _inGarageQueue = false;
            _soundPlayed = false;
            _garage = garage;
            _pathfinding = pathfinding;
        }

        public override void onActionStart()
        {
            _path = _pathfinding.path;
            _pathfinding = null;
            base.onActionStart();
            // A null or empty path runs the OnPathNotFound hook and then ends the action straight
            // away.
            if (_path != null && _path.length > 0)
            {
                _vehicle.state = VehicleState.MOVING;
                _vehicle.isWaitingForPath = false;
            }
            else
            {
                OnPathNotFound();
                finishAction();
            }
        }

        protected virtual void OnPathNotFound()
        {
            BigFarmSounds.instance.playFaFa();
            BigFarmGUI.instance.openMessageWindow(string.Empty, BigFarmTexts.TXT_PATH_NOT_FOUND, NPC.TRUCKER, true, null, true);
            Debug.Log("Path not found. Vehicle waiting add new road");
        }

        public override void onActionUpdate()
        {
            // While the delay runs the vehicle does not move. For example, a 1 s delay at 0.4 s
            // frames goes 0.6, 0.2, then -0.2; on that third frame the slot is released and
            // movement begins.
            if (_startTimer > 0)
            {
                _startTimer = _startTimer - Time.deltaTime;
                if (_startTimer <= 0)
                {
                    _startQueueTimer--;
                }
                else
                {
                    return;
                }
            }
            base.onActionUpdate();
            if (_movingFinished)
            {
                return;
            }
            // Switches to HIGH_SPEED only once, when the remaining time has run out and the
            // vehicle is not queued at the garage.
            if (!_speedupUsed && !_inGarageQueue && _vehicle.timeLeft <= 0)
            {
                _speedupUsed = true;
                _vehicle.speed = ActionMoveVehicleAnimation.HIGH_SPEED;
            }
            if (_inGarageQueue && _speedupUsed)
            {
                _speedupUsed = false;
                _vehicle.speed = _defaultSpeed;
            }
            // The engine sound plays once, at two or fewer time units left or after the vehicle's
            // own speedup; unlisted engine types play nothing.
            if (!_soundPlayed && (_vehicle.timeLeft <= 2 || _vehicle.speedupUsed))
            {
                _soundPlayed = true;
                switch (_vehicle.libraryItem.carData.engine)
                {
                    case EngineType.PETROL:
                    {
                        BigFarmSounds.instance.playEngineStopPetrol();
                        break;
                    }
                    case EngineType.DIESEL:
                    {
                        BigFarmSounds.instance.playEngineStopDiesel();
                        break;
                    }
                    case EngineType.YACHT:
                    {
                        BigFarmSounds.instance.playEngineYacht();
                        break;
                    }
                    case EngineType.FISHING_BOAT:
                    {
                        BigFarmSounds.instance.playEngineFishboat();
                        break;
                    }
                    case EngineType.OCEAN_LINER:
                    {
                        BigFarmSounds.instance.playEngineCruiseliner();
                        break;
                    }
                    case EngineType.OCEAN_SCIENCE:
                    {
                        BigFarmSounds.instance.playEngineScienceboat();
                        break;
                    }
                    default:
                    {
                        break;
                    }
                }
            }
        }

        public override void onActionFinish()
        {
            base.onActionFinish();
            _movingFinished = true;
            // Current and next roads still marked occupied are released so vehicles behind can
            // advance.
            if (_currNode != null && _currNode.road.isContainVehicle())
            {
                _currNode.road.removeVehicleFromRoad(_vehicle);
            }
            if (_nextNode != null && _nextNode.road.isContainVehicle())
            {
                _nextNode.road.removeVehicleFromRoad(_vehicle);
            }
            _vehicle.vehicleSprite.alpha = 1;
            // The inherited arrival flag picks which hook reports to the transport manager.
            if (_arrivedAtFinish)
            {
                onVehicleArrivedOnFinish();
            }
            else
            {
                OnVehicleArrivingInterrupted();
            }
        }

        protected virtual void onVehicleArrivedOnFinish()
        {
            TransportManager.instance.onVehicleReturned(_vehicle);
        }

        protected virtual void OnVehicleArrivingInterrupted()
        {
            TransportManager.instance.OnArrivingVehicleInterrupted(_vehicle);
        }

        public override void onActionKilled()
        {
            base.onActionKilled();
            _garage = null;
        }

        protected override bool checkMoveAllowed()
        {
            if (_nextNode == null)
            {
                return true;
            }
            // Movement ends through finishMove when the next road's object is gone or has moved
            // off the node's coordinates, or when the garage lost its link to the main road.
            if (_nextNode.road.gameFieldObject == null || _nextNode.x != _nextNode.road.gameFieldObject.isoX || _nextNode.y != _nextNode.road.gameFieldObject.isoY || _garage.buildingData.nearestRoadConnectedToMain == null)
            {
                finishMove();
                return false;
            }
            // Outside the queue, an occupied next road means waiting. Only on the last free node
            // before that stretch does the vehicle join the queue and mark its own road, so
            // followers stop behind it.
            if (!_inGarageQueue)
            {
                if (_nextNode.road.isContainVehicle())
                {
                    if ((object)_currNode == (object)getLastNodeBeforeQueue())
                    {
                        _inGarageQueue = true;
                        _currNode.road.addVehicleOnRoad(_vehicle);
                    }
                    return false;
                }
                if (_nextNode.next == null)
                {
                    _nextNode.road.addVehicleOnRoad(_vehicle);
                    return true;
                }
            }
            else
            {
                // Inside the queue the vehicle advances only into a free road, releasing the one
                // it leaves.
                if (_nextNode != null && !_nextNode.road.isContainVehicle())
                {
                    if (_currNode.road.isContainVehicle())
                    {
                        _currNode.road.removeVehicleFromRoad(_vehicle);
                    }
                    _nextNode.road.addVehicleOnRoad(_vehicle);
                    return true;
                }
                return false;
            }
            return base.checkMoveAllowed();
        }

        /// <summary>
        /// Walks back from the path's final node to the first road that is free and still has its
        /// game object. For a path ending A, B, C with B and C occupied, it returns A. If no such
        /// node exists, it logs an error and returns null.
        /// </summary>
        protected PathVO getLastNodeBeforeQueue()
        {
            PathVO node = _path.args[_path.length - 1];
            while (node != null)
            {
                if (!node.road.isContainVehicle() && node.road.gameFieldObject != null)
                {
                    break;
                }
                node = node.prev;
            }
            if (node == null)
            {
                Debug.LogError("Что-то не так. Заняты все ноды!");
            }
            return node;
        }
    }
}
