// Stand-in for the parts of Unity's AssetBundleManager sample that src/AssetBundles extends (not the
// sample's code): a register of loaded bundles and the load operation over one of them.
// Compiled into the game's assembly, as the sample's scripts were.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AssetBundles
{
    public abstract class AssetBundleLoadOperation
    {
        /// <summary>Advances the operation; false once there is nothing more to do.</summary>
        public abstract bool Update();
        public abstract bool IsDone();
    }

    public static class AssetBundleManager
    {
        private static readonly Dictionary<string, LoadedAssetBundle> _loaded = new Dictionary<string, LoadedAssetBundle>();

        public static AssetBundleManifest AssetBundleManifestObject { get; set; }

        public static void AddLoadedAssetBundle(string bundleName, AssetBundle bundle)
        {
            _loaded[bundleName] = new LoadedAssetBundle(bundle);
        }

        public static LoadedAssetBundle GetLoadedAssetBundle(string bundleName)
        {
            LoadedAssetBundle bundle;
            return _loaded.TryGetValue(bundleName, out bundle) ? bundle : null;
        }
    }

    public class AssetBundleLoadAssetOperationFull : AssetBundleLoadAssetOperation
    {
        protected string m_AssetBundleName;
        protected string m_AssetName;
        protected Type m_Type;
        protected AssetBundleRequest m_Request;

        public AssetBundleLoadAssetOperationFull(string bundleName, string assetName, Type type)
        {
            m_AssetBundleName = bundleName;
            m_AssetName = assetName;
            m_Type = type;
        }

        public override T GetAsset<T>()
        {
            return m_Request != null && m_Request.isDone ? m_Request.asset as T : null;
        }

        /// <summary>Starts the load once the bundle is loaded; false when done.</summary>
        public override bool Update()
        {
            if (m_Request != null) return false;
            LoadedAssetBundle bundle = AssetBundleManager.GetLoadedAssetBundle(m_AssetBundleName);
            if (bundle == null) return true;
            m_Request = bundle.m_AssetBundle.LoadAssetAsync(m_AssetName, m_Type);
            return false;
        }

        public override bool IsDone()
        {
            return m_Request != null && m_Request.isDone;
        }
    }
}
