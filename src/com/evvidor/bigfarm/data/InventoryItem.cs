/*
 * Tracks one stock entry as three numbers: the real stored value, a reserved part, and a visual
 * value shown to the player that may lag behind. Available qty is value minus reserve. Each
 * mutation fires both the InventoryEvent dispatches and the matching C# events, in the order
 * available, real, then visual. Checks only log through Debug.LogError, and the update still
 * proceeds.
 */
using System;
using flash.events;
using UnityEngine;

namespace com.evvidor.bigfarm.data
{
    public class InventoryItem : EventDispatcher
    {
        public event Action<int, int> Changed;
        public event Action<int, int> RealChanged;
        public event Action<int, int> VisualChanged;

        private string _id;
        private string _libraryItemId;
        private string _flag;
        private uint _value;
        private bool _hidden;
        private int _visualValue = 0;
        private int _reserve = 0;
        private int _tabMisc;

        /// <summary>
        /// The id is split on ":". An id of "x:finished" gives libraryItemId "x" and flag
        /// "finished"; a plain id leaves flag null. tabMisc starts at 9999 until Inventory copies
        /// it from shop data.
        /// </summary>
        public InventoryItem(string id, uint qty = 0u) : base(null)
        {
            _id = id;
            UnityEngine.Array parts = UnityEngine.Array.Split(_id, ":", new object[0]);
            _libraryItemId = parts.shift() as string;
            if (parts.length > 0)
            {
                _flag = parts.shift() as string;
            }
            _value = qty;
            _tabMisc = 9999;
        }

        /// <summary>
        /// Sets the value and the visual value together and raises no events. An earlier nonzero
        /// value is logged and then overwritten.
        /// </summary>
        public void setValueOnLoad(uint value)
        {
            if (_value != 0)
            {
                Debug.LogError("Value already initialized by someone else");
            }
            _value = value;
            _visualValue = (int)value;
        }

        public string id
        {
            get { return _id; }
        }

        public string libraryItemId
        {
            get { return _libraryItemId; }
        }

        public string flag
        {
            get { return _flag; }
        }

        /// <summary>
        /// For example, a value of 10 with 3 reserved gives 7.
        /// </summary>
        public uint qty
        {
            get { return _value - (uint)_reserve; }
        }

        public uint visualQty
        {
            get { return (uint)_visualValue; }
        }

        /// <summary>
        /// A negative delta is added as its uint cast, which wraps in an unchecked context: value
        /// 10 with delta -3 adds 4294967293 and ends at 7. The method fires VALUE_CHANGED with
        /// available quantities and REAL_VALUE_CHANGED with real values. It then updates the visual
        /// value unless updateVisual is false.
        /// </summary>
        public void modify(int delta, bool updateVisual = true)
        {
            uint oldQty = qty;
            uint oldValue = _value;
            if ((long)oldQty + delta < 0)
            {
                Debug.LogError("Value for item " + _id + " cannot be negative");
            }
            _value = _value + (uint)delta;
            uint newQty = qty;
            uint newValue = _value;
            dispatchEvent(new InventoryEvent(InventoryEvent.VALUE_CHANGED, _id, (int)oldQty, (int)newQty));
            OnChanged((int)oldQty, (int)newQty);
            dispatchEvent(new InventoryEvent(InventoryEvent.REAL_VALUE_CHANGED, _id, (int)oldValue, (int)newValue));
            OnRealChanged((int)oldValue, (int)newValue);
            if (updateVisual)
            {
                finishModify(delta);
            }
        }

        public void finishModify(int delta)
        {
            int oldVisual = _visualValue;
            _visualValue = _visualValue + delta;
            int newVisual = _visualValue;
            dispatchEvent(new InventoryEvent(InventoryEvent.VISUAL_VALUE_CHANGED, _id, oldVisual, newVisual));
            OnVisualChanged(oldVisual, newVisual);
        }

        /// <summary>
        /// Moves units from available into reserve: the real value stays the same, while qty and
        /// the visual value drop. For example, with value 10, reserve(3) gives qty 7 and moves the
        /// visual value from 10 to 7.
        /// </summary>
        public void reserve(uint value)
        {
            if (value <= 0)
            {
                Debug.LogError("Cannot reserve negative or zero value for item " + _id);
            }
            if ((long)_value - _reserve - (long)value < 0)
            {
                Debug.LogError("Cannot reserve " + value + " x " + _id);
            }
            uint oldQty = qty;
            _reserve = _reserve + (int)value;
            uint newQty = qty;
            dispatchEvent(new InventoryEvent(InventoryEvent.VALUE_CHANGED, _id, (int)oldQty, (int)newQty));
            OnChanged((int)oldQty, (int)newQty);
            finishModify(-(int)value);
        }

        /// <summary>
        /// Consumes reserved units: reserve and value drop by the same amount, so qty is unchanged
        /// and only REAL_VALUE_CHANGED fires. The visual value was already lowered by reserve.
        /// Continuing the example, useReserve(3) leaves value 7, reserve 0 and qty 7.
        /// </summary>
        public void useReserve(uint value)
        {
            if (value <= 0)
            {
                Debug.LogError("Cannot use negative or zero reserve for item " + _id);
            }
            if ((long)value > _reserve)
            {
                Debug.LogError("There is no reserved " + value + " x " + _id);
            }
            uint oldValue = _value;
            _reserve = _reserve - (int)value;
            _value = _value - value;
            uint newValue = _value;
            dispatchEvent(new InventoryEvent(InventoryEvent.REAL_VALUE_CHANGED, _id, (int)oldValue, (int)newValue));
            OnRealChanged((int)oldValue, (int)newValue);
        }

        /// <summary>
        /// Returns reserved units to the available and shown amounts.
        /// </summary>
        public void cancelReserve(uint value)
        {
            if (value <= 0)
            {
                Debug.LogError("Cannot cancel negative or zero reserve for item " + _id);
            }
            if ((long)value > _reserve)
            {
                Debug.LogError("There is no reserved " + value + " x " + _id + ". Cancel failed");
            }
            // Reverses reserve: qty rises back, and finishModify raises the visual value by the
            // same amount. Continuing the example, qty and visual go from 7 back to 10.
            uint oldQty = qty;
            _reserve = _reserve - (int)value;
            uint newQty = qty;
            dispatchEvent(new InventoryEvent(InventoryEvent.VALUE_CHANGED, _id, (int)oldQty, (int)newQty));
            OnChanged((int)oldQty, (int)newQty);
            finishModify((int)value);
        }

        public int tabMisc
        {
            get { return _tabMisc; }
            set { _tabMisc = value; }
        }

        public bool hidden
        {
            get { return _hidden; }
            set { _hidden = value; }
        }

        /// <summary>
        /// The delegate is copied to a local before the null check, so an unsubscribe between the
        /// check and the call cannot leave it null.
        /// </summary>
        protected virtual void OnChanged(int oldQty, int newQty)
        {
            Action<int, int> handler = Changed;
            if (handler != null)
                handler(oldQty, newQty);
        }

        protected virtual void OnRealChanged(int oldQty, int newQty)
        {
            Action<int, int> handler = RealChanged;
            if (handler != null)
                handler(oldQty, newQty);
        }

        protected virtual void OnVisualChanged(int oldQty, int newQty)
        {
            Action<int, int> handler = VisualChanged;
            if (handler != null)
                handler(oldQty, newQty);
        }
    }
}
