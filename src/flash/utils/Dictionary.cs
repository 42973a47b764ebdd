/*
 * Wraps a Dictionary<object, object> whose keys and values properties build a fresh list on every
 * read and also keep it in the _keys and _values fields.
 */
using System.Collections.Generic;

namespace flash.utils
{
    public class Dictionary
    {
        public Dictionary<object, object> args;

        public List<object> _values;
        public List<object> _keys;

        public Dictionary(bool weakKeys = false)
        {
            init(weakKeys);
            args = new Dictionary<object, object>();
            
        }

        private void init(bool param1)
        {
            
        }

        public List<object> values
        {
            get {
                // The list is a snapshot, so later additions don't appear in a list taken earlier.
                // Keys and values come out in matching order.
                _values = new List<object>(args.Values);
                return _values;
            }
        }

        public List<object> keys
        {
            get {
                _keys = new List<object>(args.Keys);
                return _keys;
            }
        }

        public void addValue(object key, object value)
        {
            // Unlike ObjWP.addValue, a duplicate key throws ArgumentException rather than
            // replacing the entry, and a null key throws ArgumentNullException.
            args.Add(key,value);
        }
    }
}
