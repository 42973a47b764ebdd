/*
 * Draggable image for a resource that reports each field object it passes over. Initialize finds
 * the Image, loads its sprite, resets its anchored position and clears the touched list. The
 * sprite comes from SpritesList by item id; otherwise it is loaded from the item's url. A url
 * containing "://" is fetched by a WWW coroutine, and any other url is loaded through
 * AssetsManager under "content/". During a drag the image follows the pointer, and each new
 * GameFieldObject under it is passed once to OnHitObject. Begin and end drag only forward to their
 * callbacks.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.@field;
using com.evvidor.bigfarm.library;
using com.evvidor.utils;
using EcoFarm.Core;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using flash.display;
using flash.events;
using flash.geom;
using flash.utils;
using com.evvidor.assets;
using Debug = UnityEngine.Debug;

namespace EcoFarm
{
    public class InteractiveResource : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
    {
        private Image _resourceImage;

        public Action OnEndDragHandler;
        public Action OnBeginDragHandler;
        public Action<GameFieldObject> OnHitObject = null;

        private Asset _asset;
        /// <summary>
        /// Objects already reported. It is reset only in Initialize, so an object triggers
        /// OnHitObject once per Initialize, even across several drags.
        /// </summary>
        private List<GameFieldObject> touchedObjects;

        public void Initialize(LibraryItem libraryItem)
        {
            _resourceImage = GetComponent<Image>();
            Load(libraryItem);
            _resourceImage.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
            touchedObjects = new List<GameFieldObject>();
        }

        private void Load(LibraryItem libraryItem)
        {
            var icons = Singleton<SpritesList>.Instance;
            var sprite = icons.GetIcon(libraryItem.id);
            if (sprite == null)
            {
                Load(libraryItem.url);
            }
            else
            {
                _resourceImage.sprite = sprite;
            }
        }

        private void Load(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                Debug.LogError("Trying to load icon with empty url");
                return;
            }
            // web image
            if (url.Contains("://"))
            {
                StartCoroutine(LoadFromWeb(url));
            }
                // local asset
            else
            {
                // Example: "icons/a.png" becomes "content/icons/a.png", while a path already
                // starting with "content/" is left unchanged.
                if (!url.StartsWith("content/"))
                    url = "content/" + url;
                _asset = AssetsManager.getInstance().getAsset(url, "auto");
                // An already loaded asset is applied at once. Otherwise the same handler runs when
                // the ASSET_LOADED event fires.
                if (_asset.state == Asset.STATE_LOADED)
                {
                    handlerAssetLoaded();
                }
                else
                {
                    _asset.addEventListener(AssetEvent.ASSET_LOADED, handlerAssetLoaded, false, 0, true);
                }
            }
        }

        private IEnumerator LoadFromWeb(string url)
        {
            // The 1×1 texture is only a placeholder; LoadImageIntoTexture replaces its size and
            // contents with the downloaded image.
            var texture = new Texture2D(1, 1);
            texture.filterMode = FilterMode.Trilinear;
            var www = new WWW(url);
            yield return www;
            www.LoadImageIntoTexture (texture);
            // The sprite covers the whole texture, with its pivot at the bottom-left corner and 1
            // pixel per unit.
            var sprite = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), new Vector2(0.0f, 0.0f), 1.0f);
            _resourceImage.sprite = sprite;
        }

        private void handlerAssetLoaded(FEvent fevent = null)
        {
            var e = fevent as AssetEvent;
            // With no event (the already-loaded path), it reads the stored _asset. With an event,
            // it switches to the event's target and removes the listener, so the sprite is set
            // once.
            if (e == null || e.target == null)
            {
                if (_asset is AssetBitmap)
                {
                    var bd = (_asset as AssetBitmap).bitmapData;
                    if (bd != null && bd.sprite != null)
                    {
                        _resourceImage.sprite = bd.sprite;
                    }
                }
                return;
            }

            _asset = e.target as Asset;
            _asset.removeEventListener(AssetEvent.ASSET_LOADED, handlerAssetLoaded);
			
            if (_asset is AssetBitmap)
            {
                var bd = (_asset as AssetBitmap).bitmapData;
                if (bd != null && bd.sprite != null)
                {
                    _resourceImage.sprite = bd.sprite;
                }
            }
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (OnBeginDragHandler != null)
            {
                OnBeginDragHandler();
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if(OnEndDragHandler != null)
            {
                OnEndDragHandler();
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            transform.position = eventData.position;
            // Общий событийный метод для опредения активации тачей
            Game.Facade.UserInterface.EventManager.UpdateManual();
            // UpdateManual runs first so that ObjectsUnderCursor is refreshed for the new pointer
            // position before it is read.
            var objectsUnderCursor = Game.Facade.UserInterface.EventManager.ObjectsUnderCursor;
            foreach (var obj in objectsUnderCursor)
            {
                var gameFieldObject = obj as GameFieldObject;
                // Entries that are not GameFieldObject are skipped, and the list check keeps
                // repeats from firing OnHitObject again.
                if(gameFieldObject != null && !touchedObjects.Contains(gameFieldObject))
                {
                    touchedObjects.Add(gameFieldObject);
                    if(OnHitObject != null)
                    {
                        OnHitObject(gameFieldObject);
                    }
                }
            }
        }


    }
}
