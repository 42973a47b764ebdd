/*
 * Builds a row of PriceElement views from a price list, reusing the container's existing children
 * before instantiating new ones from the prefab.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

using EcoFarm.Core;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.library;

namespace EcoFarm
{
    /// <summary>
    /// Component for drawing item image with its' price near that image.
    /// Could be used for showing some price in the game.
    /// </summary>
    public class PriceSprite : MonoBehaviour
    {
        [SerializeField]
        PriceElement _priceElementPrefab;
        [SerializeField]
        Transform _container;

        Cache<PriceElement> _cache;
        List<PriceElement> _elements;

        public void Initialize(Vector<PriceVO> price)
        {
            Initialize(price.args);
        }

        /// <summary>
        /// Loops to the larger of the child count and the price count. With 3 children and 5 prices
        /// it reuses 3 and creates 2; with 5 children and 2 prices it fills 2 and hides 3. Hidden
        /// elements are still added to _elements, so Elements can be longer than the price list.
        /// </summary>
        public void Initialize(List<PriceVO> price)
        {
            _elements = new List<PriceElement>();
            for (int i = 0; i < Math.Max(_container.childCount, price.Count); i++) {

                PriceElement elem = null;
                if (_container.childCount > i) {
                    elem = _container.GetChild(i).GetComponent<PriceElement>();
                } else {
                    // New elements are re-parented to the container without keeping their world
                    // position, so they take the container's layout.
                    elem = Instantiate(_priceElementPrefab, transform, false);
                    elem.transform.SetParent(_container, false);
                }

                if (i >= price.Count) {
                    elem.gameObject.SetActive(false);
                } else {
                    elem.gameObject.SetActive(true);
                    elem.Initialize(price[i]);
                }
                _elements.Add(elem);
            }
        }

        /// <summary>
        /// Write-only shortcut used by callers such as PendingBonusWindow; setting it rebuilds the
        /// whole row.
        /// </summary>
        public Vector<PriceVO> Price
        {
            set { Initialize(value); }
        }

        public List<PriceElement> Elements
        {
            get { return _elements; }
        }
    }
}
