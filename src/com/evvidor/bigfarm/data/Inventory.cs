/*
 * Keeps inventory items keyed by full id, such as a plain id or one ending in ":finished", in both
 * a dictionary and a list sorted by _comparer. Items are created on first lookup with quantity
 * zero, and their change events are hooked. All quantity queries and updates go through getItem
 * and forward to the item. Each item change event is re-dispatched from the inventory. Along the
 * way, the inventory keeps counts of warehouse-2 items whose available quantity and whose visual
 * quantity are above zero.
 */
using System;
using System.Collections.Generic;
using com.evvidor.bigfarm.library;
using flash.events;

namespace com.evvidor.bigfarm.data
{
    public class Inventory : EventDispatcher
    {
        /// <summary>
        /// _dictionary and _array hold the same InventoryItem objects: _dictionary gives lookup by
        /// full id, and _array keeps them in _comparer order for Items.
        /// </summary>
        private readonly Dictionary<string, InventoryItem> _dictionary = new Dictionary<string, InventoryItem>();
        private readonly List<InventoryItem> _array = new List<InventoryItem>();
        private readonly IComparer<InventoryItem> _comparer = new Inventory.InventoryItemComp();
        /// <summary>
        /// These count warehouse-2 items with available qty above zero and, separately, with visual
        /// qty above zero. They are updated only by handlerRedispatch and setItemQtyOnLoad.
        /// </summary>
        private uint _numOfWarehouse2Items = 0;
        private uint _numOfWarehouse2ItemsVisual = 0;

        public Inventory() : base(null)
        {
        }

        /// <summary>
        /// Never returns null. An unknown id creates a zero-quantity item, subscribes
        /// handlerRedispatch to its three change events, copies tabMisc from shop data when
        /// present, and re-sorts _array. Every query and update below passes through here, so even
        /// reading a quantity registers the id.
        /// </summary>
        public InventoryItem getItem(string itemId)
        {
            InventoryItem item = null;
            if (_dictionary.ContainsKey(itemId))
            {
                item = _dictionary[itemId];
            }

            if (item == null)
            {
                item = new InventoryItem(itemId, 0u);
                item.addEventListener(InventoryEvent.REAL_VALUE_CHANGED, handlerRedispatch, false, 0, false);
                item.addEventListener(InventoryEvent.VALUE_CHANGED, handlerRedispatch, false, 0, false);
                item.addEventListener(InventoryEvent.VISUAL_VALUE_CHANGED, handlerRedispatch, false, 0, false);
                LibraryItem libraryItem = Library.instance.getItemById(item.libraryItemId);
                if (libraryItem != null && libraryItem.shopData != null)
                    item.tabMisc = libraryItem.shopData.tabMisc;
                _dictionary.Add(itemId, item);
                _array.Add(item);
                // Sorting happens only when an item is added, so a tabMisc value changed later
                // does not reorder _array.
                _array.Sort(_comparer);
            }
            return item;
        }

        /// <summary>
        /// Prefers the "&lt;id&gt;:finished" entry when it already exists with available qty above
        /// zero. Otherwise it falls back to the plain id, creating that entry if needed.
        /// </summary>
        public InventoryItem GetBetterItemForLibraryItemId(string libraryItemId)
        {
            string finishedId = libraryItemId + ":finished";
            if (_dictionary.ContainsKey(finishedId) && getItemQty(finishedId) > 0)
                return _dictionary[finishedId];
            return getItem(libraryItemId);
        }

        public void addItemEventListener(string itemId, string eventType, EventDispatcher.Listen handler)
        {
            getItem(itemId).addEventListener(eventType, handler, false, 0, true);
        }

        public void removeItemEventListener(string itemId, string eventType, EventDispatcher.Listen handler)
        {
            getItem(itemId).removeEventListener(eventType, handler, false);
        }

        /// <summary>
        /// Counts only transitions across zero for warehouse-2 items. For VALUE_CHANGED, old 0 to
        /// new 5 adds one, 5 to 2 changes nothing, and 2 to 0 removes one. VISUAL_VALUE_CHANGED
        /// works the same way on the visual counter. REAL_VALUE_CHANGED is only forwarded. A clone
        /// is dispatched so inventory listeners receive every item change.
        /// </summary>
        private void handlerRedispatch(FEvent e)
        {
            InventoryEvent evt = e as InventoryEvent;
            InventoryItem item = getItem(evt.itemId);
            if (Library.instance.isWarehouse2Item(item.libraryItemId))
            {
                if (evt.type == InventoryEvent.VALUE_CHANGED)
                {
                    if (evt.newValue > 0 && evt.oldValue <= 0)
                    {
                        _numOfWarehouse2Items++;
                    }
                    else
                    {
                        if (evt.newValue <= 0 && evt.oldValue > 0)
                        {
                            _numOfWarehouse2Items--;
                        }
                    }
                }
                else
                {
                    if (evt.type == InventoryEvent.VISUAL_VALUE_CHANGED)
                    {
                        if (evt.newValue > 0 && evt.oldValue <= 0)
                        {
                            _numOfWarehouse2ItemsVisual++;
                        }
                        else
                        {
                            if (evt.newValue <= 0 && evt.oldValue > 0)
                            {
                                _numOfWarehouse2ItemsVisual--;
                            }
                        }
                    }
                }
            }
            dispatchEvent(evt.clone());
        }

        public uint getItemQty(string inventoryItemId)
        {
            return getItem(inventoryItemId).qty;
        }

        /// <summary>
        /// Unlike getItemQty, this reads _dictionary directly and creates no entries. It sums the
        /// plain and ":finished" quantities, for example 3 + 2 = 5, and returns 0 when neither
        /// exists.
        /// </summary>
        public uint getItemQtyTotal(string libraryItemId)
        {
            uint total = 0;
            if (_dictionary.ContainsKey(libraryItemId))
            {
                total = total + _dictionary[libraryItemId].qty;
            }
            if (_dictionary.ContainsKey(libraryItemId + ":finished"))
            {
                total = total + _dictionary[libraryItemId + ":finished"].qty;
            }
            return total;
        }

        /// <summary>
        /// visualQty is the signed visual value cast to uint, so casting back restores negatives:
        /// -2 becomes 4294967294, then -2 again.
        /// </summary>
        public int getItemQtyVisual(string itemId)
        {
            return (int)getItem(itemId).visualQty;
        }

        /// <summary>
        /// The item sets its loaded value without firing events, so the warehouse-2 counters are
        /// bumped here directly instead of in handlerRedispatch.
        /// </summary>
        public void setItemQtyOnLoad(string inventoryItemId, uint qty)
        {
            InventoryItem item = getItem(inventoryItemId);
            item.setValueOnLoad(qty);
            if (Library.instance.isWarehouse2Item(item.libraryItemId) && qty > 0)
            {
                _numOfWarehouse2Items++;
                _numOfWarehouse2ItemsVisual++;
            }
        }

        /// <summary>
        /// With updateVisual false, only the available and real quantities change. The visual value
        /// catches up when finishModify is later called with the same delta.
        /// </summary>
        public void modifyItem(string itemId, int delta, bool updateVisual = true)
        {
            getItem(itemId).modify(delta, updateVisual);
        }

        public void finishModify(string itemId, int delta)
        {
            getItem(itemId).finishModify(delta);
        }

        /// <summary>
        /// Reserving lowers qty and the visual value but not the real value. useReserve then
        /// consumes the reserved units, or cancelReserve returns them.
        /// </summary>
        public void reserve(string itemId, int value)
        {
            getItem(itemId).reserve((uint)value);
        }

        public void useReserve(string itemId, int value)
        {
            getItem(itemId).useReserve((uint)value);
        }

        public void cancelReserve(string itemId, int value)
        {
            getItem(itemId).cancelReserve((uint)value);
        }

        public List<InventoryItem> Items
        {
            get { return _array; }
        }

        public uint numOfWarehouse2Items
        {
            get { return _numOfWarehouse2Items; }
        }

        public uint numOfWarehouse2ItemsVisual
        {
            get { return _numOfWarehouse2ItemsVisual; }
        }

        private class InventoryItemComp : IComparer<InventoryItem>
        {
            public InventoryItemComp()
            {
            }

            /// <summary>
            /// Orders by tabMisc ascending, then by libraryItemId with ordinal comparison. Items
            /// without shop data keep the default 9999 and sort after those with smaller tabMisc
            /// values.
            /// </summary>
            public int Compare(InventoryItem a, InventoryItem b)
            {
                if (a.tabMisc > b.tabMisc)
                    return 1;
                else if (a.tabMisc < b.tabMisc)
                    return -1;
                return string.Compare(a.libraryItemId, b.libraryItemId, StringComparison.Ordinal);
            }
        }
    }
}
