/*
 * Extension readers that pull an int or uint from a JSONObject key. They accept INT values,
 * floating NUMBER values and numeric strings. A missing key returns the default, and a value that
 * cannot be converted throws.
 */
using System;
using UnityEngine;

namespace EcoFarm.Core
{
    public static class JsonUtils
    {
        public static int GetInt(this JSONObject json, string key, int defaultValue = 0)
        {
            // For example, GetInt(json, "level", 1) on an object without "level" returns 1.
            if (json[key] == null)
                return defaultValue;

            if (json[key].type == JSONObject.Type.INT)
                return json[key].intValue;

            if (json[key].type == JSONObject.Type.NUMBER)
            {
                // The range is checked before casting, because a float-to-int cast of an
                // out-of-range value has an unspecified result.
                if (json[key].n < int.MinValue || json[key].n > int.MaxValue)
                    throw new OverflowException(string.Format("JsonParse error. Value overflow. {0} <= {1} <= {2}", int.MinValue, json[key].n, int.MaxValue));

                // The cast truncates toward zero, so 3.9 gives 3 and -2.5 gives -2, and a warning
                // is logged.
                int value = (int) json[key].n;
                Debug.LogWarningFormat("Converting number {0} to int {1}", json[key].n, value);

                return value;
            }

            // int.Parse throws FormatException on a non-numeric string. GetUInt instead uses
            // TryParse and falls through to the generic exception.
            if (json[key].str != null)
                return int.Parse(json[key].str);

            throw new Exception(string.Format("JsonParse error. Converting {0} to {1}", json[key].type, "int"));
        }

        public static uint GetUInt(this JSONObject json, string key, uint defaultValue = 0)
        {
            if (json[key] == null)
                return defaultValue;

            if (json[key].type == JSONObject.Type.INT)
            {
                // A negative INT value such as -1 throws OverflowException instead of wrapping.
                if (json[key].intValue < uint.MinValue || json[key].intValue > uint.MaxValue)
                    throw new OverflowException(string.Format("JsonParse error. Value overflow. {0} <= {1} <= {2}", uint.MinValue, json[key].intValue, uint.MaxValue));

                return (uint) json[key].intValue;
            }

            if (json[key].type == JSONObject.Type.NUMBER)
            {
                if (json[key].n < uint.MinValue || json[key].n > uint.MaxValue)
                    throw new OverflowException(string.Format("JsonParse error. Value overflow. {0} <= {1} <= {2}", uint.MinValue, json[key].n, uint.MaxValue));

                uint value = (uint) json[key].n;
                Debug.LogWarningFormat("Converting number {0} to uint {1}", json[key].n, value);

                return value;
            }

            uint uintValue;

            // A string that does not parse, or a value that is not a string, reaches the generic
            // exception below.
            if (json[key].str != null && uint.TryParse(json[key].str, out uintValue))
                return uintValue;

            throw new Exception(string.Format("JsonParse error. Converting {0} to {1}", json[key].type, "uint"));
        }
    }
}
