/*
 * Builds the collection tab from every library item that has car data, sorted by unlock level,
 * with one cell per item taken from a reusable cache.
 */
using EcoFarm.Core;
using com.evvidor.bigfarm.library;
using System.Collections.Generic;
using UnityEngine;

namespace EcoFarm
{
    public class TripsWindowPaneCollection : WindowTabPane
    {
        [SerializeField]
        private TripsWindowCollectionItem _collectionItemPrefab;
        [SerializeField]
        private Transform _listContainer;
        [SerializeField]
        private Transform _cacheContainer;

        private Cache<TripsWindowCollectionItem> _collectionItemsCache;

        public void Initialize()
        {
            // The cache is created on first use, and every cell is returned to it before the list
            // is rebuilt, so calling Initialize again does not duplicate the cells.
            if (_collectionItemsCache == null)
                _collectionItemsCache = new Cache<TripsWindowCollectionItem>(_collectionItemPrefab, _cacheContainer);
            _collectionItemsCache.ReturnToCacheAll();

            AddCollection();
        }

        private List<LibraryItem> FilterTransport()
        {
            var result = new List<LibraryItem>();
            var libItems = Library.instance.items.args;
            foreach (var item in libItems)
            {
                if (item.carData == null)
                    continue;
                result.Add(item);
            }
            return result;
        }

        private void SortTransport(List<LibraryItem> list)
        {
            list.Sort((x, y) =>
            {
                // Items without shop data get level 999, so they sort after the levelled ones.
                // Items with equal levels are ordered by title with an ordinal comparison, so the
                // result does not depend on culture.
                int left = x.shopData != null ? x.shopData.minLevel : 999;
                int right = y.shopData != null ? y.shopData.minLevel : 999;
                if (left > right)
                    return 1;
                if (left < right)
                    return -1;
                return string.Compare(x.title, y.title, System.StringComparison.Ordinal);
            });
        }

        private void AddCollection()
        {
            var list = FilterTransport();
            SortTransport(list);
            foreach (var car in list)
            {
                var item = _collectionItemsCache.GetFromCache();
                // worldPositionStays is false, so the cell takes its layout from the list
                // container and not from where it sat in the cache.
                item.transform.SetParent(_listContainer, false);
                item.Initialize(car);
            }
        }
    }
}
