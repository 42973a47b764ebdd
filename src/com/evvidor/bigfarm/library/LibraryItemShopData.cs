using System.Xml;
using EcoFarm.Core;
using UnityEngine;
using com.evvidor.bigfarm.data;

namespace com.evvidor.bigfarm.library
{
    /// <summary>
    /// How an item is sold: &lt;shopData minLevel serialPurchase hidden hidden_before_mission
    /// new_till tabHouses tabFarm ...&gt; with its price as price children. A tab attribute holds
    /// the item's position inside that shop tab; 0 means not on the tab.
    /// </summary>
    public class LibraryItemShopData
    {
        public int minLevel;
        public bool serialPurchase;
        public int hidden;
        public string hiddenBeforeMissionComplete;
        public double newTill;
        public Vector<PriceVO> price;
        public int tabSpecial;
        public int tabTransport;
        public int tabProduction;
        public int tabHouses;
        public int tabFarm;
        public int tabCommerce;
        public int tabElectricity;
        public int tabMunicipal;
        public int tabDecor;
        public int tabMisc;

        public LibraryItemShopData()
        {
        }

        /// <summary>
        /// Tab names are those of the shop window (houses, farm, decoration ...).
        /// </summary>
        public int positionInsideTab(string tabName)
        {
            switch (tabName)
            {
                case "special": return tabSpecial;
                case "transport": return tabTransport;
                case "production": return tabProduction;
                case "houses": return tabHouses;
                case "farm": return tabFarm;
                case "commerce": return tabCommerce;
                case "electricity": return tabElectricity;
                case "municipal": return tabMunicipal;
                case "decoration": return tabDecor;
                case "misc": return tabMisc;
            }
            return 0;
        }

        /// <summary>
        /// The first tab, in the shop's order, the item is on; null when it is on none.
        /// </summary>
        public string getDefaultTab()
        {
            string[] tabs = { "houses", "production", "commerce", "farm", "transport", "electricity", "municipal", "decoration", "misc", "special" };
            foreach (string tab in tabs)
            {
                if (positionInsideTab(tab) > 0)
                    return tab;
            }
            return null;
        }

        public LibraryItemShopData parseFromXMLNode(XmlNode node)
        {
            minLevel = node.GetInt("minLevel");
            serialPurchase = node.GetInt("serialPurchase") != 0;
            hidden = node.GetInt("hidden");
            if (node.Attributes["hidden_before_mission"] != null)
                hiddenBeforeMissionComplete = node.Attributes["hidden_before_mission"].Value;
            newTill = node.GetInt("new_till");
            tabSpecial = node.GetInt("tabSpecial");
            tabTransport = node.GetInt("tabTransport");
            tabProduction = node.GetInt("tabProduction");
            tabHouses = node.GetInt("tabHouses");
            tabFarm = node.GetInt("tabFarm");
            tabCommerce = node.GetInt("tabCommerce");
            tabElectricity = node.GetInt("tabElectricity");
            tabMunicipal = node.GetInt("tabMunicipal");
            tabDecor = node.GetInt("tabDecor");
            tabMisc = node.GetInt("tabMisc");
            price = PriceVO.parsePriceNode(node);
            return this;
        }
    }
}
