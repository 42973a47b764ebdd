/*
 * Builds a mission object generator from an XML element. It checks the required id, when, item and
 * chance attributes in that order and throws an error naming the first one that is missing. It
 * then copies the attributes into its public fields and returns itself, so a caller can create and
 * parse in one expression. Quantity defaults to 1, and filter is left null when the attribute is
 * absent or is "*".
 */
using System;
using System.Xml;

namespace com.evvidor.bigfarm.missions
{
    public class MissionObjectGenerator
    {
        public const string ON_HARVEST = "onHarvest";
        public const string ON_VEHICLE_COLLECT = "onVehicleCollect";
        public const string ON_GUEST_VEHICLE_COLLECT = "onGuestVehicleCollect";
        public const string ON_BUILDING_COLLECT = "onBuildingCollect";
        public const string ON_NEIGHBOR_BUILDING_COLLECT = "onNeighborBuildingCollect";

        public static string FILTER_SMARTGROUP_PREFIX = "sg:";

        public Mission mission;
        public string id;
        public string when;
        public string itemId;
        /// <summary>
        /// Parsed with int.Parse, so a non-numeric chance attribute throws a format error after the
        /// presence checks have passed.
        /// </summary>
        public int chance;
        public int quantity = 1;
        /// <summary>
        /// Stays null when the XML has no filter or uses "*", so code that reads it must treat null
        /// as no filter.
        /// </summary>
        public UnityEngine.Array filter;

        public MissionObjectGenerator parseXML(XmlNode node)
        {
            if (node.Attributes["id"] == null)
            {
                throw new UnityEngine.Error("Generator without id");
            }
            if (node.Attributes["when"] == null)
            {
                throw new UnityEngine.Error("Generator without 'when' statement");
            }
            if (node.Attributes["item"] == null)
            {
                throw new UnityEngine.Error("Generator without item");
            }
            if (node.Attributes["chance"] == null)
            {
                throw new UnityEngine.Error("Generator without chance");
            }

            id = node.Attributes["id"].Value;
            when = node.Attributes["when"].Value;
            itemId = node.Attributes["item"].Value;
            chance = int.Parse(node.Attributes["chance"].Value);
            quantity = (node.Attributes["quantity"] == null) ? 1 : int.Parse(node.Attributes["quantity"].Value);

            string value = (node.Attributes["filter"] == null) ? null : node.Attributes["filter"].Value;
            // A filter of "*" counts as no filter; any other value is split on commas, so "a,b"
            // gives a two-element array and "a" gives one.
            if (value != null && value != "*")
            {
                string[] strings = node.Attributes["filter"].Value.Split(',');

                filter = new UnityEngine.Array(strings);
            }

            return this;
        }
    }
}
