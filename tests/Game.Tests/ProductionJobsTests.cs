using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.field;
using com.evvidor.bigfarm.missions;
using EcoFarm;
using EcoFarm.Core;
using EcoFarm.Game;
using GameServerStandIn;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The production jobs from the program's start: a guest login loads the stand-in's farm (with the
    /// test's own production buildings), then the shop, a tap on a field object and the production windows.
    /// </summary>
    public class ProductionJobsTests : PlayerScope
    {
        private readonly string _data;
        private GameController _game;

        public ProductionJobsTests() : base(false)
        {
            _data = OwnServerData("prodjobs");
            StartServer(_data);
        }

        /// <summary>The saved farm also holds these objects ("id|x|y|state|time"), at the given level.</summary>
        private void Farm(string level, params string[] objects)
        {
            EditLoad(_data, progress =>
            {
                progress["profile"]["level"] = level;
                for (int i = 0; i < objects.Length; i++)
                    progress["objects"]["10" + i] = objects[i];
            });
        }

        private void LoginAsGuest()
        {
            StartAsGuest();
            _game = GameController.instance;
            CompleteMissions(); // the tutorial's arrows refuse taps off their path
            CloseDailyBonus();
        }

        /// <summary>Buys the crop or tree on the shop's farm tab and sets it on the given cell.</summary>
        private GameFieldObject Place(string title, int x, int y)
        {
            BuyInShop("farmButton", title);
            GameFieldObject placed = _game.objectInHand;
            _game.UpdatePositionObjectInHand(new Vector3(x, y, 0));
            Run("click ConfirmBuildButton");
            Assert.Same(placed.field, _game.field);
            return placed;
        }

        /// <summary>The server's clock moves on by the given seconds (as after a pause), then a frame runs.</summary>
        private void Later(uint seconds)
        {
            TimeManager time = Singleton<TimeManager>.Instance;
            time.Initialize(time.UnixTimeRound + seconds);
            Run("wait 1.1");
        }

        // A crop bought in the shop grows by time; a tap harvests it and its bonus flies to the HUD into the
        // inventory (with the warehouse full, the insufficient-storage window opens instead); fertilizer bought in the BuyFertilizerWindow and brought to a growing crop from the container
        // a tap opens ripens it at once; a ripe crop left alone withers and a tap clears it with no harvest; a
        // harvested apple tree stays and grows again.
        [Fact]
        public void CropIsPlantedGrowsIsHarvestedFertilizedAndWithers()
        {
            Farm("2");
            LoginAsGuest();
            int coins = _game.getResourceValue("item_coin");
            int wheat = _game.getResourceValue("item_wheat");

            GameFieldObject crop = Place("Wheat", 14, 0);
            Assert.Equal(coins - 5, _game.getResourceValue("item_coin"));
            Run("wait 59");
            Assert.False(crop.growData.isReady());
            Run("wait 2");
            Assert.True(crop.growData.isReady());

            // With the warehouse full of wheat the tap opens the insufficient-storage window and harvests nothing.
            int room = _game.playerSelf.warehouseCapacityWithMultiplier - wheat;
            _game.modifyResourceValue("item_wheat", room);
            TapObject(crop);
            Assert.IsType<InsufficientStorageWindow>(Facade.WindowsManager.WindowOnTop);
            Assert.Contains(crop, _game.field.getAllObjects.args);
            Run("click _closeButton");
            _game.modifyResourceValue("item_wheat", -room);
            Run("wait 1");

            TapObject(crop);
            Assert.True(Facade.BonusManager.hasBonuses);
            Assert.Equal(wheat, _game.getResourceValueVisual("item_wheat"));
            Landed();
            Assert.Equal(wheat + 2, _game.getResourceValueVisual("item_wheat"));
            Assert.Equal(wheat + 2, _game.getResourceValue("item_wheat"));
            Assert.DoesNotContain(crop, _game.field.getAllObjects.args);

            Facade.UserInterface.ShowBuyFertilizerWindow();
            Run("click 1 " + BigFarmTexts.TXT_BUY_BOOSTERS_ITEM_TITLE);
            Assert.Equal(1, _game.getResourceValue("item_bulb_fertilizer"));
            Assert.Equal(8, _game.getResourceValue("item_money"));

            GameFieldObject growing = Place("Wheat", 14, 2);
            TapObject(growing);
            Vector3 icon = UnityEngine.Object.FindObjectOfType<InteractiveResource>().transform.position;
            Vector3 picture = Camera.main.WorldToScreenPoint(growing.target.GetComponentInChildren<Collider2D>().transform.position);
            Run($"drag {icon.x} {icon.y} {picture.x + 20} {picture.y}"); // the container's icon over the crop
            Assert.True(growing.growData.isReady());
            Assert.Equal(0, _game.getResourceValue("item_bulb_fertilizer"));

            Later(660);
            Assert.True(growing.growData.isWithered());
            TapObject(growing);
            Assert.DoesNotContain(growing, _game.field.getAllObjects.args);
            Assert.False(Facade.BonusManager.hasBonuses);
            Assert.Equal(wheat + 2, _game.getResourceValue("item_wheat"));

            GameFieldObject tree = Place("Apple tree", 14, 4);
            Later(300);
            TapObject(tree);
            Landed();
            Assert.Equal(3, _game.getResourceValue("item_apple"));
            Assert.Contains(tree, _game.field.getAllObjects.args);
            Assert.False(tree.growData.isReady());
            Later(300);
            Assert.True(tree.growData.isReady());

            // Out of fertilizer, the container over a growing crop opens the quick-buy popup; a second tap on its
            // button before it closes buys nothing more.
            _game.modifyResourceValue("item_money", 22);
            growing = Place("Wheat", 14, 6);
            TapObject(growing);
            icon = UnityEngine.Object.FindObjectOfType<InteractiveResource>().transform.position;
            picture = Camera.main.WorldToScreenPoint(growing.target.GetComponentInChildren<Collider2D>().transform.position);
            Run($"drag {icon.x} {icon.y} {picture.x + 20} {picture.y}");
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<QuickBuyItemPopup>());
            Run("click _button");
            Run("click _button");
            Assert.Equal(15, _game.getResourceValue("item_money"));
            Assert.Equal(10, _game.getResourceValue("item_bulb_fertilizer"));
        }

        // The bakery's ProductionWindow refuses its recipe without the ingredients (the window to buy them opens),
        // starts it with them in stock, and when the recipe's time has passed a tap collects the product, flying to the HUD
        // (with no room for it, the insufficient-storage window opens instead).
        [Fact]
        public void ProductionBuildingRefusesWithoutIngredientsProducesAndItsProductIsCollected()
        {
            Farm("1", "bakery|10|5|3|0");
            LoginAsGuest();
            GameFieldObject bakery = _game.field.GetObjectByLibraryItem("bakery");
            _game.modifyResourceValue("item_wheat", -3); // one wheat left: the recipe takes two

            TapObject(bakery);
            Assert.IsType<ProductionWindow>(Facade.WindowsManager.WindowOnTop);
            Run("click " + BigFarmTexts.TXT_PRODUCTION_BTN_PRODUCE);
            Assert.IsType<BuyItemsWindow>(Facade.WindowsManager.WindowOnTop);
            Assert.Equal(3, bakery.buildingData.state);
            Facade.WindowsManager.CloseAllWindows();

            _game.modifyResourceValue("item_wheat", 1);
            TapObject(bakery);
            Run("click " + BigFarmTexts.TXT_PRODUCTION_BTN_PRODUCE);
            Assert.Equal(4, bakery.buildingData.state);
            Assert.Equal(0, _game.getResourceValue("item_wheat"));
            Later(30);
            Assert.Equal(4, bakery.buildingData.state);
            Later(30);
            Assert.Equal(13, bakery.buildingData.state);

            // With no room for the flour the tap opens the insufficient-storage window and collects nothing.
            int room = _game.playerSelf.warehouseCapacityWithMultiplier;
            _game.modifyResourceValue("item_flour", room);
            TapObject(bakery);
            Assert.IsType<InsufficientStorageWindow>(Facade.WindowsManager.WindowOnTop);
            Assert.Equal(13, bakery.buildingData.state);
            Run("click _closeButton");
            _game.modifyResourceValue("item_flour", -room);
            Run("wait 1");

            TapObject(bakery);
            Assert.True(Facade.BonusManager.hasBonuses);
            Landed();
            Assert.Equal(1, _game.getResourceValueVisual("item_flour"));
            Assert.Equal(3, bakery.buildingData.state);
        }

        // The packaging plant takes a box: its window lists the goods that fit, they fill the box by weight and
        // Pack starts it (the goods and the box leave the inventory); the packed box is collected when ready.
        [Fact]
        public void PackagingPlantPacksGoodsIntoABox()
        {
            Farm("2", "packaging_plant|10|5|3|0");
            LoginAsGuest();
            GameFieldObject plant = _game.field.GetObjectByLibraryItem("packaging_plant");
            BuyInShop("miscButton", "Box");
            Run("click _closeButton");
            _game.modifyResourceValue("item_apple", 3); // a harvest of apples: weight 2 each, the wheat 1 each

            TapObject(plant);
            Run("click " + BigFarmTexts.TXT_PRODUCTION_BTN_PRODUCE);
            Assert.IsType<PackagingPlantWindow>(Facade.WindowsManager.WindowOnTop);
            for (int i = 0; i < 7; i++)
                Run(i < 4 ? "click _itemPrefabButton" : "click _itemPrefabButton #2"); // a press on a good's row (wheat, apples) moves one into the box
            Run("click " + BigFarmTexts.TXT_PACKAGING_BUTTON);

            Assert.Equal(4, plant.buildingData.state);
            Assert.Equal(0, _game.getResourceValue("item_box"));
            Assert.Equal(0, _game.getResourceValue("item_wheat"));
            Assert.Equal(0, _game.getResourceValue("item_apple"));
            Later(120);
            Assert.Equal(13, plant.buildingData.state);
            TapObject(plant);
            Landed();
            Assert.Equal(1, _game.getResourceValue("item_box_packed"));
        }

        // The chicken coop yields by time: its eggs are collected with a tap and fly to the HUD; it then works again
        // and has a new yield once its generation time has passed. The beauty bonus a level-5 farm with decor gets on a
        // government building is collected with a tap.
        [Fact]
        public void GeneratorYieldsByTimeAndItsOutputIsCollected()
        {
            Farm("5", "chicken_coop|5|0|3|0", "school|10|5|3|0", "flowerbed|14|0");
            LoginAsGuest();
            GameFieldObject coop = _game.field.getAllObjects.args.First(o => o.libraryItem.id == "chicken_coop" && o.isoX == 5);
            Assert.True(WaitUntil(() => coop.buildingData.state == 13));
            Assert.True(WaitUntil(() => Facade.WindowsManager.WindowOnTop is FortuneWheelWindow)); // the level-5 farm's
            CloseStartWindows();
            int coins = _game.getResourceValue("item_coin");

            TapObject(coop);
            Landed();
            Assert.Equal(3, _game.getResourceValueVisual("item_egg"));
            Assert.Equal(coins + 10, _game.getResourceValue("item_coin"));
            Run("wait 1");
            Assert.Equal(4, coop.buildingData.state);
            Later(60);
            Assert.Equal(4, coop.buildingData.state);
            Later(60);
            Assert.Equal(13, coop.buildingData.state);

            GameFieldObject school = _game.field.GetObjectByLibraryItem("school");
            Assert.NotNull(school.additionalBonus); // a level-5 farm with beauty gets its daily beauty bonus
            coins = _game.getResourceValue("item_coin");
            TapObject(school);
            Landed();
            Assert.Equal(coins + (int)_game.calcBeautyBonus(), _game.getResourceValue("item_coin"));
            Assert.Null(school.additionalBonus);
        }
    }
}
