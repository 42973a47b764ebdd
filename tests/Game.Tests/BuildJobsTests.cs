using System;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.field;
using com.evvidor.bigfarm.library;
using com.evvidor.bigfarm.missions;
using EcoFarm;
using EcoFarm.Game;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Building the farm from the program's start: a guest login loads the stand-in's farm, then the
    /// HUD's buttons, the windows' buttons and taps on the field.
    /// </summary>
    public class BuildJobsTests : PlayerScope
    {
        private GameController _game;

        /// <summary>Logs in as a guest; the new farm's tutorial missions are marked done, so they open no windows.</summary>
        private void LoginAsGuest()
        {
            StartAsGuest();
            _game = GameController.instance;
            SkipTutorialAndCloseWindows();
        }

        private void TapAt(Vector3 iso)
        {
            TapScreen(Camera.main.WorldToScreenPoint(IsoMath.ToWorld(iso)));
        }

        /// <summary>Taps the middle of a cell (a 4x4 building in hand is centred there: its corner is 2 cells back).</summary>
        private void TapCell(int x, int y)
        {
            TapAt(new Vector3(x + 0.5f, y + 0.5f, 0));
        }

        private void DragAcross(Vector3 fromIso, Vector3 toIso)
        {
            Vector3 a = Camera.main.WorldToScreenPoint(IsoMath.ToWorld(fromIso));
            Vector3 b = Camera.main.WorldToScreenPoint(IsoMath.ToWorld(toIso));
            Run(FormattableString.Invariant($"drag {a.x} {a.y} {b.x} {b.y}"));
        }

        /// <summary>Buys a cottage and sets it with its corner on 5|0 (free ground by the warehouse).</summary>
        private GameFieldObject BuildCottage()
        {
            BuyInShop("housesButton", "Cottage");
            GameFieldObject house = _game.objectInHand;
            TapCell(7, 2);
            Run("click ConfirmBuildButton");
            Assert.Null(_game.objectInHand);
            return house;
        }

        // A building bought in the shop is refused on occupied ground, placed on free ground for its price,
        // built as a construction site, finished with its items in the BuyItemsWindow and opened.
        [Fact]
        public void BoughtBuildingIsPlacedPaidBuiltFinishedAndOpened()
        {
            LoginAsGuest();
            BuyInShop("housesButton", "Cottage");
            TapCell(3, 3);
            Run("click ConfirmBuildButton");
            Assert.Contains(BigFarmTexts.TXT_CANT_PLACE_OBJECT, Run("show"));
            Assert.NotNull(_game.objectInHand);
            Run("click _okButton");
            Run("click CancelBuildButton");

            GameFieldObject house = BuildCottage();
            Assert.Equal(900, _game.getResourceValue("item_coin"));
            Assert.Equal(5, house.isoX);
            Assert.Equal(1, house.buildingData.state);

            Assert.True(WaitUntil(() => house.buildingData.state == 11));
            TapObject(house);
            Assert.IsType<BuyItemsWindow>(Facade.WindowsManager.WindowOnTop);
            Run("click _buttonFinish");
            Assert.Equal(3, house.buildingData.state);
            Assert.Equal(2, _game.getResourceValue("item_wheat"));
        }

        // In the edit mode a pressed object is lifted, moved and set down; then put into the warehouse and
        // set on the field again from there.
        [Fact]
        public void ObjectIsMovedAndGoesToTheWarehouseAndBack()
        {
            LoginAsGuest();
            GameFieldObject house = BuildCottage();

            Run("click EditButton");
            TapObject(house);
            Assert.Same(house, _game.objectInHand);
            TapCell(8, 2);
            Run("click ConfirmBuildButton");
            Assert.Equal(6, house.isoX);
            Assert.Same(house, _game.field.getObjectByObjectId(house.objectId));

            Run("click EditButton");
            TapObject(house);
            Run("click MoveToWarehouseButton");
            Run("click _confirmButton");
            Assert.Null(_game.field.getObjectByObjectId(house.objectId));
            Assert.Null(_game.objectInHand);
            Assert.Equal(1, _game.getResourceValue("house_1"));

            _game.UseInventoryObject(Library.instance.getItemById("house_1"), Vector2.zero);
            TapCell(7, 2);
            Run("click ConfirmBuildButton");
            Assert.Equal(0, _game.getResourceValue("house_1"));
            Assert.Equal(2, _game.field.getAllObjects.args.FindAll(o => o.libraryItem.id == "house_1").Count);
        }

        // A lifted object is destroyed after the DestroyConfirmWindow's confirmation.
        [Fact]
        public void ObjectIsDestroyedAfterConfirmation()
        {
            LoginAsGuest();
            GameFieldObject house = BuildCottage();

            Run("click EditButton");
            TapObject(house);
            Run("click DestroyButton");
            Assert.IsType<DestroyConfirmWindow>(Facade.WindowsManager.WindowOnTop);
            Run("click _confirmButton");

            Assert.Null(_game.field.getObjectByObjectId(house.objectId));
            Assert.Null(_game.objectInHand);
            Assert.Equal(0, _game.getResourceValue("house_1"));
        }

        // The road mode shows a tile's price; dragging lays a bought tile on each cell passed; the cottage the
        // new road reaches learns its link to the main road; confirm leaves the road mode.
        [Fact]
        public void DraggedRoadIsPaidPerTileAndLinksTheCottage()
        {
            LoginAsGuest();
            GameFieldObject cottage = _game.field.GetObjectByLibraryItem("house_1");
            Assert.Null(cottage.buildingData.nearestRoadConnectedToMain);

            Run("click RoadsButton");
            Assert.Contains(BigFarmTexts.TXT_BUILDING_PANEL_ROAD + " 10 ", Run("show"));
            Facade.CameraController.LookAt(IsoMath.ToWorld(new Vector3(11, 5, 0)));
            Player.Wait(0.5f);
            DragAcross(new Vector3(8.1f, 8.5f, 0), new Vector3(14.5f, 8.5f, 0));
            DragAcross(new Vector3(14.5f, 8.9f, 0), new Vector3(14.5f, 2.5f, 0));
            Run("click _confirmButton");

            Assert.Equal(7, _game.field.getAllObjects.args.FindAll(o => o.isRoad && o.isoX >= 8 && o.isoY <= 9).Count);
            Assert.Equal(930, _game.getResourceValue("item_coin"));
            Assert.NotNull(cottage.buildingData.nearestRoadConnectedToMain);
            Assert.Equal(0, _game.buildMode);
        }

        // A tap on the land next to the farm offers it in the BuyExtensionWindow; bought for coins, it is
        // the farm's and takes a building; the next sector is offered at the next price (200 coins, 10 money).
        [Fact]
        public void NeighbouringSectorIsBoughtForCoins()
        {
            LoginAsGuest();
            Facade.CameraController.LookAt(IsoMath.ToWorld(new Vector3(20, 4, 0)));
            Player.Wait(0.5f);
            TapCell(20, 4);
            Assert.IsType<BuyExtensionWindow>(Facade.WindowsManager.WindowOnTop);
            Run("click _buyForCoinsButton");

            Assert.Equal(900, _game.getResourceValue("item_coin"));
            Assert.True(_game.field.isSectorBuyed(16, 0));
            BuyInShop("housesButton", "Cottage");
            TapCell(20, 4);
            Run("click ConfirmBuildButton");
            Assert.Null(_game.objectInHand);

            Facade.CameraController.LookAt(IsoMath.ToWorld(new Vector3(20, 12, 0)));
            Player.Wait(0.5f);
            TapCell(20, 12);
            string offer = string.Join("|", Shown());
            Assert.Contains("_buyForCoinsButton|200|", offer);
            Assert.Contains("_buyForMoneyButton|10|", offer);
            Run("click _buyForCoinsButton");
            Assert.Equal(600, _game.getResourceValue("item_coin"));
            Assert.True(_game.field.isSectorBuyed(16, 8));
        }

        // The warehouse is upgraded from its window (UpgradeWindow, paid), the upgrade is sped up for money
        // (BuildingSpeedupWindow) and finished with its flour into the big warehouse, which holds 250; the coop that
        // waits for a refill is refilled with its wheat.
        [Fact]
        public void BuildingIsUpgradedSpedUpAndRefilled()
        {
            string data = OwnServerData("buildjobs");
            EditLoad(data, progress => progress["inventory"]["item_flour"] = "2");
            Server.Stop();
            StartServer(data);
            LoginAsGuest();
            _game.playerSelf.level = 2; // the big warehouse is offered from level 2
            GameFieldObject warehouse = _game.field.GetObjectByLibraryItem("warehouse_1");

            TapObject(warehouse);
            Run("click _buttonUpgrade");
            Assert.IsType<UpgradeWindow>(Facade.WindowsManager.WindowOnTop);
            Run("click _upgradeButton");
            Assert.Equal(500, _game.getResourceValue("item_coin"));
            Assert.Equal(6, warehouse.buildingData.state);

            TapObject(warehouse);
            Assert.IsType<BuildingSpeedupWindow>(Facade.WindowsManager.WindowOnTop);
            Run("click _speedupButton");
            Assert.Equal(9, _game.getResourceValue("item_money"));
            Assert.True(WaitUntil(() => warehouse.buildingData.state == 15));
            TapObject(warehouse);
            Assert.IsType<BuyItemsWindow>(Facade.WindowsManager.WindowOnTop);
            Run("click _buttonFinish");
            Assert.Equal(3, _game.field.GetObjectByLibraryItem("warehouse_2").buildingData.state);
            Assert.Equal(0, _game.getResourceValue("item_flour"));
            Run("click InventoryButton");
            Assert.Contains("4/250", Run("show"));
            Run("click _closeButton");

            GameFieldObject coop = _game.field.GetObjectByLibraryItem("chicken_coop");
            Assert.Equal(17, coop.buildingData.state);
            TapObject(coop);
            Run("click _buttonRefill");
            Assert.NotEqual(17, coop.buildingData.state);
            Assert.Equal(0, _game.getResourceValue("item_wheat"));
        }
    }
}
