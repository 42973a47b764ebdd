/*
 * Base for asynchronous asset-bundle loads that hand back the loaded asset typed as T.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace AssetBundles
{
	public abstract class AssetBundleLoadAssetOperation : AssetBundleLoadOperation
	{
		public abstract T GetAsset<T>() where T : UnityEngine.Object;
	}
}
