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
    /// The production jobs P1-P4 from the program's start: a guest login loads the stand-in's farm, then the
    /// calls the shop, a tap on a field object and the production windows make.
    /// </summary>
    public class ProductionJobsTests : PlayerScope
    {
        private GameController _game;

        private void LoginAsGuest()
        {
            Start();
            Assert.True(WaitUntil(() => Run("show").Contains("[button] _buttonGuest")));
            Run("click _buttonGuest");
            Assert.True(WaitUntil(() => GameController.instance != null && !BigFarmGlobals.LOADING
                                        && !Facade.UserInterface.LoadingScreen.gameObject.activeSelf));
            _game = GameController.instance;
            foreach (Mission mission in MissionManager.instance.missions.args)
                mission.state = Mission.STATE_COMPLETED; // the tutorial's arrows refuse taps off their path
            Assert.True(WaitUntil(() => Facade.WindowsManager.WindowOnTop is DailyBonusWindow));
            Facade.WindowsManager.CloseAllWindows();
        }

        /// <summary>Buys the item in the shop and sets it on the given cell.</summary>
        private GameFieldObject Place(string id, int x, int y)
        {
            Assert.True(BigFarm.instance.handlerShopBuyItem(Library.instance.getItemById(id), null, "shop"));
            GameFieldObject placed = _game.objectInHand;
            _game.UpdatePositionObjectInHand(new Vector3(x, y, 0));
            _game.placeObjectInHandOnField();
            Assert.Same(placed.field, _game.field);
            return placed;
        }

        /// <summary>Runs frames until the flying bonuses have landed.</summary>
        private void Landed()
        {
            Assert.True(WaitUntil(() => !Facade.BonusManager.hasBonuses));
        }

        // P1: a crop bought in the shop grows by time; a tap harvests it and its bonus flies to the HUD into the
        // inventory; fertilizer bought in the BuyFertilizerWindow and brought to a growing crop from the container
        // a tap opens ripens it at once; a ripe crop left alone withers and a tap clears it.
        [Fact]
        public void CropIsPlantedGrowsIsHarvestedFertilizedAndWithers()
        {
            LoginAsGuest();
            int coins = _game.getResourceValue("item_coin");
            int wheat = _game.getResourceValue("item_wheat");

            GameFieldObject crop = Place("wheat", 6, 0);
            Assert.Equal(coins - 5, _game.getResourceValue("item_coin"));
            Run("wait 59");
            Assert.False(crop.growData.isReady());
            Run("wait 2");
            Assert.True(crop.growData.isReady());

            _game.OnFieldObjectClick(crop);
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

            GameFieldObject growing = Place("wheat", 8, 0);
            _game.OnFieldObjectClick(growing);
            InteractiveResource fertilizer = Object.FindObjectOfType<InteractiveResource>();
            fertilizer.OnHitObject(growing); // the icon dragged over the crop
            Assert.True(growing.growData.isReady());
            Assert.Equal(0, _game.getResourceValue("item_bulb_fertilizer"));

            Run("wait 601");
            Assert.True(growing.growData.isWithered());
            _game.OnFieldObjectClick(growing);
            Assert.DoesNotContain(growing, _game.field.getAllObjects.args);
        }
    }
}
