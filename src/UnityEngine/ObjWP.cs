/*
 * Keeps named values in a string-keyed dictionary. Writes through addValue or the indexer replace
 * an existing entry or add a new one, and reading a missing key gives null.
 */
using UnityEngine;
using System.Collections.Generic;

namespace UnityEngine
{
    public class ObjWP
    {
        public Dictionary<string, object> args;

        public ObjWP()
        {
            args = new Dictionary<string, object>();
        }

        /// <summary>
        /// A stored null and a missing key both return null, so callers can't tell the two apart.
        /// </summary>
        public object getValue(string type)
        {
            if (args.ContainsKey(type)) return args[type];

            return null;
        }

        public void addValue(string type, object obj)
        {
            if (args.ContainsKey(type))
                args[type] = obj;
            else
                args.Add(type, obj);
        }

        public object this[string key]
        {
            get
            {
                return getValue(key);
            }
            set
            {
                addValue(key, value);
            }
        }
    }

}
