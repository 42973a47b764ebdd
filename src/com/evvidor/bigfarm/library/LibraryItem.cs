/*
 * Builds one catalogue entry from an item element. Library.parseXML creates it with new
 * LibraryItem(null), calls parseFromXML with the name of the element that holds the item as
 * category, then registers the returned object. parseFromXML reads the scalar attributes first,
 * then hands each element child to the matching data class by element name, and last copies
 * garageType out of modifierData. elementOfCollection is filled in later by Library, once every
 * item exists; linkedObjects is kept by registerLink and unregisterLink.
 */
using System.Xml;
using EcoFarm.Core;
using UnityEngine;
using com.evvidor.bigfarm.data;

namespace com.evvidor.bigfarm.library
{
    /// <summary>
    /// One entry of the item catalogue, read from an &lt;item&gt; node: its own attributes plus
    /// one child node per data row (fieldData, buildingData, growData, carData, roadData,
    /// connectableData, modifierData, shopData, useData, collectionData).
    /// </summary>
    public class LibraryItem
    {
        public string id;
        public string title;
        public string tooltip;
        public string url;
        public string url_anim;
        public int fieldBackFrame;
        public string parent_id;
        public string child_id;
        /// <summary>
        /// Name of the section element holding the item, or empty for an item directly under the
        /// root element; Library compares it with "boosters".
        /// </summary>
        public string category;
        public int limit;
        public int exchangeLimit;
        public int exchangedTimes;
        public int can_gift;
        public int can_gift_paid;
        public uint recyclePrice;
        public bool canBeRecycledFromInventory;
        public int system;
        public int capacity;
        public bool showFieldBackInShop;
        public string fbId;
        public bool transportable;
        /// <summary>
        /// Copied from modifierData.garageType at the end of parseFromXML; stays 0 for an item
        /// without a modifierData child.
        /// </summary>
        public int garageType;
        public int counter;
        public string discountText;
        public int movePrice;
        /// <summary>
        /// Stays null unless the item has an alterPrice child; Library.registerItem files the item
        /// under the item id of each of these prices.
        /// </summary>
        public Vector<PriceVO> alterPrices;
        public Array tags;
        /// <summary>
        /// Set by Library.parseXML after all items are parsed, to a collection whose element list
        /// names this id; when several collections list it, the last one in the collections list
        /// wins.
        /// </summary>
        public LibraryItem elementOfCollection;
        public Vector<object> linkedObjects = new Vector<object>(new object[0]);

        public LibraryItemFieldData fieldData;
        public LibraryItemBuildingData buildingData;
        public LibraryItemGrowData growData;
        public LibraryItemCarData carData;
        public LibraryItemRoadData roadData;
        public LibraryItemConnectableData connectableData;
        public LibraryItemModifierData modifierData;
        public LibraryItemShopData shopData;
        public LibraryItemUseData useData;
        public LibraryItemCollectionData collectionData;

        /// <summary>
        /// The argument is not used: items are filled by parseFromXML.
        /// </summary>
        public LibraryItem(object data)
        {
        }

        /// <summary>
        /// Appends without checking for an existing entry, so registering the same object twice
        /// lists it twice.
        /// </summary>
        public void registerLink(object obj)
        {
            linkedObjects.push(obj);
        }

        public void unregisterLink(object obj)
        {
            linkedObjects.deleteEntry(obj);
        }

        public LibraryItem parseFromXML(XmlElement node, string category)
        {
            this.category = category;
            // The id is read before the child loop because the buildingData parser receives it.
            id = node.GetString("id");
            title = node.GetString("title");
            tooltip = node.GetString("tooltip");
            url = node.GetString("url");
            url_anim = node.GetString("url_anim");
            fieldBackFrame = node.GetInt("fieldBackFrame");
            parent_id = node.GetString("parent_id");
            child_id = node.GetString("child_id");
            discountText = node.GetString("discountText");
            limit = node.GetInt("limit");
            exchangeLimit = node.GetInt("exchangeLimit");
            can_gift = node.GetInt("can_gift");
            can_gift_paid = node.GetInt("can_gift_paid");
            recyclePrice = (uint)node.GetInt("recyclePrice");
            // The XML name is canBeRecycled; any nonzero value means true.
            canBeRecycledFromInventory = node.GetInt("canBeRecycled") != 0;
            system = node.GetInt("system");
            capacity = node.GetInt("capacity");
            movePrice = node.GetInt("movePrice");
            showFieldBackInShop = node.GetInt("showFieldBackInShop") != 0;
            fbId = node.GetString("fb_id");
            if (node.GetString("tags") != null)
                tags = Array.Split(node.GetString("tags"), ",", new object[0]);

            // Children are taken in document order: a repeated child of the same name replaces the
            // earlier result, and unknown names are ignored.
            foreach (XmlNode child in node.ChildNodes)
            {
                // Text, whitespace and comment nodes are skipped, so only elements reach the
                // switch.
                if (child.NodeType != XmlNodeType.Element)
                    continue;
                switch (child.Name)
                {
                    case "fieldData": fieldData = new LibraryItemFieldData().parseFromXMLNode(child); break;
                    case "buildingData": buildingData = new LibraryItemBuildingData().parseFromXMLNode(child, id); break;
                    case "growData": growData = new LibraryItemGrowData().parseFromXMLNode(child); break;
                    case "carData": carData = new LibraryItemCarData().parseFromXMLNode(child); break;
                    case "roadData": roadData = new LibraryItemRoadData().parseFromXMLNode(child); break;
                    case "connectableData": connectableData = new LibraryItemConnectableData().parseFromXMLNode(child); break;
                    case "modifierData": modifierData = new LibraryItemModifierData().parseFromXMLNode(child); break;
                    case "shopData": shopData = new LibraryItemShopData().parseFromXMLNode(child); break;
                    case "useData": useData = new LibraryItemUseData().parseFromXMLNode(child); break;
                    case "collectionData": collectionData = new LibraryItemCollectionData().parseFromXMLNode(child); break;
                    case "alterPrice": alterPrices = PriceVO.parsePriceNode(child); break;
                }
            }
            // Done after the loop, once any modifierData child has been parsed, wherever it stands
            // among the children.
            if (modifierData != null)
                garageType = modifierData.garageType;
            // Returning this lets Library construct, parse and register the item in one
            // expression.
            return this;
        }
    }
}
