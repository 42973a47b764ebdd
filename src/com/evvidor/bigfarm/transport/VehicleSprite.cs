using com.evvidor.assets;
using com.evvidor.bigfarm.gui;
using flash.display;
using flash.events;

namespace com.evvidor.bigfarm.transport
{
	/// <summary>
	/// A vehicle's picture on the road: the catalogue picture for its direction of travel, offset
	/// from the road tile it is drawn with, and its state bubble.
	/// </summary>
	public class VehicleSprite : FSprite
	{
		/// <summary>
		/// Where the state bubble stands above the vehicle.
		/// </summary>
		private const double POPUP_X = 0;
		private const double POPUP_Y = -60;

		public double offsetX;
		public double offsetY;

		private VehicleVO _vehicle;
		private int _direction = Direction.UNDEFINED;
		private Bitmap _bitmap;
		private AssetBitmap _asset;
		private StatePopUp _statePopUp;
		private bool _highlighted;

		public VehicleSprite(VehicleVO vehicle)
		{
			_vehicle = vehicle;
			_bitmap = new Bitmap();
			addChild(_bitmap);
			direction = Direction.SE;
		}

		public VehicleVO vehicle
		{
			get { return _vehicle; }
		}

		/// <summary>
		/// One of the Direction constants; a new direction loads the matching picture.
		/// </summary>
		public int direction
		{
			get { return _direction; }
			set
			{
				if (_direction == value)
				{
					return;
				}
				_direction = value;
				string url = _vehicle.libraryItem.carData != null ? _vehicle.libraryItem.carData.getUrlByDirection(value) : null;
				if (url == null)
				{
					return;
				}
				if (_asset != null)
				{
					_asset.removeEventListener(AssetEvent.ASSET_LOADED, handlerAssetLoaded);
				}
				_asset = AssetsManager.getInstance().getAssetBitmap("content/" + url, "auto");
				if (_asset.state == Asset.STATE_LOADED)
				{
					_bitmap.bitmapData = _asset.bitmapData;
				}
				else
				{
					_asset.addEventListener(AssetEvent.ASSET_LOADED, handlerAssetLoaded, false, 0, true);
				}
			}
		}

		private void handlerAssetLoaded(FEvent e = null)
		{
			if (_asset == null)
			{
				return;
			}
			_asset.removeEventListener(AssetEvent.ASSET_LOADED, handlerAssetLoaded);
			_bitmap.bitmapData = _asset.bitmapData;
		}

		public bool highlighted
		{
			get { return _highlighted; }
			set
			{
				_highlighted = value;
				filter = value ? FILTER_SELECTED_OBJECT : CLEAR_FILTERS;
			}
		}

		/// <summary>
		/// A vehicle can be tapped while its bubble asks for something (fuel, load, reward, a
		/// guest's bonus).
		/// </summary>
		public bool canClick()
		{
			return _statePopUp != null;
		}

		public StatePopUp statePopUp
		{
			get { return _statePopUp; }
		}

		/// <summary>
		/// Shows a new bubble; icon 0 takes the bubble away.
		/// </summary>
		public void setStatePopUp(int icon, int bg, int filler, string product = null, string playerUid = null)
		{
			if (_statePopUp != null)
			{
				_statePopUp.kill();
				_statePopUp = null;
			}
			if (icon != StatePopUp.ICON_NONE)
			{
				_statePopUp = new StatePopUp(icon, bg, filler, product, playerUid);
				_statePopUp.x = POPUP_X;
				_statePopUp.y = POPUP_Y;
				addChild(_statePopUp);
			}
		}

		public void setStatePopUpProgress(double value)
		{
			if (_statePopUp != null)
			{
				_statePopUp.progress = value;
			}
		}

		public void flipStatePopUp()
		{
			if (_statePopUp != null)
			{
				_statePopUp.animationFlip();
			}
		}

		public void statePopUpRestore()
		{
			if (_statePopUp != null)
			{
				_statePopUp.restore();
			}
		}

		public void kill()
		{
			setStatePopUp(StatePopUp.ICON_NONE, 0, 0);
			if (_asset != null)
			{
				_asset.removeEventListener(AssetEvent.ASSET_LOADED, handlerAssetLoaded);
				_asset = null;
			}
			if (parent != null)
			{
				parent.removeChild(this);
			}
			_vehicle = null;
		}
	}
}
