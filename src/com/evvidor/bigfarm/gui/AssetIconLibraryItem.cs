using com.evvidor.assets;
using com.evvidor.bigfarm.library;
using flash.display;
using flash.events;

namespace com.evvidor.bigfarm.gui
{
	/// <summary>
	/// A library item's icon on the Flash display list (the product in a building's state bubble):
	/// loads the item's url from the content assets and shows it at the given size once loaded.
	/// The arguments match AvatarLoader's; lazy, border, rounded and frame are the Flash version's
	/// look options, the icon here is drawn plain.
	/// </summary>
	public class AssetIconLibraryItem : FSprite
	{
		private readonly Bitmap _bitmap;
		private readonly int _width;
		private readonly int _height;
		private Asset _asset;

		public AssetIconLibraryItem(LibraryItem libraryItem, bool lazy, int width, int height, bool border, bool rounded, bool frame)
		{
			_width = width;
			_height = height;
			_bitmap = new Bitmap();
			addChild(_bitmap);

			string url = libraryItem.url;
			if (!url.StartsWith("content/"))
			{
				url = "content/" + url;
			}
			_asset = AssetsManager.getInstance().getAsset(url, "auto", lazy);
			if (_asset.state == Asset.STATE_LOADED)
			{
				handlerAssetLoaded();
			}
			else
			{
				_asset.addEventListener(AssetEvent.ASSET_LOADED, handlerAssetLoaded, false, 0, true);
			}
		}

		private void handlerAssetLoaded(FEvent fevent = null)
		{
			_asset.removeEventListener(AssetEvent.ASSET_LOADED, handlerAssetLoaded, false);
			var assetBitmap = _asset as AssetBitmap;
			if (assetBitmap == null || assetBitmap.bitmapData == null)
			{
				return;
			}
			_bitmap.bitmapData = assetBitmap.bitmapData;
			_bitmap.width = _width;
			_bitmap.height = _height;
		}
	}
}
