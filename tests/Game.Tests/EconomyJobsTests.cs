using System.Linq;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.library;
using com.evvidor.bigfarm.missions;
using EcoFarm;
using EcoFarm.Game;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The economy jobs E1-E3 from the program's start: a guest login loads the stand-in's farm (wheat 4, an oil
    /// canister, 1000 coins, 10 banknotes), the tutorial missions are taken as done, then the HUD's buttons.
    /// </summary>
    public class EconomyJobsTests : PlayerScope
    {
        private GameController _game;

        private void LoginAsGuest(string startingMission = null)
        {
            UnityEngine.Debug.Logged += (m, t) => { if (t == UnityEngine.LogType.Exception || t == UnityEngine.LogType.Error) System.IO.File.AppendAllText("/tmp/econ.log", t + ": " + m + "\n"); };
            Start();
            Assert.True(WaitUntil(() => Run("show").Contains("[button] _buttonGuest")));
            Run("click _buttonGuest");
            Assert.True(WaitUntil(() => GameController.instance != null && !BigFarmGlobals.LOADING
                                        && !Facade.UserInterface.LoadingScreen.gameObject.activeSelf));
            _game = GameController.instance;
            foreach (Mission mission in MissionManager.instance.missions.args)
                if (mission.id != startingMission)
                    mission.state = Mission.STATE_COMPLETED;
            Assert.True(WaitUntil(() => Facade.WindowsManager.WindowOnTop is DailyBonusWindow));
            Facade.WindowsManager.CloseAllWindows();
            Run("wait 1");
        }

        private static void Tap(UnityEngine.Component target)
        {
            ExecuteEvents.Execute<IPointerClickHandler>(target.gameObject, new PointerEventData(EventSystem.current), (h, d) => h.OnPointerClick(d));
        }

        private InventoryWindowItem Listed(InventoryWindow window, string itemId)
        {
            return window.GetComponentsInChildren<InventoryWindowItem>().FirstOrDefault(i => i.InventoryItem != null && i.InventoryItem.libraryItemId == itemId);
        }

        // E1: the inventory lists the stock by pane; an oil canister is used, wheat recycled for coins; a full
        // warehouse opens the insufficient-storage window.
        [Fact]
        public void InventoryListsUsesRecyclesAndAFullWarehouseSaysSo()
        {
            LoginAsGuest();
            System.IO.File.AppendAllText("/tmp/econ.log", Run("show"));
            Run("click InventoryButton");
            var window = Assert.IsType<InventoryWindow>(Facade.WindowsManager.WindowOnTop);
            Assert.NotNull(Listed(window, "item_wheat"));
            int oil = _game.getResourceValue("item_oil");
            Tap(Listed(window, "item_oil_canister"));
            Run("wait 1");
            var popup = window.GetComponentInChildren<InventoryPopup>();
            Assert.NotNull(popup);
            popup.HandlerUseClick();
            Assert.Equal(oil + 10, _game.getResourceValue("item_oil"));
            Assert.Null(Listed(window, "item_oil_canister"));

            int coins = _game.getResourceValue("item_coin");
            Tap(Listed(window, "item_wheat"));
            Run("wait 1");
            window.GetComponentInChildren<InventoryPopup>().HandlerSellClick();
            Run("wait 3");
            Assert.True(_game.getResourceValue("item_wheat") < 4);
            Assert.Equal(coins + 4 - _game.getResourceValue("item_wheat"), _game.getResourceValue("item_coin"));

            // A warehouse full of wheat: one more does not fit, the insufficient-storage window opens; it sells all.
            _game.modifyResourceValue("item_wheat", (int)_game.playerSelf.warehouseCapacityWithMultiplier - _game.getResourceValue("item_wheat"));
            Assert.False(_game.checkCanAddMoreToInventory(Library.instance.getItemById("item_wheat"), 1, true));
            Assert.IsType<InsufficientStorageWindow>(Facade.WindowsManager.WindowOnTop);
            Run("click _btnSell");
            Run("wait 3");
            Assert.Equal(0, _game.getResourceValue("item_wheat"));
        }
    }
}
