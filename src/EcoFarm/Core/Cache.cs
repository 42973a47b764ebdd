/*
 * An object pool for instances of one MonoBehaviour prefab. GetFromCache pops a pooled instance or
 * creates a new one, in which case it fires NewItemCreated and optionally calls OnCreate by
 * reflection; either way the item is tracked as active. ReturnToCache moves an item back,
 * reparents it under the container and notifies IReturnToCacheHandler items and ReturnedToCache
 * listeners. CreateCacheContainer builds an inactive holder, so anything reparented under it is
 * hidden.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace EcoFarm.Core
{
    public class Cache<T> where T : MonoBehaviour
    {
        private readonly T _prefab;
        private readonly Transform _cacheContainer;
        private readonly bool _onCreateRequired;

        private readonly Stack<T> _cachedItems;
        private readonly List<T> _activeItems;

        public event Action<T> NewItemCreated;
        public event Action<T> ReturnedToCache;

        public Cache(T prefab, Transform container, bool isPrefabOnScene = false, bool onCreateRequired = false)
        {
            _cachedItems = new Stack<T>();
            _activeItems = new List<T>();
            _prefab = prefab;
            _cacheContainer = container;
            _onCreateRequired = onCreateRequired;

            // A prefab already in the scene is parked under the container, so the template is
            // hidden together with pooled items.
            if (isPrefabOnScene)
                _prefab.transform.SetParent(_cacheContainer, false);
        }

        private void CallOnCreate(T item)
        {
            if (_onCreateRequired)
            {
                Type itemType = item.GetType();
                // GetMethod(string) finds public methods only, so a non-public OnCreate counts as
                // missing and creation throws.
                MethodInfo method = itemType.GetMethod("OnCreate");

                if (method == null)
                    throw new Exception("OnCreate required but not found in cacheItem " + itemType);

                method.Invoke(item, null);
            }
        }

        public void ReturnToCache(T item)
        {
            // Removing an item that is not active does nothing, but the item is still pushed.
            // Returning the same item twice therefore stacks it twice, and GetFromCache could hand
            // it out twice.
            _activeItems.Remove(item);
            _cachedItems.Push(item);
            // With a null container the returned item stays under its current parent.
            if (_cacheContainer != null)
                item.transform.SetParent(_cacheContainer, false);

            if (item is IReturnToCacheHandler)
                ((IReturnToCacheHandler)item).OnReturnToCache();

            if (ReturnedToCache != null)
                ReturnedToCache(item);
        }

        public void ReturnToCacheAll()
        {
            while (_activeItems.Count > 0)
            {
                // Each ReturnToCache removes index 0 from the active list, so the loop shrinks the
                // list until it is empty.
                ReturnToCache(_activeItems[0]);
            }
        }

        public T GetFromCache()
        {
            T item;

            if (_cachedItems.Count > 0)
            {
                // Popped items are not reparented or reactivated here; the caller places them.
                item = _cachedItems.Pop();
            }
            else
            {
                item = UnityEngine.Object.Instantiate(_prefab);

                if (NewItemCreated != null)
                    NewItemCreated(item);

                CallOnCreate(item);
            }

            _activeItems.Add(item);

            return item;
        }

        public List<T> ActiveItems
        {
            get { return _activeItems; }
        }

        public static Transform CreateCacheContainer(Transform parent)
        {
            GameObject go = new GameObject("Cache");
            // The holder is inactive, so children parked under it neither render nor update.
            go.SetActive(false);
            go.transform.SetParent(parent, false);
            return go.transform;
        }
    }
}
