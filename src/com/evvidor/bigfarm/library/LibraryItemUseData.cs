using System.Xml;
using UnityEngine;
using com.evvidor.bigfarm.data;

namespace com.evvidor.bigfarm.library
{
    /// <summary>
    /// What using an item from the inventory gives: &lt;useData use_mode&gt; with the given items
    /// as price children (slots).
    /// </summary>
    public class LibraryItemUseData
    {
        public string useMode;
        public Vector<PriceVO> slots;

        public LibraryItemUseData()
        {
        }

        public LibraryItemUseData parseFromXMLNode(XmlNode node)
        {
            if (node.Attributes["use_mode"] != null)
                useMode = node.Attributes["use_mode"].Value;
            slots = PriceVO.parsePriceNode(node);
            return this;
        }
    }
}
