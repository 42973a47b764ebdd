using System;
using flash.display;
using UnityEngine;

namespace com.evvidor.bigfarm.field
{
	/// <summary>
	/// The view of a game field: holds the field shown (the player's own or a friend's) and, above
	/// it, a container for what is carried over the field (the object in hand, the sector cursor).
	/// Tap events (GameViewPortEvent) are dispatched on it; the camera does the scrolling.
	/// </summary>
	public class GameViewPort : FSprite
	{
		private GameField _field;
		private FSprite _tempContainer;

		public GameViewPort()
		{
			name = "ViewPort";
			_tempContainer = new FSprite();
			_tempContainer.name = "Temp Container";
			addChild(_tempContainer);
		}

		/// <summary>
		/// Setting a field takes the previous one off the view; the field is drawn under the temp
		/// container.
		/// </summary>
		public GameField field
		{
			get { return _field; }
			set
			{
				if (_field == value)
				{
					return;
				}
				if (_field != null && _field.parent == this)
				{
					removeChild(_field);
				}
				_field = value;
				if (_field != null)
				{
					addChildAt(_field, 0);
				}
			}
		}

		public DisplayObjectContainer tempContainer
		{
			get { return _tempContainer; }
		}

		public Camera ViewportCamera
		{
			get { return Camera.main; }
		}

		public void onGameInitialized()
		{
			centerViewPortOn(0, 0);
		}

		/// <summary>
		/// Moves the camera at once onto the iso cell.
		/// </summary>
		public void centerViewPortOn(int isoX, int isoY)
		{
			EcoFarm.Game.Facade.CameraController.LookAt(EcoFarm.IsoMath.ToWorld(new Vector3(isoX, isoY, 0)));
		}

		/// <summary>
		/// Scrolls the camera onto the iso cell (at once when immediately is set); onStarted runs once
		/// the move is under way.
		/// </summary>
		public void smoothTransitionCenterViewPortOn(int isoX, int isoY, bool immediately = false, Action onStarted = null, int frames = 0)
		{
			if (immediately)
			{
				centerViewPortOn(isoX, isoY);
			}
			else
			{
				EcoFarm.Game.Facade.CameraController.SmoothLookAt(EcoFarm.IsoMath.ToWorld(new Vector3(isoX, isoY, 0)));
			}
			if (onStarted != null)
			{
				onStarted();
			}
		}

		/// <summary>
		/// Scrolls onto the object in hand, after the place finder has moved it.
		/// </summary>
		public void centerViewOn()
		{
			var objectInHand = GameController.instance.objectInHand;
			if (objectInHand != null)
			{
				EcoFarm.Game.Facade.CameraController.SmoothLookAt(EcoFarm.IsoMath.ObjectCenterWorld(objectInHand));
			}
		}
	}
}
