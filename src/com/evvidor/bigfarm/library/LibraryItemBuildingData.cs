/*
 * Reads one building's settings from an XML node into private fields that callers see only through
 * read-only properties. The constructor sets defaults: type and times are 0, bonus and recipes are
 * empty vectors, and finish items and refill price are null. parseFromXMLNode then overwrites only
 * what the node supplies and returns the same instance, so construction and parsing can be
 * chained. Attributes give the type, the times, the road flag and the icon, while child elements
 * named bonus, finish, production and refill give prices and indexed recipes.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using com.evvidor.bigfarm.data;

namespace com.evvidor.bigfarm.library
{
    public class LibraryItemBuildingData
    {
        public LibraryItemBuildingData()
        {
            this._type = 0;
            this._buildingTime = 0;
            this._generationTime = 0;
            this._bonus = new Vector<PriceVO>(new PriceVO[0]);
            this._recipes = new Vector<RecipeVO>(new RecipeVO[0]);
            this._finishItems = null;
            this._refillRate = 0;
            this._refillPrice = null;
            this._withoutRoad = false;
            this._friendFieldIcon = null;
            return;
        }

        public Vector<RecipeVO> recipes
        {
            get { return this._recipes; }
        }
        public Vector<PriceVO> finishItems
        {
            get { return this._finishItems; }
        }
        public LibraryItemBuildingData parseFromXMLNode(XmlNode node, string itemId)
        {
            this._itemId = itemId;
            // A missing type attribute gives 0. int.Parse throws on text that is not a whole
            // number, and the same holds for the other numeric attributes.
            this._type = node.Attributes["type"] != null ? int.Parse(node.Attributes["type"].Value) : 0;
            if (node.Attributes["buildingTime"] != null)
            {
                this._buildingTime = int.Parse(node.Attributes["buildingTime"].Value);
            }
            if (node.Attributes["generationTime"] != null)
            {
                this._generationTime = int.Parse(node.Attributes["generationTime"].Value);
            }
            // Negative times are clamped, so buildingTime="-5" becomes 0. A missing attribute
            // leaves the value already held, which is 0 on a fresh instance.
            if (this._buildingTime < 0)
            {
                this._buildingTime = 0;
            }
            if (this._generationTime < 0)
            {
                this._generationTime = 0;
            }
            // True only when the attribute is present and parses to a nonzero unsigned value, so
            // "0" or a missing attribute gives false. Text with a minus sign makes uint.Parse
            // throw.
            this._withoutRoad = node.Attributes["withoutRoad"] != null && !(uint.Parse(node.Attributes["withoutRoad"].Value) == (uint)0);
            if (node.Attributes["friendFieldIcon"] != null)
            {
                this._friendFieldIcon = node.Attributes["friendFieldIcon"].Value;
            }
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.Name == "bonus")
                {
                    // If the node has several bonus children, the last one read replaces the
                    // earlier ones.
                    this._bonus = PriceVO.parsePriceNode(child);
                }
                else if (child.Name == "finish")
                {
                    this._finishItems = PriceVO.parsePriceNode(child);
                    // An empty finish list is turned into null, so callers need to check only for
                    // null.
                    if ((this._finishItems != null) && this._finishItems.length == 0)
                    {
                        Debug.Log("Empty finish items for building " + this._itemId);
                        this._finishItems = null;
                    }
                }
                else if (child.Name == "production")
                {
                    foreach (XmlNode production in child.ChildNodes)
                    {
                        // A production entry without idx has no slot to go into, so it is logged
                        // and skipped.
                        if (production.Attributes["idx"] == null)
                        {
                            Debug.LogError("Production node without index");
                            continue;
                        }
                        var index = int.Parse(production.Attributes["idx"].Value);
                        var recipe = RecipeVO.createFromXML(production);
                        // Pads the vector with nulls until the index fits. For idx="3" on an empty
                        // vector, four nulls are pushed and slot 3 is then filled, leaving slots 0
                        // to 2 null. A repeated idx overwrites the earlier recipe.
                        while (this._recipes.length < (index + 1))
                        {
                            this._recipes.push(null);
                        }
                        this._recipes.args[index] = recipe;
                    }
                }
                else if ((child.Name == "refill") && this._type == 4)
                {
                    if (child.Attributes["refillRate"] != null)
                    {
                        this._refillRate = int.Parse(child.Attributes["refillRate"].Value);
                    }
                    // Stores the list behind the parsed vector rather than the vector itself.
                    this._refillPrice = PriceVO.parsePriceNode(child).args;
                }
            }

            return this;
        }

        private string _itemId;
        private int _type;
        private int _buildingTime;
        private int _generationTime;
        private Vector<PriceVO> _bonus;
        private int _refillRate;
        private Vector<RecipeVO> _recipes;
        private Vector<PriceVO> _finishItems;
        private List<PriceVO> _refillPrice;
        private bool _withoutRoad;
        private string _friendFieldIcon;

        public string itemId { get { return _itemId; } }
        public int RefillRate { get { return _refillRate; } }
        public List<PriceVO> RefillPrice { get { return _refillPrice; } }
        /// <summary>
        /// Requires a positive rate and a non-empty price list, so a refill child with no rate
        /// attribute leaves the building not refillable.
        /// </summary>
        public bool Refillable { get { return (RefillRate > 0) && (RefillPrice != null) && (RefillPrice.Count > 0); } }
        public int buildingType { get { return this._type; } }
        public int buildingTime { get { return this._buildingTime; } }
        public int generationTime { get { return this._generationTime; } }
        public Vector<PriceVO> bonus { get { return this._bonus; } }
        public bool withoutRoad { get { return this._withoutRoad; } }
        public string friendFieldIcon { get { return this._friendFieldIcon; } }
    }
}
