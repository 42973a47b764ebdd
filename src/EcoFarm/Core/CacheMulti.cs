/*
 * Keeps one Cache per prefab, created on first use, with every cache sharing one container. The
 * prefab reference is the key, so getting and returning an item must use the same prefab object.
 */
using System.Collections.Generic;

using UnityEngine;

namespace EcoFarm.Core
{
    public class CacheMulti
    {
        /// <summary>
        /// Values are stored as object because each sub-cache has its own T. GetSubCache casts them
        /// back, and the cast yields null if the same prefab was first used with a different T.
        /// </summary>
        private readonly Dictionary<MonoBehaviour, object> _caches;
        private readonly Transform _cacheContainer;

        public CacheMulti(Transform cacheContainer)
        {
            _caches = new Dictionary<MonoBehaviour, object>();
            _cacheContainer = cacheContainer;
        }

        private Cache<T> GetSubCache<T>(T prefab) where T : MonoBehaviour
        {
            if (!_caches.ContainsKey(prefab))
                _caches.Add(prefab, new Cache<T>(prefab, _cacheContainer));

            return _caches[prefab] as Cache<T>;
        }

        public T GetFromCache<T>(T prefab) where T : MonoBehaviour
        {
            return GetSubCache(prefab).GetFromCache();
        }

        public void ReturnToCache<T>(T prefab, T item) where T : MonoBehaviour
        {
            // The item goes to this prefab's cache even if it was never taken from it.
            GetSubCache(prefab).ReturnToCache(item);
        }

        public void ReturnToCacheAll<T>(T prefab) where T : MonoBehaviour
        {
            GetSubCache(prefab).ReturnToCacheAll();
        }
    }
}
