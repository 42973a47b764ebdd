/*
 * Parses one cargo XML node into this object. parseFromXMLNode fills the fields from the node's
 * attributes and its price children, then returns the same instance, so it can be chained straight
 * after the constructor.
 */
using System.Xml;
using EcoFarm.Core;
using UnityEngine;

namespace com.evvidor.bigfarm.data
{
    /// <summary>
    /// One cargo a vehicle can carry: &lt;cargo id cnt fuel time disabled temporary&gt; with the
    /// reward as price children.
    /// </summary>
    public class CargoVO
    {
        public string id;
        public uint cnt;
        public uint fuel;
        public uint time;
        public Vector<PriceVO> price = new Vector<PriceVO>(new PriceVO[0]);
        public bool disabled;
        public bool temporary;

        public CargoVO()
        {
        }

        public CargoVO parseFromXMLNode(XmlNode node)
        {
            id = node.GetString("id");
            // cnt, fuel and time stay 0 when their attribute is absent. If an attribute is present
            // but is not an unsigned integer, uint.Parse throws.
            if (node.Attributes["cnt"] != null)
                cnt = uint.Parse(node.Attributes["cnt"].Value);
            if (node.Attributes["fuel"] != null)
                fuel = uint.Parse(node.Attributes["fuel"].Value);
            if (node.Attributes["time"] != null)
                time = uint.Parse(node.Attributes["time"].Value);
            disabled = node.GetBoolean("disabled");
            temporary = node.GetBoolean("temporary");
            price = PriceVO.parsePriceNode(node);
            return this;
        }
    }
}
