// Stand-in for Unity's engine (not Unity's code): an asset bundle is a set of named assets.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        private readonly Dictionary<string, Object> _assets = new Dictionary<string, Object>();

        public Object LoadAsset(string assetName, Type type)
        {
            Object asset;
            return _assets.TryGetValue(assetName, out asset) && type.IsInstanceOfType(asset) ? asset : null;
        }
        public AssetBundleRequest LoadAssetAsync(string assetName, Type type) { return new AssetBundleRequest { asset = LoadAsset(assetName, type) }; }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public class AssetBundleManifest : Object
    {
    }
}
