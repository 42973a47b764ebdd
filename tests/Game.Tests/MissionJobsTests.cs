using com.evvidor.bigfarm;
using com.evvidor.bigfarm.field;
using com.evvidor.bigfarm.missions;
using EcoFarm;
using EcoFarm.Game;
using UnityEngine;
using Xunit;
using TutorialArrow = EcoFarm.TutorialArrow;

namespace Game.Tests
{
    /// <summary>
    /// Missions and the tutorial from the program's start: a new guest's farm, its daily bonus taken,
    /// then the missions of content/xml/missions.xml as the game starts them.
    /// </summary>
    public class MissionJobsTests : PlayerScope
    {
        private GameController _game;

        private Mission MissionById(string id)
        {
            return MissionManager.instance.getMissionById(id);
        }

        /// <summary>
        /// Logs in as a new guest (the user agreement accepted before) and takes the daily bonus: then the first
        /// tutorial mission starts.
        /// </summary>
        private void LoginAsNewGuest()
        {
            StartAsGuest();
            _game = GameController.instance;
            Assert.True(WaitUntil(() => Run("show").Contains("[button] _takeButton")));
            Run("click _takeButton");
            Assert.True(WaitUntil(() => MissionById("t001").state == Mission.STATE_STARTED));
        }

        private void CloseMessages()
        {
            while (Facade.WindowsManager.WindowOnTop is MessageWindow)
                Run("click _okButton");
        }

        // A mission started after the tutorial moves by a game event (items collected) and the HUD's progress
        // badge shows the fulfilled requirement (not before); the missions list shows it, unfinished; the badge opens
        // the briefing, which lists the requirements, one is skipped for money; the finish opens the mission-complete
        // window, whose OK credits the reward, and the next mission starts; with the tutorial complete, the move-object
        // animated tutorial shows once.
        [Fact]
        public void MissionProgressesIsSkippedForMoneyAndItsRewardIsCredited()
        {
            LoginAsNewGuest();
            MissionManager.instance.setMissionCompleted(MissionById("t001"), false, true);
            MissionManager.instance.setMissionCompleted(MissionById("t002"), false, true);
            _game.playerSelf.level = 3;
            Mission mission = MissionById("m001");
            Assert.True(WaitUntil(() => mission.state == Mission.STATE_STARTED));
            Player.Wait(0.5f);
            CloseMessages();
            Assert.DoesNotContain("[button] _missionProgressBadgeButton", Run("show")); // the progress badge has no mission yet

            _game.modifyResourceValue("item_wheat", 10);
            Player.Wait(0.5f);
            Assert.Contains("Collect 10 wheat", Run("show"));

            Run("click MissionsButton");
            string list = Run("show");
            Assert.Contains("Bread for the village", list);
            Assert.Contains("1 / 2", list);
            Assert.DoesNotContain("FinishButton", list); // an unfinished mission is not finished from the list
            Run("click _closeButton");
            Run("click _missionProgressBadgeButton"); // the badge opens the mission's briefing
            Player.Wait(0.5f);
            string briefing = Run("show");
            Assert.Contains("Make flour at the bakery", briefing);
            Assert.Contains("0/2", briefing);
            Assert.Contains("[button] _showButton", briefing); // the unmet requirement's help
            int money = _game.getResourceValue("item_money");
            Run("click _skipButton");
            Assert.Equal(money - 3, _game.getResourceValue("item_money"));
            Assert.True(mission.finishRequirements.args[1].skipped);

            int coins = _game.getResourceValue("item_coin");
            Run("click _finishButton");
            Assert.True(WaitUntil(() => Facade.WindowsManager.WindowOnTop is MissionCompleteWindow));
            Run("click _okButton");
            Assert.True(WaitUntil(() => _game.getResourceValue("item_coin") == coins + 150));
            Assert.Equal(Mission.STATE_COMPLETED, mission.state);
            Assert.True(WaitUntil(() => MissionById("m003").state == Mission.STATE_STARTED));

            // The tutorial is complete: the move-object animated tutorial shows once.
            Assert.True(WaitUntil(() => Facade.WindowsManager.WindowOnTop is AnimatedTutorialWindow
                                        || Facade.WindowsManager.WindowOnTop is MessageWindow && CloseMessagesOnce()));
            Run("click _closeButton");
            CloseMessages();
            _game.CheckAndShowMoveTutorial();
            Assert.Null(Facade.WindowsManager.WindowOnTop);
        }

        private bool CloseMessagesOnce()
        {
            Run("click _okButton");
            return false;
        }

        // The first tutorial mission's arrow points at its step and is obligatory (a tap on another object is
        // refused); its steps (plant wheat, harvest it) complete it, the mission-complete window credits its reward and
        // the next tutorial mission starts with its comix, shown once; its arrow leads through building a cottage, and is
        // released once that last tutorial mission is done.
        [Fact]
        public void TutorialArrowLeadsAndBlocksUntilTheFirstMissionIsDone()
        {
            LoginAsNewGuest();
            Assert.True(WaitUntil(() => Run("show").Contains("Welcome to your farm!")));
            CloseMessages();
            Player.Wait(0.5f);

            TutorialArrow arrow = Facade.UserInterface.TutorialArrow;
            Assert.Equal(TutorialArrow.TargetTypeEnum.ShopBuyButton, arrow.TargetType);
            Run("click _closeButton");
            Assert.IsType<ShopWindow>(Facade.WindowsManager.WindowOnTop);
            GameFieldObject wheat = BuyAndPlace("wheat", new Vector3(3.5f, 15.5f, 0));

            Assert.True(Facade.TutorialManager.BlockedByTutorialArrow);
            Assert.Equal(TutorialArrow.TargetTypeEnum.ObjectOnField, arrow.TargetType);
            Assert.Same(wheat, arrow.TargetObject);
            TapObject(_game.field.getObjectByObjectId(6));
            Assert.Null(Facade.WindowsManager.WindowOnTop);

            Player.Wait(11f);
            int coins = _game.getResourceValue("item_coin");
            TapObject(wheat);
            Assert.True(WaitUntil(() => Run("show").Contains("Well done: the first wheat is in the barn.")));
            CloseMessages();
            Assert.True(WaitUntil(() => Facade.WindowsManager.WindowOnTop is MissionCompleteWindow));
            Run("click _okButton");
            Assert.True(WaitUntil(() => _game.getResourceValue("item_coin") == coins + 50));
            Assert.Equal(Mission.STATE_STARTED, MissionById("t002").state);
            Assert.True(WaitUntil(() => Facade.WindowsManager.WindowOnTop is ComixWindow));
            Assert.Contains("The farm needs people. Build them a cottage.", Run("show"));
            Run("click _button");
            Player.Wait(2f);

            // t002 (a second cottage): the arrow leads to the shop's cottage, then to the new cottage's site until it is finished.
            Assert.IsType<ShopWindow>(Facade.WindowsManager.WindowOnTop);
            Assert.Equal(TutorialArrow.TargetTypeEnum.ShopBuyButton, arrow.TargetType);
            GameFieldObject cottage = BuyAndPlace("house_1", new Vector3(7.5f, 2.5f, 0));
            Assert.Same(cottage, arrow.TargetObject);
            Player.Wait(11f);
            TapObject(cottage);
            Assert.IsType<BuyItemsWindow>(Facade.WindowsManager.WindowOnTop);
            Assert.Equal(TutorialArrow.TargetTypeEnum.BuildingFinishButton, arrow.TargetType);
            Run("click _buttonFinish");
            Assert.True(WaitUntil(() => Facade.WindowsManager.WindowOnTop is MissionCompleteWindow));
            Assert.Contains("A home for the farmers", Run("show"));
            Run("click _okButton");
            Assert.True(WaitUntil(() => MissionById("t002").state == Mission.STATE_COMPLETED));

            // With the tutorial done its arrow is released: the move tutorial and m001's message closed, a tap on the
            // garage opens it.
            Assert.True(WaitUntil(() => Facade.WindowsManager.WindowOnTop is AnimatedTutorialWindow));
            Run("click _closeButton");
            Assert.True(WaitUntil(() => Run("show").Contains("Could you bring me wheat and flour for the bread?")));
            CloseMessages();
            Assert.True(WaitUntil(() => !Facade.WindowsManager.IsAnyWindowOpened()));
            TapObject(_game.field.getAllObjects.args.Find(o => o.libraryItem.id == "garage"));
            Assert.IsType<GarageWindow>(Facade.WindowsManager.WindowOnTop);
        }

        private void TapCell(Vector3 cell)
        {
            Facade.CameraController.LookAt(IsoMath.ToWorld(cell));
            Player.Wait(0.5f);
            TapScreen(Camera.main.WorldToScreenPoint(IsoMath.ToWorld(cell)));
        }

        /// <summary>The shop's Buy (the item the arrow leads to) puts it in hand; it is set on the cell and confirmed.</summary>
        private GameFieldObject BuyAndPlace(string id, Vector3 cell)
        {
            Run("click _buyButton");
            GameFieldObject placed = _game.objectInHand;
            Assert.Equal(id, placed.libraryItem.id);
            TapCell(cell);
            Run("click ConfirmBuildButton");
            Player.Wait(0.5f);
            return placed;
        }
    }
}
