// Stand-in for the parts of Unity's AssetBundleManager sample that src/AssetBundles extends (not the
// sample's code): the manifest it publishes to and the load operation over a bundle (no bundle is ever loaded).
// Compiled into the game's assembly, as the sample's scripts were.
using System;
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
        public static AssetBundleManifest AssetBundleManifestObject { get; set; }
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

        /// <summary>Waits for the bundle, which is never loaded: true (not done).</summary>
        public override bool Update()
        {
            return true;
        }

        public override bool IsDone()
        {
            return m_Request != null && m_Request.isDone;
        }
    }
}
