/*
 * Moves a vehicle sprite along a list of path nodes, one road segment at a time. _progress runs
 * from 0 to 1 between _currNode and _nextNode. At 1, the next node becomes current and
 * vehicleNodeChanged re-parents the sprite to the new road's field object. Each frame the actual
 * speed eases toward a target that checkSpeedLimit sets from traffic ahead or a speedup. Optional
 * fades run alongside, and the roads under the vehicle are flagged canNotDelete until it leaves
 * them. The action finishes once movement has stopped and no fade is running.
 */
using com.evvidor.actions;
using com.evvidor.bigfarm.@field;
using UnityEngine;

namespace com.evvidor.bigfarm.transport.actions
{
	public class ActionMoveVehicleAnimation : Action
	{
		/// <summary>
		/// Target speed after a speedup. The normal target is 1, and 0.5 when following another
		/// vehicle.
		/// </summary>
		protected static int HIGH_SPEED = 12;
		/// <summary>
		/// Used twice: fade-out starts when this many nodes or fewer remain, and at speed 1 a full
		/// fade takes this many seconds.
		/// </summary>
		protected static int FADE_DURATION = 2;

		// adaptation with Unity
		private readonly float accelerationLimit = 0.3f;
		
		protected VehicleVO _vehicle;
		protected Vector<PathVO> _path;

		protected PathVO _currNode;
		protected PathVO _nextNode;
		protected int _currNodeIdx;
		protected double _progress;

		protected bool _speedupUsed;
		protected double _defaultSpeed;

		protected bool _fadeStarted;
		protected double _fadeAlpha;
		protected int _fadeMultiplier;
		public bool _fadeIn;
		private bool _fadeOut;
		
		private int _lastIdx;
		/// <summary>
		/// Distance in field coordinates from the current road object to the next one, set in
		/// vehicleNodeChanged.
		/// </summary>
		private double _distX;
		private double _distY;
		private double lastX;
		private double lastY;
		/// <summary>
		/// Actual speed, which eases toward _vehicle.speed (the target).
		/// </summary>
		private double speed;
		
		/// <summary>
		/// Set when the node after the current one is null, meaning the last node was reached.
		/// </summary>
		protected bool _arrivedAtFinish;
		/// <summary>
		/// Set by finishMove, either on arrival or when the road ahead was refused.
		/// </summary>
		protected bool _movingFinished;
		
	
		
		public ActionMoveVehicleAnimation(VehicleVO vehicle, Vector<PathVO> path, bool fadeIn, bool fadeOut, double speed = 1d)
		{
			if (vehicle == null)
			{
				UnityEngine.Debug.LogError("Автомобиль не задан");
			}
			_vehicle = vehicle;
			// The target starts at the given speed, but checkSpeedLimit overwrites it on every
			// moving frame.
			_vehicle.speed = _defaultSpeed = speed;
			_vehicle.initializeSprite();
			_path = path;
			_fadeIn = fadeIn;
			_fadeOut = fadeOut;
			
			_arrivedAtFinish = false;
			_movingFinished = false;
		}
		
		override public void onActionStart()
		{
			try
			{
				// Another action still owns the vehicle, so this one does not start moving it.
				if (_vehicle.activeAction != null)
				{
					UnityEngine.Debug.LogError("Vehicle already has an activeAction " + _vehicle.activeAction);
					return;
				}
			}
			catch (System.Exception)
			{
				UnityEngine.Debug.LogError("ActionMoveVehicleAnimation onActionStart error");
				return;
			}

			_vehicle.activeAction = this;
			
			if (_path != null && _path.length > 0)
			{
				_speedupUsed = false;
				_fadeStarted = false;
				_fadeAlpha = 0;
				_fadeMultiplier = 0;
				
				_currNodeIdx = 0;
				_currNode = _path.args[_currNodeIdx];
				_nextNode = _currNode.next;
				
				_progress = 0;
				_distX = _distY = 0;
				
				vehicleNodeChanged(_currNode, _nextNode);

				// Index of the last node. Fade-out compares the number of remaining nodes against
				// it.
				_lastIdx = _path.length - 1;
				if (_fadeIn)
				{
					fade(1);
				}
			}
			else
			{
				com.evvidor.utils.Debug.instance.writeLog("ActionMoveVehicleAnimation Путь не задан или пуст.");
			}
		}
		
		override public void onActionUpdate()
		{
			if (_path == null)
			{
				return;
			}

			// On arrival, finishMove sees _arrivedAtFinish already set, so it does not start a
			// fade.
			if (_nextNode == null && !_arrivedAtFinish)
			{
				_arrivedAtFinish = true;
				if (!_movingFinished)
				{
					finishMove();
				}

				// An overriding finishMove may end the action; if so, the rest of the update is
				// skipped.
				if (state != STATE_STARTED)
				{
					return;
				}
			}
			
			if (_fadeOut && !_fadeStarted)
			{
				_fadeAlpha = _vehicle.vehicleSprite.alpha;
				// For example, with 10 nodes _lastIdx is 9, so fade-out starts at node index 7.
				if (_lastIdx - _currNodeIdx <= FADE_DURATION && _fadeAlpha > 0)
				{
					fade(-1);
				}
			}
			if (!_movingFinished)
			{
				// A speedup requested on the vehicle object from outside is picked up here once.
				if (!_speedupUsed && _vehicle.speedupUsed)
				{
					speedup();
				}
				checkSpeedLimit();
				if (speed < _vehicle.speed)
				{
					// if vehicle still enters the road or hurries up, it accelerate faster to reach max speed there.
					if (_fadeIn && _fadeStarted)
					{
						speed = _vehicle.speed;
					}
					else
					{
						double l = _vehicle.speed - speed;
						// The squared gap drives acceleration, with accelerationLimit as the
						// floor. From 0 toward 1 at dt 0.02 this adds 0.06. Near the target, the
						// 0.3 floor still adds 0.018 per frame.
						speed += Time.deltaTime * 3 * Mathf.Max(accelerationLimit, (float)(l*l));
					}
				}
				else if (speed > _vehicle.speed + 0.1f)
				{
					// More than 0.1 above the target, the vehicle slows by 3 units per second.
					// Inside that band it snaps to the target.
					speed -= 10 * Time.deltaTime * accelerationLimit;
				}
				else
				{
					speed = _vehicle.speed;
				}
				
				// On the final segment without fade-out, the second half slows down. k grows from
				// 0 to 1, so k(k−2) falls from 0 to −1 and the effective speed drops to 0.1 at the
				// end. At speed 1 and k=0.5 the result is 1 + 0.9 × (−0.75) = 0.325.
				if (!_fadeOut && _nextNode != null && _nextNode.next == null && _progress > 0.5)
				{
					float k = (float)(_progress - 0.5) / 0.5f;

					_progress += Time.deltaTime * (speed + (speed - 0.1f) * k * (k - 2));
				}
				else
				{
					_progress += Time.deltaTime * speed;
				}
				
				if (_progress < 1)
				{
					// After a refused step, _nextNode equals _currNode and the sprite stays where
					// it is.
					if (_currNode != _nextNode)
					{
						double prog = _progress * 100;
						if (_vehicle.vehicleSprite.direction == Direction.NW)
						{
							// x starts at offsetX and adds distX × progress, reaching the next
							// road's origin at 1. For example, current x 100 and next x 164 give
							// offsetX −64, so x is −32 at progress 0.5. y is negated and shifted
							// by a constant that depends on the facing.
							_vehicle.vehicleSprite.x = _vehicle.vehicleSprite.offsetX + _distX * prog / 100;
							_vehicle.vehicleSprite.y = -(_vehicle.vehicleSprite.offsetY + _distY*prog/100-64);
						}else if (_vehicle.vehicleSprite.direction == Direction.NE)
						{
							_vehicle.vehicleSprite.x = _vehicle.vehicleSprite.offsetX+ _distX*prog/100;
							_vehicle.vehicleSprite.y = -(_vehicle.vehicleSprite.offsetY+ _distY*prog/100-32);
						}else if (_vehicle.vehicleSprite.direction == Direction.SE)
						{
							_vehicle.vehicleSprite.x = _vehicle.vehicleSprite.offsetX+ _distX*prog/100;
							_vehicle.vehicleSprite.y = -(_vehicle.vehicleSprite.offsetY+ _distY*prog/100+64);
						}else if (_vehicle.vehicleSprite.direction == Direction.SW)
						{
							_vehicle.vehicleSprite.x = _vehicle.vehicleSprite.offsetX+ _distX*prog/100;
							_vehicle.vehicleSprite.y = -(_vehicle.vehicleSprite.offsetY+ _distY*prog/100+32);
						}
					}
				}
				else
				{
					_progress = 0;
					// The road just left may be deleted again. The road entered keeps the flag set
					// by vehicleNodeChanged.
					_currNode.road.canNotDelete = false;
					_currNode = _nextNode;
					_currNodeIdx++;
					_nextNode = _currNode.next;
					if (checkMoveAllowed())
					{
						vehicleNodeChanged(_currNode, _nextNode);
					}
					else
					{
						// Holding _nextNode on _currNode freezes movement while finishMove's
						// fade-out runs.
						_nextNode = _currNode;
					}
				}
			}
			if (_fadeStarted)
			{
				if (_fadeMultiplier == 0)
				{
					_fadeStarted = false;
				}
				// At speed 1 with FADE_DURATION 2, alpha changes by half per second. It is then
				// clamped to 0 or 1, which ends the fade.
				_fadeAlpha += Time.deltaTime * _vehicle.speed / FADE_DURATION * _fadeMultiplier;
				if (_fadeAlpha <= 0f || _fadeAlpha >= 1)
				{
					_fadeAlpha = _fadeMultiplier <= 0 ? 0 : 1;
					_fadeMultiplier = 0;
					_fadeStarted = false;
				}
				_vehicle.vehicleSprite.alpha = _fadeAlpha;
				if (_vehicle.vehicleSprite.alpha == 0)
				{
					_vehicle.vehicleSprite.parent.removeChild(_vehicle.vehicleSprite);
				}
			}
			// Subclasses override TryToFinish to choose between finishing and cancelling.
			TryToFinish();
		}
	
		override public void onActionFinish()
		{
			// A mismatched owner is only logged. The owner is cleared only when it is this action,
			// so another action's claim survives.
			if (_vehicle.activeAction != this && _vehicle.activeAction != null)
			{
				UnityEngine.Debug.LogError("VEHICLE: " + _vehicle.vehicleId + 
										   "Incorrect vehicle activeAction onFinish this " + ToString() + 
										   " old " + _vehicle.activeAction.ToString() +
										   (this != _vehicle.activeAction ? string.Empty : "[they equals]"));
			}
			if (_vehicle.activeAction == this)
				_vehicle.activeAction = null;
			// Releases delete protection on any road this action still holds.
			if(_currNode != null)
				_currNode.road.canNotDelete = false;
			if(_nextNode != null)
				_nextNode.road.canNotDelete = false;
		}
		
		override public void onActionKilled()
		{
			_vehicle = null;
			_path = null;
			_currNode = null;
			_nextNode = null;
		}

		//========================================================================================

		protected void vehicleNodeChanged(PathVO currNode, PathVO nextNode)
		{
			// Detaches the sprite so it can be re-added to the next road's object. Facing comes
			// from the iso step, and both roads are flagged not deletable. The offsets place the
			// sprite at the current road relative to the next one, so progress moves it to 0. With
			// no next node, the sprite sits on the current road with zero offset.
			if (_vehicle.vehicleSprite.parent != null && nextNode != null)
			{
				_vehicle.vehicleSprite.parent.removeChild(_vehicle.vehicleSprite);
			}
			currNode.road.canNotDelete = true;
			
			if (nextNode != null)
			{
				nextNode.road.canNotDelete = true;
				_vehicle.vehicleSprite.direction = Direction.getDirectionByCoords(nextNode.road.gameFieldObject.isoX - currNode.road.gameFieldObject.isoX,
					nextNode.road.gameFieldObject.isoY - currNode.road.gameFieldObject.isoY);
				_distX = _nextNode.road.gameFieldObject.x - _currNode.road.gameFieldObject.x;
				_distY = _nextNode.road.gameFieldObject.y - _currNode.road.gameFieldObject.y;
				_vehicle.vehicleSprite.x = _vehicle.vehicleSprite.offsetX = currNode.road.gameFieldObject.x - nextNode.road.gameFieldObject.x;
				_vehicle.vehicleSprite.y = _vehicle.vehicleSprite.offsetY = -(currNode.road.gameFieldObject.y - nextNode.road.gameFieldObject.y);
				nextNode.road.addVehicleSpriteToFieldObject(_vehicle.vehicleSprite);
			}
			// to finish the path wait for speedup and fade out
			else
			{
				_vehicle.vehicleSprite.offsetX = 0;
				_vehicle.vehicleSprite.offsetY = 0;
				currNode.road.addVehicleSpriteToFieldObject(_vehicle.vehicleSprite);
			}
		}
		
		/// <summary>
		/// Sets the target speed. It is HIGH_SPEED after a speedup; otherwise 0.5 when a fully
		/// opaque NPC vehicle with the same facing is ahead within 130 units, else 1. Only NE and
		/// SW test for a vehicle ahead, by world x; NW and SE never find one.
		/// </summary>
		protected void checkSpeedLimit()
		{
			if (_speedupUsed)
			{
				_vehicle.speed = HIGH_SPEED;
				return;
			}

			var sameRoad = false;

			var vehicles = TransportManager.instance.npcVehicles.args;
			foreach (var v in vehicles)
			{
				if (_vehicle.vehicleSprite != null && _vehicle != v && v.vehicleSprite != null &&
					v.vehicleSprite.direction == _vehicle.vehicleSprite.direction)
				{
					var p1 = _vehicle.vehicleSprite.target.transform.position;
					var p2 = v.vehicleSprite.target.transform.position;
					var closeAhead = false;
					// World distance between the sprites' transforms. dist > 0 ignores a vehicle
					// at the exact same position.
					var dist = Vector3.Distance(p1, p2);
					switch (_vehicle.vehicleSprite.direction)
					{
						case Direction.NE:
							if(p1.x < p2.x && dist <= 130 && dist > 0) closeAhead = true;
							break;
						case Direction.NW:
							break;
						case Direction.SE:
							break;
						case Direction.SW:
							if(p1.x > p2.x && dist <= 130 && dist > 0) closeAhead = true;
							break;
					}

					if (closeAhead && v.vehicleSprite.alpha == 1.0)
					{
						sameRoad = true;
					}
				}
			}

			if (sameRoad)
			{
				_vehicle.speed = 0.5;
			}
			else
			{
				_vehicle.speed = 1f;
			}
		}

		/// <summary>
		/// Refuses the next step when its road object is gone or no longer sits at the grid
		/// coordinates stored in the path node. finishMove then fades the vehicle out.
		/// </summary>
		protected virtual bool checkMoveAllowed()
		{
			if (_nextNode != null)
			{
				if (_nextNode.road.gameFieldObject == null || _nextNode.x != _nextNode.road.gameFieldObject.isoX || _nextNode.y != _nextNode.road.gameFieldObject.isoY)
				{
					finishMove();
					return false;
				}
			}
			return true;
		}
		
		/// <summary>
		/// A positive multiplier fades in from alpha 0; zero or negative fades out from alpha 1.
		/// onActionUpdate applies the change each frame.
		/// </summary>
		protected void fade(int multiplier)
		{
			_fadeStarted = true;
			_fadeMultiplier = multiplier <= 0 ? -1 : 1;
			_fadeAlpha = multiplier <= 0 ? 1 : 0;
			_vehicle.vehicleSprite.alpha = _fadeAlpha;
		}
		
		/// <summary>
		/// The flag makes checkSpeedLimit keep HIGH_SPEED for the rest of the path.
		/// </summary>
		protected void speedup()
		{
			_speedupUsed = true;
			_vehicle.speed = HIGH_SPEED;
		}
		
		/// <summary>
		/// A stop before the end fades the vehicle out; a normal arrival does not fade here.
		/// </summary>
		protected virtual void finishMove()
		{
			_movingFinished = true;

			if (!_arrivedAtFinish)
			{
				_fadeAlpha = _vehicle.vehicleSprite.alpha;
				fade(-1);
			}
		}

		protected virtual void TryToFinish()
		{
			if (_movingFinished && !_fadeStarted)
			{
				finishAction();
			}
		}
	}
}
