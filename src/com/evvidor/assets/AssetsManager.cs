/*
 * There is one asset object per type and url: the first getAsset call creates and queues it, and
 * later calls return that same object whatever its state. Loading happens only inside update, so a
 * caller gets the asset before it is filled and waits for its loaded or error event. The singleton
 * is created on the first read of instance.
 */
using System;
using System.Collections.Generic;
using System.IO;

using com.evvidor.runtime;
using flash.display;
using flash.events;

using UnityEngine;

namespace com.evvidor.assets
{
	/// <summary>
	/// Hands out one asset per url and loads it from Resources on the next update ("prefab" as a
	/// GameObject, anything else as a bitmap; missing art loads as a blank), then fires its loaded
	/// event. Lazy assets wait in their own queue, which can be paused.
	/// </summary>
	public class AssetsManager : EventDispatcher, IRuntime
	{
		public static string TYPE_PREFAB = "prefab";

		private static AssetsManager _instance;

		private Dictionary<string, Asset> _assets;
		private Queue<Asset> _queue;
		private Queue<Asset> _lazyQueue;
		private bool _lazyQueuePaused;

		public AssetsManager()
		{
			_assets = new Dictionary<string, Asset>();
			_queue = new Queue<Asset>();
			_lazyQueue = new Queue<Asset>();
		}

		public static AssetsManager instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new AssetsManager();
				}
				return _instance;
			}
			set { _instance = value; }
		}

		public static AssetsManager getInstance()
		{
			return instance;
		}

		public Asset getAsset(string url, string type, bool lazy = false)
		{
			Asset asset;
			// The type is part of the key, so the same url requested as a prefab and as any other
			// type gives two separate assets.
			string key = type + ":" + url;
			if (!_assets.TryGetValue(key, out asset))
			{
				asset = type == TYPE_PREFAB ? (Asset) new AssetPrefab(url) : new AssetBitmap(url);
				_assets[key] = asset;
				(lazy ? _lazyQueue : _queue).Enqueue(asset);
			}
			return asset;
		}

		public AssetBitmap getAssetBitmap(string url, string type)
		{
			return getAsset(url, type) as AssetBitmap;
		}

		public void PauseNotLoadedLazyQueue()
		{
			_lazyQueuePaused = true;
		}

		public void UnpauseNotLoadedLazyQueue()
		{
			_lazyQueuePaused = false;
		}

		/// <summary>
		/// All eager assets load in one call, and lazy ones at most one per call. For example, 3
		/// eager and 4 lazy assets in the queues give 3 + 1 loads now and one lazy load in each of
		/// the next three updates.
		/// </summary>
		public void update(FEvent e = null)
		{
			while (_queue.Count > 0)
			{
				load(_queue.Dequeue());
			}
			if (!_lazyQueuePaused && _lazyQueue.Count > 0)
			{
				load(_lazyQueue.Dequeue());
			}
		}

		public void fixedUpdate(FEvent e = null)
		{
		}

		public void onGUI(FEvent e = null)
		{
		}

		private void load(Asset asset)
		{
			asset.state = Asset.STATE_LOADING;
			// Resources.Load takes paths without an extension, so "icons/corn.png" becomes
			// "icons/corn".
			string path = Path.ChangeExtension(asset.url, null);
			try
			{
				if (asset is AssetPrefab)
				{
					(asset as AssetPrefab).prefab = Resources.Load<GameObject>(path);
				}
				else
				{
					BitmapData bitmapData = new BitmapData();
					bitmapData.sprite = Resources.Load<Sprite>(path);
					(asset as AssetBitmap).bitmapData = bitmapData;
				}
			}
			catch (Exception ex)
			{
				UnityEngine.Debug.LogWarning("Asset " + asset.url + " not loaded: " + ex.Message);
				// A failed asset is not queued again. It stays in the dictionary, so later
				// requests get the same failed asset.
				asset.errorsCount++;
				asset.state = Asset.STATE_IO_ERROR;
				asset.fireAssetLoadErrorEvent();
				return;
			}
			asset.state = Asset.STATE_LOADED;
			asset.fireAssetLoadedEvent();
		}
	}
}
