/*
 * Parses a query string of key=value pairs joined by "&", either from the constructor argument or
 * through decode.
 */
using System;
using UnityEngine;
using Array = UnityEngine.Array;

namespace flash.net
{
    public class URLVariables
    {
        public URLVariables(string source = null)
        {
            // A null source skips decoding, which leaves nothing to parse.
            if (source != null)
            {
                decode(source);
            }
        }

        public void decode(string source)
        {
            string pair = null;
            int index = 0;
            string key = null;
            string value = null;
            Array parsedData = new Array();

            // Each "&"-separated piece is split at its first '=', so "k=v=w" gives key "k" and
            // value "v=w". A piece with no '=', such as "b" in "a=1&b", is skipped. Key and value
            // each go through _unescape before being pushed in turn onto parsedData.
            Array destArray = Array.Split(source, "&");
            for (int i = 0; i < destArray.length; i++)
            {
                pair = destArray.getObjectFromIndex(i + 1).ToString();
                index = pair.IndexOf('=');
                if (index == -1) continue;
                key = _unescape(pair.Substring(0, index));
                value = _unescape(pair.Substring(index + 1));
                if (key != null)
                    parsedData.push(key);

                if (parsedData != null)
                    parsedData.push(value);
                else
                    key = value;
            }
        }

        public string toString()
        {
            string res = null;
            Array chunks = null;
            uint i = 0;
            string variableData = String.Empty;
            bool skipRest = true;


            return variableData;
        }

        private String _unescape(String value)
        {
            return String.Empty;
        }
    }
}
