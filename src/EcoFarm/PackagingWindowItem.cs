/*
 * One item row in the packaging window, used both for warehouse stock and for amounts placed in
 * the container. With an inventory item set, count is the stock minus reserved units. Without one,
 * count is the number reserved. Every change to reserved redraws the icon, count and dimming, and
 * clicks are passed to callBack.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using com.evvidor.bigfarm.library;
using com.evvidor.bigfarm.data;

namespace EcoFarm
{
    public class PackagingWindowItem : MonoBehaviour
    {
        [SerializeField]
        AssetIcon _icon;

        [SerializeField]
        Text _count;

        [SerializeField]
        Text _weight;

        InventoryItem _inventoryItem;
        LibraryItem _libraryItem;
        bool _enabled;
        uint _reserved;

        public Action<PackagingWindowItem> callBack;

        public void SetData(InventoryItem inventoryItem, LibraryItem libraryItem)
        {
            _inventoryItem = inventoryItem;
            _libraryItem = libraryItem;

            _weight.text = _libraryItem.recyclePrice.ToString();

            // Also redraws the row through the reserved setter, so refresh runs twice here.
            reserved = 0;

            refresh();
        }

        public void refresh()
        {
            _icon.Load(_libraryItem);

            enabled = count > 0;
            
            _count.text = count.ToString();
        }

        public uint count
        {
            get
            {
                if (_inventoryItem != null)
                {
                    // Unsigned subtraction; the packaging window only reserves while count is
                    // above 0, so reserved stays at or below qty.
                    return _inventoryItem.qty - _reserved;
                }
                else
                {
                    return _reserved;
                }
            }
        }

        public LibraryItem libraryItem
        {
            get
            {
                return _libraryItem;
            }
        }

        public uint reserved
        {
            get
            {
                return _reserved;
            }
            set
            {
                _reserved = value;

                refresh();
            }
        }

        /// <summary>
        /// This class's own flag, which hides the component's enabled property, so setting it does
        /// not stop the behaviour. When false, the icon is tinted black at 30% alpha.
        /// </summary>
        public bool enabled
        {
            get
            {
                return _enabled;
            }
            set
            {
                _enabled = value;

                _icon.Color = !_enabled ? new Color(0, 0, 0, 0.3f) : Color.white;
            }
        }

        /// <summary>
        /// Does nothing if no callback has been assigned.
        /// </summary>
        public void HandlerClick()
        {
            if (callBack != null)
            {
                callBack(this);
            }
        }
    }
}
