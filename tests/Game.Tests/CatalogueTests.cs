/*
 * Parses the game's library.xml catalogue and checks what the parsed items carry: shop prices,
 * recipes, crop grow rows, car cargo and upgrade chains. It then checks inventory counts and
 * reservations against the loaded catalogue, and price lists that are encoded and parsed back or
 * ranked for their main currency. LoadCatalogue parses a new Library on each call and sets it as
 * the global instance, so every test sees only the catalogue it loaded itself.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.library;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class CatalogueTests
    {
        /// <summary>
        /// The catalogue the game downloads (content/xml/library.xml), parsed as ActionLoadLibrary does.
        /// </summary>
        private static Library LoadCatalogue()
        {
            var library = new Library();
            library.parseXML(File.ReadAllText(EngineScope.ContentFile("library.xml")));
            // The inventory tests call LoadCatalogue only for this global and discard the returned
            // library.
            Library.instance = library;
            return library;
        }

        [Fact]
        public void CatalogueItemCarriesItsShopPrice()
        {
            var house = LoadCatalogue().getItemById("house_1");

            Assert.Equal("item_coin", house.shopData.price.args[0].item);
            // Counts are unsigned, hence the u suffix; the same holds for cnt, fuel and getItemQty
            // below.
            Assert.Equal(100u, house.shopData.price.args[0].cnt);
            Assert.Equal("houses", house.shopData.getDefaultTab());
        }

        [Fact]
        public void ProductionBuildingReadsItsRecipe()
        {
            var recipe = LoadCatalogue().getItemById("bakery").buildingData.recipes.args[0];

            Assert.Equal("item_wheat", recipe.ingredient1.item);
            Assert.Equal(2u, recipe.ingredient1.cnt);
            // hasProduct returns a number rather than a bool; here it is 1 for flour.
            Assert.Equal(1, recipe.hasProduct("item_flour"));
            Assert.Equal(60, recipe.duration);
        }

        [Fact]
        public void CropPicksItsGrowRowByProgress()
        {
            var grow = LoadCatalogue().getItemById("wheat").growData;

            // Progress picks the row: 0.2 gives the first row and 0.7 the second. A value past
            // full, such as 2, gives the withered row instead of the last growing one.
            Assert.Equal("plants/wheat_0.png", grow.getRowByPercent(0.2).url);
            Assert.Equal("plants/wheat_1.png", grow.getRowByPercent(0.7).url);
            Assert.Equal("plants/wheat_2.png", grow.getFullyGrownState().url);
            Assert.Equal("plants/wheat_withered.png", grow.getRowByPercent(2).url);

            // Read where the decimal separator is a comma, the rows' thresholds are the same.
            CultureInfo culture = CultureInfo.CurrentCulture;
            // The clone of the invariant culture swaps the separators, so a parse that followed
            // the current culture would misread "0.5"-style thresholds. The finally block restores
            // the culture even if loading throws, so other tests are not affected.
            CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            comma.NumberFormat.NumberDecimalSeparator = ",";
            comma.NumberFormat.NumberGroupSeparator = ".";
            CultureInfo.CurrentCulture = comma;
            try { grow = LoadCatalogue().getItemById("wheat").growData; }
            finally { CultureInfo.CurrentCulture = culture; }
            Assert.Equal("plants/wheat_1.png", grow.getRowByPercent(0.7).url);
        }

        [Fact]
        public void CarListsItsCargoTrips()
        {
            var library = LoadCatalogue();
            // args[1] is the truck's second cargo trip, not its first.
            var cargo = library.getItemById("truck_01").carData.availableCargo.args[1];

            Assert.Contains(library.getItemById("truck_01"), library.vehicles.args);
            Assert.Equal("item_flour", cargo.id);
            Assert.Equal(2u, cargo.cnt);
            Assert.Equal(10u, cargo.fuel);
            Assert.Equal(80u, cargo.price.args[0].cnt);
        }

        [Fact]
        public void UpgradeChainLinksBothWays()
        {
            var library = LoadCatalogue();
            var first = library.getItemById("warehouse_1");

            Assert.Equal("warehouse_2", library.NextLibraryItem(first).id);
            // getMostParentObject walks an upgrade back to the first item of its chain, and
            // NextLibraryItem walks forward. Warehouse is that first item.
            Assert.Same(first, library.getMostParentObject("warehouse_2"));
            Assert.Same(first, library.Warehouse);
        }

        [Fact]
        public void InventoryAddsAndTakes()
        {
            LoadCatalogue();
            var inventory = new Inventory();

            inventory.modifyItem("item_wheat", 5);
            inventory.modifyItem("item_wheat", -2);

            Assert.Equal(3u, inventory.getItemQty("item_wheat"));
            // getItemQtyVisual gives the same amount as an int: 5 added, then 2 taken, leaves 3.
            Assert.Equal(3, inventory.getItemQtyVisual("item_wheat"));
        }

        [Fact]
        public void InventoryReserveHoldsBackAndUseTakes()
        {
            LoadCatalogue();
            var inventory = new Inventory();
            inventory.setItemQtyOnLoad("item_oil", 20);

            inventory.reserve("item_oil", 5);
            // Reserving takes the amount out of the available count at once: 20 - 5 = 15.
            Assert.Equal(15u, inventory.getItemQty("item_oil"));

            inventory.useReserve("item_oil", 5);
            // Using the reserve takes nothing more, because the 5 already left at reserve time.
            // Both counts stay at 15.
            Assert.Equal(15u, inventory.getItemQty("item_oil"));
            Assert.Equal(15, inventory.getItemQtyVisual("item_oil"));
        }

        [Fact]
        public void InventoryCancelledReserveComesBack()
        {
            LoadCatalogue();
            var inventory = new Inventory();
            inventory.setItemQtyOnLoad("item_oil", 20);

            inventory.reserve("item_oil", 5);
            inventory.cancelReserve("item_oil", 5);

            // Cancelling returns the reserved 5: 15 + 5 = 20 in both counts.
            Assert.Equal(20u, inventory.getItemQty("item_oil"));
            Assert.Equal(20, inventory.getItemQtyVisual("item_oil"));
        }

        [Fact]
        public void PriceListSurvivesEncodeAndParse()
        {
            var prices = new Vector<PriceVO>(new PriceVO("item_wheat", 3), new PriceVO("item_coin", 40));

            // The round trip keeps order and amounts, so the coin price is still second, with 40.
            List<PriceVO> back = PriceVO.Parse(PriceVO.encodePriceVectorForRedis(prices));

            Assert.Equal(2, back.Count);
            Assert.Equal("item_coin", back[1].item);
            Assert.Equal(40u, back[1].cnt);
        }

        [Fact]
        public void MainPriceIsMoneyBeforeCoins()
        {
            var prices = new List<PriceVO> { new PriceVO("item_wheat", 1), new PriceVO("item_coin", 5), new PriceVO("item_money", 2) };

            // Money outranks coins and wheat. Without money (the first two entries), coins outrank
            // wheat.
            Assert.Equal("item_money", BigFarmGlobals.GetMainPrice(prices).item);
            Assert.Equal("item_coin", BigFarmGlobals.GetMainPrice(prices.GetRange(0, 2)).item);
        }
    }
}
