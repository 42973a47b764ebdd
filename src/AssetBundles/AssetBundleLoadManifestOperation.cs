/*
 * Loads the bundle manifest through the full asset-load path and, once the request finishes,
 * publishes it on AssetBundleManager.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace AssetBundles
{
	// Load AssetBundleManifest.
	public class AssetBundleLoadManifestOperation : AssetBundleLoadAssetOperationFull
	{
		public AssetBundleLoadManifestOperation (string bundleName, string assetName, System.Type type)
		: base (bundleName, assetName, type)
		{
		}

		public override bool Update ()
		{
			base.Update();
			// Returning false stops further updates once the manifest is stored; true keeps
			// polling.
			if (m_Request != null && m_Request.isDone)
			{
				AssetBundleManager.AssetBundleManifestObject = GetAsset<AssetBundleManifest>();
				return false;
			}
			return true;
		}
	}
}
