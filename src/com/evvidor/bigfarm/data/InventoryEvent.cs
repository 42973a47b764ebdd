/*
 * Carries an item id with its old and new values for one of three change kinds an InventoryItem
 * reports: available quantity, real stored value and visual value.
 */
using flash.events;

namespace com.evvidor.bigfarm.data
{
    public class InventoryEvent : FEvent
    {
        public static string VISUAL_VALUE_CHANGED = "visualValueChanged";
        public static string VALUE_CHANGED = "valueChanged";
        public static string REAL_VALUE_CHANGED = "realValueChanged";
        private string _itemId;
        private int _oldValue;
        private int _newValue;

        public InventoryEvent(string eventType, string itemId, int oldValue, int newValue) : base(eventType, false, false)
        {
            _itemId = itemId;
            _oldValue = oldValue;
            _newValue = newValue;
        }

        public string itemId
        {
            get { return _itemId; }
        }

        public int oldValue
        {
            get { return _oldValue; }
        }

        public int newValue
        {
            get { return _newValue; }
        }

        /// <summary>
        /// Inventory re-dispatches a copy of each item event from itself. The copy keeps the type,
        /// the id and both values.
        /// </summary>
        public override FEvent clone()
        {
            return new InventoryEvent(type, _itemId, _oldValue, _newValue);
        }
    }
}
