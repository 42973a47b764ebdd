using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using com.evvidor.bigfarm.data;

namespace com.evvidor.bigfarm.library
{
    /// <summary>
    /// The item catalogue: every &lt;item&gt; of the catalogue XML by id, and the lists callers
    /// walk (plants, buildings, vehicles, boosters, collections, warehouses, items with
    /// alternative prices). An item's category is the name of the section element that holds it
    /// (&lt;boosters&gt; gives the boosters).
    /// </summary>
    public class Library
    {
        private static Library _instance;

        /// <summary>
        /// An empty catalogue until ActionLoadLibrary sets the loaded one (the inventory looks items up before that).
        /// </summary>
        public static Library instance
        {
            get { return _instance ?? (_instance = new Library()); }
            set { _instance = value; }
        }

        private readonly Dictionary<string, LibraryItem> _itemsById = new Dictionary<string, LibraryItem>();

        public Vector<LibraryItem> items = new Vector<LibraryItem>(new LibraryItem[0]);
        public Vector<LibraryItem> plants = new Vector<LibraryItem>(new LibraryItem[0]);
        public Vector<LibraryItem> buildings = new Vector<LibraryItem>(new LibraryItem[0]);
        public Vector<LibraryItem> vehicles = new Vector<LibraryItem>(new LibraryItem[0]);
        public Vector<LibraryItem> boosters = new Vector<LibraryItem>(new LibraryItem[0]);
        public Vector<LibraryItem> collections = new Vector<LibraryItem>(new LibraryItem[0]);
        public Vector<LibraryItem> warehouse2List = new Vector<LibraryItem>(new LibraryItem[0]);
        /// <summary>
        /// Price item id (the currency) to the Vector&lt;LibraryItem&gt; of items that can be
        /// bought for it instead of their shop price.
        /// </summary>
        public flash.utils.Dictionary itemsWithAlterPrices = new flash.utils.Dictionary(false);

        public Library()
        {
        }

        public void parseXML(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            foreach (XmlNode node in doc.GetElementsByTagName("item"))
            {
                string category = node.ParentNode == doc.DocumentElement ? string.Empty : node.ParentNode.Name;
                registerItem(new LibraryItem(null).parseFromXML((XmlElement)node, category));
            }
            foreach (LibraryItem collection in collections.args)
            {
                foreach (string elementId in collection.collectionData.elements.args)
                {
                    LibraryItem element = getItemById(elementId);
                    if (element != null)
                        element.elementOfCollection = collection;
                }
            }
        }

        /// <summary>
        /// A second item with the same id replaces the first in the lookup.
        /// </summary>
        public void registerItem(LibraryItem item)
        {
            _itemsById[item.id] = item;
            items.push(item);
            if (item.growData != null)
                plants.push(item);
            if (item.buildingData != null)
                buildings.push(item);
            if (item.carData != null)
                vehicles.push(item);
            if (item.category == "boosters")
                boosters.push(item);
            if (item.collectionData != null)
                collections.push(item);
            if (item.modifierData != null && item.modifierData.warehouse2Capacity > 0)
                warehouse2List.push(item);
            if (item.alterPrices != null)
            {
                foreach (PriceVO price in item.alterPrices.args)
                {
                    Vector<LibraryItem> list = itemsWithAlterPrices.args.ContainsKey(price.item) ? itemsWithAlterPrices.args[price.item] as Vector<LibraryItem> : null;
                    if (list == null)
                    {
                        list = new Vector<LibraryItem>(new LibraryItem[0]);
                        itemsWithAlterPrices.args[price.item] = list;
                    }
                    if (list.indexOf(item, 0) < 0)
                        list.push(item);
                }
            }
        }

        /// <summary>
        /// Null for an unknown id. An inventory id "item:flag" is looked up by its item part.
        /// </summary>
        public LibraryItem getItemById(string id)
        {
            if (id == null)
                return null;
            LibraryItem item;
            if (_itemsById.TryGetValue(id, out item))
                return item;
            int colon = id.IndexOf(':');
            if (colon > 0 && _itemsById.TryGetValue(id.Substring(0, colon), out item))
                return item;
            return null;
        }

        /// <summary>
        /// The first level of an upgrade chain: follows parent_id up from the item.
        /// </summary>
        public LibraryItem getMostParentObject(string id)
        {
            LibraryItem item = getItemById(id);
            while (item != null && item.parent_id != null)
            {
                LibraryItem parent = getItemById(item.parent_id);
                if (parent == null)
                    break;
                item = parent;
            }
            return item;
        }

        public LibraryItem NextLibraryItem(LibraryItem item)
        {
            return item == null ? null : getItemById(item.child_id);
        }

        public bool isWarehouse2Item(string id)
        {
            LibraryItem item = getItemById(id);
            return item != null && item.modifierData != null && item.modifierData.warehouse2Capacity < 0;
        }

        /// <summary>
        /// The first level of the (first) warehouse building: the item whose modifiers give
        /// warehouse capacity and that upgrades from nothing.
        /// </summary>
        public LibraryItem Warehouse
        {
            get
            {
                foreach (LibraryItem item in items.args)
                {
                    if (item.modifierData != null && item.modifierData.warehouseCapacity > 0)
                        return getMostParentObject(item.id);
                }
                return null;
            }
        }

        /// <summary>
        /// The shop items that open at exactly this level (hidden ones excepted).
        /// </summary>
        public List<LibraryItem> GetItemsAvailableAtLevel(int level)
        {
            List<LibraryItem> result = new List<LibraryItem>();
            foreach (LibraryItem item in items.args)
            {
                if (item.shopData != null && item.shopData.hidden == 0 && item.shopData.minLevel == level && item.shopData.getDefaultTab() != null)
                    result.Add(item);
            }
            return result;
        }
    }
}
