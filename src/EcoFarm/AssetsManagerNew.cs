using System.Collections;
using EcoFarm.Core;
using UnityEngine;

namespace EcoFarm
{
    /// <summary>
    /// Prepares the game's art before the login. The art is read through Resources (missing art loads
    /// as a blank), so there is no bundle to download: Load marks the bundles checked and loaded.
    /// </summary>
    public class AssetsManagerNew : Singleton<AssetsManagerNew>
    {
        private const string KeyBundlesCheck = "Bundles_check";

        public bool BundlesLoaded { get; private set; }

        public void Initialize()
        {
            BundlesLoaded = false;
        }

        public void Load()
        {
            StartCoroutine(LoadImpl());
        }

        private IEnumerator LoadImpl()
        {
            yield return null;
            PlayerPrefs.SetString(KeyBundlesCheck, "true");
            BundlesLoaded = true;
        }
    }
}
