using System.Collections;
using com.evvidor.assets;
using com.evvidor.bigfarm.library;
using EcoFarm.Core;
using flash.events;
using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm
{
    /// <summary>
    /// An icon that shows a sprite: given, from the sprite list by resource id, from a bundled
    /// content asset or from a web URL. The sprite keeps its aspect inside the icon's rectangle.
    /// </summary>
    public class AssetIcon : MonoBehaviour
    {
        [SerializeField] private Image _image;
        private Asset _asset;
        private bool _isVehicle;

        public Color Color
        {
            get { return _image.color; }
            set { _image.color = value; }
        }

        /// <summary>
        /// Empties the icon, so a reused one shows nothing of its previous item.
        /// </summary>
        public void Initialize()
        {
            _asset = null;
            _image.sprite = null;
            _image.enabled = false;
        }

        public void Load(Sprite sprite, bool nativeSize = false, bool isVehicle = false)
        {
            if (sprite == null)
                return;

            _image.sprite = sprite;
            _image.preserveAspect = true;
            _image.enabled = true;
            // Vehicles stand on the lower third of their picture, as in the shop icon.
            _image.rectTransform.pivot = isVehicle ? new Vector2(0.5f, 0.666666687f) : new Vector2(0.5f, 0.5f);
            if (nativeSize)
                _image.SetNativeSize();
        }

        /// <summary>
        /// The sprite list's icon of the item, else the item's own picture; no item empties the icon.
        /// </summary>
        public void Load(LibraryItem libraryItem)
        {
            if (libraryItem == null)
            {
                Initialize();
                return;
            }

            Sprite sprite = Singleton<SpritesList>.Instance.GetIcon(libraryItem.id);
            if (sprite == null)
            {
                Load(libraryItem.url, libraryItem.carData != null);
                return;
            }

            Load(sprite);
        }

        /// <summary>
        /// A resource id (item_coin, item_oil ...) has its own icon; any other id is a library item.
        /// </summary>
        public void LoadByResourceId(string id)
        {
            Sprite sprite = Singleton<SpritesList>.Instance.GetIcon(id);
            if (sprite != null)
            {
                Load(sprite);
                return;
            }

            Load(Library.instance.getItemById(id));
        }

        /// <summary>
        /// A URL with a scheme is fetched over the web; anything else is a bundled content asset.
        /// </summary>
        public void Load(string url, bool isVehicle = false)
        {
            _isVehicle = isVehicle;

            if (string.IsNullOrEmpty(url))
            {
                Debug.LogError("Trying to load icon with empty url");
                return;
            }

            if (url.Contains("://"))
            {
                StartCoroutine(LoadFromWeb(url));
                return;
            }

            if (!url.StartsWith("content/"))
                url = "content/" + url;

            _asset = AssetsManager.getInstance().getAsset(url, "auto", false);
            if (_asset.state == Asset.STATE_LOADED)
            {
                HandlerAssetLoaded(null);
            }
            else
            {
                _asset.addEventListener(AssetEvent.ASSET_LOADED, HandlerAssetLoaded, false, 0, true);
            }
        }

        private IEnumerator LoadFromWeb(string url)
        {
            Texture2D texture = new Texture2D(1, 1);
            WWW www = new WWW(url);

            yield return www;

            if (!string.IsNullOrEmpty(www.error))
                yield break;

            www.LoadImageIntoTexture(texture);
            Load(Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f)), false, _isVehicle);
        }

        private void HandlerAssetLoaded(FEvent fevent)
        {
            if (_asset == null || _asset.state != Asset.STATE_LOADED)
                return;

            _asset.removeEventListener(AssetEvent.ASSET_LOADED, HandlerAssetLoaded, false);
            AssetBitmap assetBitmap = _asset as AssetBitmap;
            if (assetBitmap != null && assetBitmap.bitmapData != null && assetBitmap.bitmapData.sprite != null)
            {
                Load(assetBitmap.bitmapData.sprite, false, _isVehicle);
            }
        }
    }
}
