using System.Xml;
using EcoFarm.Core;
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
            useMode = node.GetString("use_mode");
            slots = PriceVO.parsePriceNode(node);
            return this;
        }
    }
}
