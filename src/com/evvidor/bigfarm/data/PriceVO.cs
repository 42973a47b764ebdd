/*
 * An item id paired with a count. It is read from the child nodes of an XML price node, and
 * converted to and from a flat "item;cnt;item;cnt" text form.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

namespace com.evvidor.bigfarm.data
{
    /// <summary>
    /// An amount of one item: a price, a reward or an ingredient.
    /// </summary>
    public class PriceVO
    {
        public string item;
        public uint cnt;

        public PriceVO(string item = null, uint cnt = 0)
        {
            this.item = item;
            this.cnt = cnt;
        }

        public PriceVO clone()
        {
            // The copy is a new instance, so changing its cnt leaves the original untouched.
            return new PriceVO(item, cnt);
        }

        /// <summary>
        /// Reads the children of a price node, one &lt;price item="id" cnt="n"/&gt; each.
        /// </summary>
        public static Vector<PriceVO> parsePriceNode(XmlNode node)
        {
            Vector<PriceVO> result = new Vector<PriceVO>(new PriceVO[0]);
            foreach (XmlNode child in node.ChildNodes)
            {
                // Text nodes, comment nodes and elements without an item attribute are skipped.
                if (child.NodeType != XmlNodeType.Element || child.Attributes["item"] == null)
                    continue;
                // A missing cnt counts as 1. A value that is not an unsigned number makes
                // uint.Parse throw.
                uint cnt = child.Attributes["cnt"] != null ? uint.Parse(child.Attributes["cnt"].Value) : 1;
                result.push(new PriceVO(child.Attributes["item"].Value, cnt));
            }
            return result;
        }

        /// <summary>
        /// Reads "item;cnt;item;cnt", the form encodePriceVectorForRedis writes.
        /// </summary>
        public static List<PriceVO> Parse(string s)
        {
            List<PriceVO> result = new List<PriceVO>();
            // Null or an empty string gives an empty list. This also matches what
            // encodePriceVectorForRedis writes for an empty vector.
            if (string.IsNullOrEmpty(s))
                return result;
            string[] parts = s.Split(';');
            // Reads in pairs, and an item with no count after it is dropped: "coin;5;wood" yields
            // only coin×5.
            for (int i = 0; i + 1 < parts.Length; i += 2)
            {
                result.Add(new PriceVO(parts[i], uint.Parse(parts[i + 1])));
            }
            return result;
        }

        public static string encodePriceVectorForRedis(Vector<PriceVO> prices)
        {
            List<string> parts = new List<string>();
            foreach (PriceVO price in prices.args)
            {
                parts.Add(price.item);
                parts.Add(price.cnt.ToString());
            }
            // For example, [coin×5, wood×3] becomes "coin;5;wood;3", which Parse turns back into
            // the same two entries.
            return string.Join(";", parts);
        }
    }
}
