/*
 * Stands in for an asset-bundle load when bundles are simulated: it wraps an object given up front
 * and reports itself finished immediately.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

// Simulation mode
namespace AssetBundles
{
	public class AssetBundleLoadAssetOperationSimulation : AssetBundleLoadAssetOperation
	{
		UnityEngine.Object m_SimulatedObject;

		public AssetBundleLoadAssetOperationSimulation (UnityEngine.Object simulatedObject)
		{
			m_SimulatedObject = simulatedObject;
		}

		public override T GetAsset<T>()
		{
			// The as cast yields null when the wrapped object is not a T.
			return m_SimulatedObject as T;
		}

        // Simulated operation is never returns Request.
		public override bool Update ()
		{
			return false;
		}

		public override bool IsDone ()
		{
			return true;
		}
	}
}
