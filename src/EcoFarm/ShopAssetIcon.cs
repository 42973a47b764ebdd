/*
 * Shows a shop icon in a UI Image, taking the sprite from the sprite list, from a web download, or
 * from an asset loaded through AssetsManager. Every path ends in Load(Sprite), which sizes and
 * pivots the image and then reapplies the stored Offset. Vehicle status is kept in _isVehicle so
 * that asynchronous completions use it.
 */
using flash.events;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using com.evvidor.assets;
using com.evvidor.bigfarm.library;
using EcoFarm.Core;
namespace EcoFarm
{
	public class ShopAssetIcon : MonoBehaviour
	{
		[SerializeField] protected Image _image;
		private RectTransform _imageTransform;
		private LibraryItem _libraryItem;
		private bool _isVehicle;
		private Asset _asset;
		private Vector2 _offset;

		/// <summary>
		/// Falls back to an Image on the same object and throws if there is none.
		/// </summary>
		public void Load(Sprite sprite, bool detectedNativeSize = false, bool isVehicle = false)
		{
			if (_image == null)
			{
				_image = gameObject.GetComponent<Image>();
				if (_image == null)
				{
					throw new Exception("Shop image component missing");
				}
			}

			_imageTransform = _image.rectTransform;

			// A null sprite leaves the image unchanged, but the transform has already been cached
			// for later Offset writes.
			if (sprite == null)
				return;

			_image.sprite = sprite;
			_image.preserveAspect = true;
			_image.enabled = true;

			_imageTransform.anchoredPosition = isVehicle ? new Vector3(8, -25) : Vector3.zero;
			// Vehicles pivot two-thirds of the way up; other icons pivot at bottom centre.
			_imageTransform.pivot = !isVehicle ? new Vector2(0.5f, 0f) : new Vector2(0.5f, 0.666666687f);

			// Size is the pixel size divided by pixelsPerUnit: a 200×100 sprite at 100 pixels per
			// unit gets a sizeDelta of 2×1. Web sprites are created at 1 pixel per unit, so they
			// keep their pixel size.
			float unitsPerPixel = 1;
			float threshold = sprite.pixelsPerUnit / unitsPerPixel;
			float width = sprite.rect.width / threshold;
			float height = sprite.rect.height / threshold;
			// Equal anchors make sizeDelta the absolute size rather than a margin around a
			// stretched area.
			_image.rectTransform.anchorMax = _image.rectTransform.anchorMin;
			_image.rectTransform.sizeDelta = new Vector2(width, height);
			_image.SetAllDirty();
			// Applied last, so anchoredPosition ends up as the stored offset, replacing the value
			// assigned above.
			Offset = _offset;
		}

		public void Load(LibraryItem libraryItem)
		{
			// Prefers a prebuilt icon looked up by item id and falls back to the item's url only
			// when there is none; items with carData count as vehicles.
			Sprite sprite = Singleton<SpritesList>.Instance.GetIcon(libraryItem.id);
			bool isVehicle = libraryItem.carData != null;
			if (sprite == null)
			{
				Load(libraryItem.url, isVehicle);
				return;
			}

			_isVehicle = isVehicle;
			Load(sprite, detectedNativeSize: true, isVehicle: isVehicle);
		}

		public void Load(string url, bool isVehicle = false)
		{
			_isVehicle = isVehicle;

			if (string.IsNullOrEmpty(url))
			{
				Debug.LogError("Trying to load icon with empty url");
				return;
			}

			// Urls with a scheme are downloaded; other paths are made relative to content/, so
			// a/b.png becomes content/a/b.png.
			if (url.Contains("://"))
			{
				StartCoroutine(LoadFromWeb(url));
				return;
			}

			if (!url.StartsWith("content/"))
				url = "content/" + url; //normalization

			_asset = AssetsManager.getInstance().getAsset(url, "auto", false);
			// An asset that is already loaded is handled at once; otherwise a listener waits for
			// ASSET_LOADED.
			if (_asset.state == Asset.STATE_LOADED)
			{
				handlerAssetLoaded(null);
			}
			else
			{
				_asset.addEventListener(AssetEvent.ASSET_LOADED, handlerAssetLoaded, false, 0, true);
			}
		}

		/// <summary>
		/// Waits for the download, loads the image into the texture (which takes the image's size),
		/// and wraps it in a sprite with a bottom-left pivot at one pixel per unit.
		/// </summary>
		private IEnumerator LoadFromWeb(string url)
		{
			Texture2D texture = new Texture2D(1, 1);
			texture.filterMode = FilterMode.Trilinear;
			WWW www = new WWW(url);

			yield return www;

			www.LoadImageIntoTexture(texture);
			Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero, 1f);
			Load(sprite, isVehicle: _isVehicle);
		}

		/// <summary>
		/// The event argument is not used. The handler checks _asset itself and removes its
		/// listener so it runs only once; only bitmap assets that have a sprite are shown.
		/// </summary>
		private void handlerAssetLoaded(FEvent fevent = null)
		{
			AssetEvent assetEvent = fevent as AssetEvent;

			if (_asset == null || _asset.state != Asset.STATE_LOADED)
				return;

			_asset.removeEventListener(AssetEvent.ASSET_LOADED, handlerAssetLoaded, false);
			if (_asset is AssetBitmap)
			{
				flash.display.BitmapData bitmapData = (_asset as AssetBitmap).bitmapData;
				if (bitmapData != null && bitmapData.sprite != null)
				{
					Load(bitmapData.sprite, isVehicle: _isVehicle);
				}
			}
		}

		/// <summary>
		/// Stored so that each Load reapplies it; vehicle offsets have y scaled by 0.7, so (10, 20)
		/// becomes (10, 14).
		/// </summary>
		public Vector2 Offset
		{
			set
			{
				_offset = value;

				if (_imageTransform == null)
					_imageTransform = _image.GetComponent<RectTransform>();

				_imageTransform.anchoredPosition = new Vector2(value.x, _isVehicle ? value.y * 0.7f : value.y);
			}
		}
	}
}
