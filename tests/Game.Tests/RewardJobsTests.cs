using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.library;
using com.evvidor.bigfarm.missions;
using EcoFarm;
using EcoFarm.Game;
using GameServerStandIn;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The reward job from the program's start: a guest login loads a level-5 progress whose pending
    /// bonuses, bonus link, daily bonus and fortune wheel are due; the windows are answered with `click`.
    /// </summary>
    public class RewardJobsTests : PlayerScope
    {
        private readonly string _data;
        private GameController _game;

        public RewardJobsTests() : base(false)
        {
            _data = OwnServerData("rewardjobs");
            EditLoad(_data, p =>
            {
                p["profile"]["level"] = "5";
                p["profile"]["bonus_link"] = "promo42";
                p["inventory"]["item_experience"] = "1400";
                p["pendingbonuses"] = new JsonArray("7|default|shop|1700000000|item_money;5",
                    "8|bonuslink|promo42|1700000000|item_coin;250");
            });
            StartServer(_data);
        }

        private void LoginAsGuest()
        {
            StartAsGuest();
            _game = GameController.instance;
            Run("wait 1");
        }

        private void LoginAtLevel1WithNoWindowOpen()
        {
            EditLoad(_data, p => { p["profile"]["level"] = "1"; p["inventory"]["item_experience"] = "0"; p["pendingbonuses"] = new JsonArray(); });
            LoginAsGuest();
            CompleteMissions(); // their briefings would come back
            Run("wait 2");
            Facade.WindowsManager.CloseAllWindows();
            Run("wait 1");
            Assert.False(Facade.WindowsManager.IsAnyWindowOpened(), Run("show"));
        }

        /// <summary>Clicks the button, waits until its flying rewards have landed and the next window is up.</summary>
        private void Answer(string button)
        {
            Run("click " + button);
            Landed();
            Run("wait 1");
        }

        // Pending bonuses (a purchase, then the bonus link's reward) open first, each crediting its items;
        // the bonus link itself is redeemed once (use_bonus_code) and dropped.
        [Fact]
        public void PendingBonusesAndTheBonusLinkOpenFirstAndCredit()
        {
            LoginAsGuest();
            Assert.Null(_game.playerSelf.bonusLink);
            int money = _game.getResourceValue("item_money"), coins = _game.getResourceValue("item_coin");

            Assert.IsType<PendingBonusWindow>(Facade.WindowsManager.WindowOnTop);
            Answer("_button");
            Assert.Equal(money + 5, _game.getResourceValue("item_money"));

            Assert.IsType<PendingBonusWindow>(Facade.WindowsManager.WindowOnTop);
            Assert.Contains(BigFarmTexts.TXT_BONUS_LINK_DESCRIPTION, Run("show"));
            Answer("_button");
            Assert.Equal(coins + 250, _game.getResourceValue("item_coin"));
            Assert.IsType<DailyBonusWindow>(Facade.WindowsManager.WindowOnTop);
        }

        // The daily bonus (after the pending bonuses) marks today's tile, pays the table row of the day and
        // counts it taken; the fortune wheel comes next.
        [Fact]
        public void DailyBonusPaysTheDaysRow()
        {
            LoginAsGuest();
            Answer("_button");
            Answer("_button");
            int coins = _game.getResourceValue("item_coin");

            Assert.IsType<DailyBonusWindow>(Facade.WindowsManager.WindowOnTop);
            Assert.Contains(BigFarmTexts.TXT_DAILY_BONUS_TODAY, Run("show"));
            Answer("_takeButton");
            Assert.Equal(coins + 100, _game.getResourceValue("item_coin"));
            Assert.Equal(1, _game.playerSelf.bonusTakedDaily);
            Assert.IsType<FortuneWheelWindow>(Facade.WindowsManager.WindowOnTop);
        }

        // The fortune wheel (level 5) spins free the first time and its prize lands in the inventory; the
        // next spin costs the next row's price.
        [Fact]
        public void FortuneWheelSpinsAndPaysItsPrize()
        {
            LoginAsGuest();
            Answer("_button");
            Answer("_button");
            Answer("_takeButton");
            Assert.IsType<FortuneWheelWindow>(Facade.WindowsManager.WindowOnTop);
            string[] prizes = { "item_coin", "item_oil", "item_money" };
            int[] before = prizes.Select(_game.getResourceValue).ToArray();

            Run("click _spinButton");
            Run("wait 4");
            Landed();
            int[] prize = { 200, 20, 3 };
            int[] gained = prizes.Select((p, i) => _game.getResourceValue(p) - before[i]).ToArray();
            int won = Array.FindIndex(gained, g => g != 0);
            Assert.Equal(prize[won], gained[won]);
            Assert.Equal(1, gained.Count(g => g != 0));

            int money = _game.getResourceValue("item_money");
            Run("click _spinButton");
            Assert.Equal(money - 2, _game.getResourceValue("item_money"));
        }

        // Experience past a level opens the level-up window with the items the new level makes available; OK
        // pays the level's coins and money. Reputation points past the level's need raise the reputation level.
        [Fact]
        public void LevelUpShowsNewItemsAndPaysAndReputationRises()
        {
            LoginAtLevel1WithNoWindowOpen();
            int coins = _game.getResourceValue("item_coin"), money = _game.getResourceValue("item_money");

            _game.modifyResourceValue("item_experience", 150);
            Run("wait 1");
            Assert.Equal(2, _game.playerSelf.level);
            Assert.IsType<LevelUpWindow>(Facade.WindowsManager.WindowOnTop);
            string shown = Run("show");
            foreach (LibraryItem item in Library.instance.GetItemsAvailableAtLevel(2))
                Assert.Contains(item.title, shown);
            Answer("_okButton");
            Assert.Equal(coins + 100, _game.getResourceValue("item_coin"));
            Assert.Equal(money + 1, _game.getResourceValue("item_money"));

            _game.modifyResourceValue("item_reputation_points", 60);
            Run("wait 1");
            Assert.Equal(1u, _game.playerSelf.reputation);
            Assert.Equal(10, _game.getResourceValue("item_reputation_points"));
        }

        // Collection elements won as bonuses fly to the collection tray and into the inventory; the full
        // collection is sold from the collections window for its rewards.
        [Fact]
        public void CollectionElementsFlyToTheTrayAndAFullCollectionSells()
        {
            LoginAtLevel1WithNoWindowOpen();
            int coins = _game.getResourceValue("item_coin"), money = _game.getResourceValue("item_money");

            Facade.BonusManager.GenerateBonuses(new List<PriceVO> { new PriceVO("item_rose", 1), new PriceVO("item_tulip", 1) },
                new UnityEngine.Vector2(640, 360));
            CollectionTray tray = Facade.UserInterface.CommonHud.CollectionTray;
            Assert.True(tray.gameObject.activeSelf);
            Assert.Equal("collection_flowers", tray.Collection.id);
            Landed();
            Assert.Equal(1, _game.getResourceValue("item_rose"));
            Assert.Equal(1, _game.getResourceValue("item_tulip"));
            var slots = tray.GetComponentsInChildren<CollectionTrayElement>().Select(element => element.transform.position).ToList();
            Assert.Equal(2, tray.GetComponentsInChildren<EffectFactoryItem>().Count(effect => slots.Contains(effect.transform.position))); // one sparkle on each element's slot

            Assert.True(tray.gameObject.activeSelf); // it hides 3 s after the last element lands
            int exceptions = 0;
            Action<string, UnityEngine.LogType> count = (m, t) => exceptions += t == UnityEngine.LogType.Exception ? 1 : 0;
            UnityEngine.Debug.Logged += count;
            Run("click CollectionTrayButton");
            UnityEngine.Debug.Logged -= count;
            Assert.Equal(0, exceptions); // the collections pane found the collection's widget
            Run("wait 1");
            Assert.IsType<InventoryWindow>(Facade.WindowsManager.WindowOnTop);
            Answer("_buttonSell");
            Assert.Equal(0, _game.getResourceValue("item_rose"));
            Assert.Equal(coins + 500, _game.getResourceValue("item_coin"));
            Assert.Equal(money + 2, _game.getResourceValue("item_money"));
        }
    }
}
