/*
 * Draws a screen-space snowfall of up to 50 flakes that fly from a screen edge toward random
 * points, shrink as they age, and return to a pool when their life runs out. init stores the
 * screen size and starts an ActionSnowfallInit in the snowfall action queue. handlerSnowfallInit
 * takes the cosine and sine tables from that action, and respawnSnowflake reads them, so flakes
 * need the tables to be in place before animation runs. Turning isAnimationEnabled on starts an
 * ActionSnowfallAnimation; update moves, ages and wraps the flakes on each call, and scroll shifts
 * them against camera movement.
 */
using System;
using com.evvidor.actions;
using com.evvidor.bigfarm;
using flash.display;
using flash.events;
using UnityEngine;

namespace com.evvidor.bigfarm.snowfall {
	public class Snowfall:FSprite
	{
		/// <summary>
		/// Spawn layouts for respawnSnowflake: A starts flakes at a side or the top with mostly
		/// downward targets, B at any edge with targets anywhere on screen. The constructor selects
		/// A.
		/// </summary>
		private uint TYPE_A = 1;
		private uint TYPE_B = 2;
		
		/// <summary>
		/// Direction lookup tables, one entry per 5 degrees, supplied by ActionSnowfallInit.
		/// </summary>
		private Vector<double> _cos, _sin;
		private Vector< Snowflake> _snowflakes;
		/// <summary>
		/// Pool of retired flakes, kept hidden and reused before any new sprite is created.
		/// </summary>
		private Vector< Snowflake> _snowflakesQueue;
		
		private int MAX_SNOWFLACKES = 50;

		private double PARALLAX_OFFSET = 0.5;
		/// <summary>
		/// Upper bound in seconds on a flake's life; a flake's scale is its remaining life divided
		/// by this.
		/// </summary>
		private double SNOWFLAKE_LIFETIME = 20;
		private uint SNOWFLAKE_RADIUS = 10;

		private double _oldScrollX;
		private double _oldScrollY;
		
		private uint _screenWidth;
		private uint _screenHeight;
		private uint _screenHeightSqrt;
		/// <summary>
		/// Despite the name, this holds the squared diagonal (width² + height²), used to scale
		/// lifetimes by squared travel distance.
		/// </summary>
		private uint _screenDiagonalSqrt;
		
		private uint _type;
		
		private ActionSnowfallAnimation _actionAnimation;
		
		private bool _isAnimationEnabled;
	
		private bool _isInited;
		
		public Snowfall()
		{
			_type = TYPE_A;
			_snowflakes = new Vector<Snowflake>(new Snowflake[0]);
			_snowflakesQueue = new  Vector<Snowflake>(new Snowflake[0]);
			_isAnimationEnabled = false;
			
			_isInited = false;
			
			mouseChildren = false;
			mouseEnabled = false;
		}
		
		public  void  init(int width, int height)
		{ 
			// A repeated call logs an error but still resizes and starts another init action.
			if (_isInited) {
				Debug.LogError("Snowfall is already inited");
			}
			onScreenResize(width, height);
			
			ActionSnowfallInit action = new ActionSnowfallInit(this);
			ActionManager.instance.startAction(action, BigFarmGlobals.SNOWFALL_ANIMATION_QUEUE, false);
			
		}
		
		public  void  handlerSnowfallInit(ActionSnowfallInit fevent)
		{ 
			ActionSnowfallInit initAction = fevent;
			this._cos = initAction.cos;
			this._sin = initAction.sin;
			this.isAnimationEnabled = this._isAnimationEnabled;
			this._isInited = true;
		}
		
		public  void scroll(double sx, double sy)
		{
			// Each flake is moved by the change in scroll since the previous call, so the snow
			// stays fixed on screen while the view pans. The last scroll position is stored even
			// when animation is off.
			if (!Double.IsNaN(_oldScrollX) && !Double.IsNaN(_oldScrollY) && _isAnimationEnabled) {
				foreach (var flake in _snowflakes.args) {
					flake.x -= sx - _oldScrollX;
					flake.y = -(flake.y + (sy - _oldScrollY));
				}
			}
			
			_oldScrollX = sx;
			_oldScrollY = sy;
		}
		
		internal void update() {
			if (!_isAnimationEnabled) {
				return;
			}
			// At most one flake is added per call, so the count climbs to 50 over 50 calls rather
			// than at once.
			if (_snowflakes.length < MAX_SNOWFLACKES) {
				respawnSnowflake();
			}
			// Iterating backwards keeps indices valid when an expired flake is spliced out.
			for (int i = _snowflakes.length - 1; i >= 0 ;i-- ) {
				Snowflake snowflake = _snowflakes.args[i];
				snowflake.x = snowflake.x + snowflake.velX;
				snowflake.y = -(snowflake.y - snowflake.velY);
				// Life is reduced by frame time, so a flake's life in seconds is independent of
				// frame rate while movement is per call.
				snowflake.lifeTime -= Time.deltaTime;
				snowflake.ratio = snowflake.lifeTime / SNOWFLAKE_LIFETIME;
				
				// An expired flake is hidden and pooled, not destroyed, so its sprite stays a
				// child and is reused on the next respawn.
				if (snowflake.lifeTime <= 0) {
					snowflake.visible = false;
					  
					_snowflakes.splice(i,1);
					_snowflakesQueue.push(snowflake);
				} else {
					snowflake.scaleY = snowflake.scaleX = snowflake.ratio;
					
					// A 50 pixel margin on each side lets a flake leave the screen fully before it
					// wraps to the opposite edge.
					if (snowflake.x < -50) {
						snowflake.x = _screenWidth + 50;
					} else if (snowflake.x > _screenWidth + 50) {
						snowflake.x = -50;
					}
					
					if (snowflake.y < -(_screenHeight + 50)) {
						snowflake.y = _screenHeight + 50;
					} else if (snowflake.y > _screenHeight - 50) {
						snowflake.y = -50;
					}
				}
			}
		}
		
		/// <summary>
		/// With no argument, takes a pooled flake or creates and adds a new one, and registers it
		/// as active. A flake that is passed in is only re-aimed, not added to the active list.
		/// </summary>
		private  Snowflake respawnSnowflake(Snowflake snowflake = null) { 
			if (snowflake == null) {
				if (_snowflakesQueue.length > 0) {
					snowflake = _snowflakesQueue.pop();
					snowflake.visible = true;
				} else {
					snowflake = new Snowflake(SNOWFLAKE_RADIUS);
					addChild(snowflake);
				}
				_snowflakes.push(snowflake);
			}
			  
			bool side;
			// Other type values leave the start and finish points as they were, so a flake
			// respawns from its previous positions.
			if (_type == TYPE_A) {
				side =  UnityEngine.Random.value >= 0.5;
				if (side) {
					snowflake.startX = (UnityEngine.Random.value > 0.5) ? (-50d) : (_screenWidth + 50d);
					snowflake.startY = UnityEngine.Random.value * (_screenHeight * 0.8) - 50;
					snowflake.finishY = UnityEngine.Random.value * _screenHeight + snowflake.startY; 
				} else {
					snowflake.startX = UnityEngine.Random.value * (_screenWidth + 100) - 50;
					snowflake.startY = -50; 
					snowflake.finishY = UnityEngine.Random.value * _screenHeight + _screenHeight * 0.3; 
				}
				snowflake.finishX = UnityEngine.Random.value * (_screenWidth + 100) - 50; 
			} else if (_type == TYPE_B) {
				side =  UnityEngine.Random.value >= 0.5;
				if (side) {
					snowflake.startX = (UnityEngine.Random.value > 0.5) ? (-50d) : (_screenWidth + 50d);
					snowflake.startY =  UnityEngine.Random.value * (_screenHeight + 100) - 50;
				} else {
					snowflake.startX = UnityEngine.Random.value * (_screenWidth + 100) - 50;
					snowflake.startY = (UnityEngine.Random.value > 0.5) ? (-50d) : (_screenHeight + 50d);
				}
				snowflake.finishX = UnityEngine.Random.value * _screenWidth;
				snowflake.finishY = UnityEngine.Random.value * _screenHeight;
			}
			
			   
			snowflake.x = snowflake.startX;
			snowflake.y = snowflake.startY;
			snowflake.scaleY = snowflake.scaleX = 1;
			
			double w = snowflake.finishX - snowflake.startX;
			double h = snowflake.finishY - snowflake.startY;
			// The travel angle in degrees is cut to an int, so fractions are dropped toward zero
			// before it is mapped into 0..360.
			int direction = (int)((Mathf.Atan2((float)h, (float)w) * 180 / 3.1415927f));
			if (direction < 0) {
				while (direction < 0) {
					direction += 360;
				}
			} else if (direction > 360) {
				direction = direction % 360;
			}
			// The tables hold one entry per 5 degrees, so 0..360 maps to index 0..72. For example,
			// 270 degrees gives index 54, and index 72 (exactly 360) is the tables' last entry.
			direction = direction / 5;

			snowflake.velX = _cos.args[direction]*snowflake.speed;
			snowflake.velY = _sin.args[direction]*snowflake.speed;
			// Lifetime grows with squared travel distance relative to the squared diagonal. For
			// example, on an 800×600 screen the divisor is 1,000,000; a trip of 400 by 300 gives
			// 250,000 / 1,000,000 × 20 = 5 seconds, and trips as long as the diagonal or longer
			// are capped at 20.
			snowflake.lifeTime = (w * w + h * h) / _screenDiagonalSqrt * SNOWFLAKE_LIFETIME;
			if (snowflake.lifeTime > SNOWFLAKE_LIFETIME) {
				snowflake.lifeTime = SNOWFLAKE_LIFETIME;
			}
			
			return snowflake;
		}
		
		public  void  onScreenResize(int  width, int  height)
		{ 
			this._screenWidth = (uint)width;
			this._screenHeight = (uint)height;

			// Both values are recomputed on every resize, so lifetimes of new flakes follow the
			// current screen size.
			_screenHeightSqrt = _screenHeight * _screenHeight;
			_screenDiagonalSqrt = _screenWidth * _screenWidth + _screenHeight * _screenHeight;
		}
		
		public bool isAnimationEnabled {
			get { return _isAnimationEnabled; }
			set {
				// Setting the current value is ignored, so the animation action is started or
				// finished only on a real change.
				if (_isAnimationEnabled == value) return;
				if (_isAnimationEnabled) {
					// Disabling hides every active flake and moves it to the pool, then finishes
					// the running animation action.
					while (_snowflakes.length > 0) {
						Snowflake snowflake = _snowflakes.pop();
						snowflake.visible = false;
						_snowflakesQueue.push(snowflake);
					}
					if (_actionAnimation != null) {
						_actionAnimation.finishAction();
					}
					_actionAnimation = null;
				} else {
					// Enabling starts one animation action; the null check keeps a second one from
					// being queued.
					if (_actionAnimation == null) {
						_actionAnimation = new ActionSnowfallAnimation(this);
						ActionManager.instance.startAction(_actionAnimation, BigFarmGlobals.SNOWFALL_ANIMATION_QUEUE, false);
					}
				}
				_isAnimationEnabled = value;
			}
		}
	}
}
