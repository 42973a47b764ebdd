/*
 * Reads the children of a collectionData node in document order: each element child with an id
 * adds that id, a reward child sets the reward list, and a rewardSpecial child keeps only its
 * first price. Library.parseXML later walks the element ids to point each named item back at this
 * collection.
 */
using System.Xml;
using UnityEngine;
using com.evvidor.bigfarm.data;

namespace com.evvidor.bigfarm.library
{
    /// <summary>
    /// A collection: &lt;collectionData&gt; with &lt;element id/&gt; children, a &lt;reward&gt;
    /// price node and an optional &lt;rewardSpecial&gt; price node (its first entry).
    /// </summary>
    public class LibraryItemCollectionData
    {
        public Vector<string> elements = new Vector<string>(new string[0]);
        public Vector<PriceVO> rewards = new Vector<PriceVO>(new PriceVO[0]);
        public PriceVO rewardSpecial;

        public LibraryItemCollectionData()
        {
        }

        public LibraryItemCollectionData parseFromXMLNode(XmlNode node)
        {
            foreach (XmlNode child in node.ChildNodes)
            {
                // An element child without an id attribute is skipped.
                if (child.Name == "element" && child.Attributes["id"] != null)
                {
                    elements.push(child.Attributes["id"].Value);
                }
                else if (child.Name == "reward")
                {
                    // A second reward child replaces the first rather than adding to it.
                    rewards = PriceVO.parsePriceNode(child);
                }
                else if (child.Name == "rewardSpecial")
                {
                    Vector<PriceVO> special = PriceVO.parsePriceNode(child);
                    // An empty rewardSpecial child leaves rewardSpecial null.
                    if (special.length > 0)
                        rewardSpecial = special.args[0];
                }
            }
            return this;
        }
    }
}
