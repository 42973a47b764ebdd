/*
 * Tests how missions load, how their progress is saved and restored, how they move on item changes
 * and how requirements are skipped. The constructor clears the network, GUI, library and
 * game-controller singletons and builds fresh ones, with the library parsed from library.xml. Each
 * test then makes a new MissionManager through Load from missions.xml or inline XML. It feeds that
 * manager progress strings, item deltas or skips and checks the states that result. Progress
 * strings read state|start time|requirement entries, and "=skip" marks a skipped requirement.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.field;
using com.evvidor.bigfarm.gui;
using com.evvidor.bigfarm.library;
using com.evvidor.bigfarm.missions;
using com.evvidor.bigfarm.network;
using EcoFarm;
using EcoFarm.Core;
using EcoFarm.Game;
using Xunit;

namespace Game.Tests
{
    /// <summary>Missions: the downloaded list, saved progress, progress from game events, skips.</summary>
    public class MissionsTests : EngineScope
    {
        private const uint T0 = 1000000;

        public MissionsTests()
        {
            // The interface comes first: its window stack is the one every service reaches.
            var ui = Facade.UserInterface;
            // The time manager starts at T0, so the start time 990 in the progress strings below
            // lies before it.
            Singleton<TimeManager>.Instance.Initialize(T0);
            BigFarmNetwork.instance = null;
            BigFarmGUI.instance = null;
            Library.instance = new Library();
            Library.instance.parseXML(File.ReadAllText(ContentFile("library.xml")));
            // The instance is cleared before instantinate is called, so the tests do not reuse a
            // controller that an earlier test left behind.
            GameController.instance = null;
            GameController.instantinate();
        }

        /// <summary>
        /// A new manager with the list the game downloads (content/xml/missions.xml), or the given
        /// list, parsed as ActionLoadMissions does.
        /// </summary>
        private static MissionManager Load(string xml = null)
        {
            var doc = new XmlDocument();
            doc.LoadXml(xml ?? File.ReadAllText(ContentFile("missions.xml")));
            // Setting the instance to null and then reading it gives a new manager, so each Load
            // starts without the missions or progress of an earlier call.
            MissionManager.instance = null;
            MissionManager.instance.parseMissionsXML(doc.DocumentElement);
            return MissionManager.instance;
        }

        [Fact]
        public void MissionsXmlGivesMissionsWithStartAndFinishRequirements()
        {
            var mission = Load().getMissionById("m001");

            // Assert.Single requires exactly one start requirement: that mission t002 is complete.
            var start = Assert.IsType<MissionRequirementMissionComplete>(Assert.Single(mission.startRequirements.args));
            Assert.Equal("t002", start.id);
            var wheat = Assert.IsType<MissionRequirementCollectItems>(mission.finishRequirements.args[0]);
            Assert.Equal("item_wheat", wheat.id);
            Assert.Equal(10, wheat.cntNeeded);
            // The skip test depends on this cost: 5 money minus 2 leaves 3.
            Assert.Equal(2u, wheat.skipCost);
            Assert.IsType<MissionRequirementProduce>(mission.finishRequirements.args[1]);
        }

        [Fact]
        public void ProgressSavesAndLoadsBack()
        {
            var manager = Load();
            // r1 has a count of 4, and r2 has a count of 1 and is skipped; the 3 wheat below raise
            // r1 to 7.
            manager.loadMissionsProgress(new Dictionary<string, string> { { "m001", "active|990|r1=4|r2=1=skip" } });
            manager.onItemsChangedDelta("item_wheat", 3);

            string saved = manager.getMissionProgress(manager.getMissionById("m001"));
            var loaded = Load();
            loaded.loadMissionsProgress(new Dictionary<string, string> { { "m001", saved } });

            var mission = loaded.getMissionById("m001");
            // Only r1 changed from 4 to 7, and the skip flag of r2 survives the save.
            Assert.Equal("active|990|r1=7|r2=1=skip", saved);
            Assert.Contains(mission, loaded.missionStarted.args);
            Assert.Equal(990, mission.startTime);
            Assert.Equal(7u, mission.finishRequirements.args[0].cnt);
            Assert.True(mission.finishRequirements.args[1].skipped);
        }

        [Fact]
        public void GameEventMovesRequirementAndCompletesMission()
        {
            // One mission: an always-met start requirement and a goal of 3 wheat collected.
            var manager = Load("<missions><mission id='x1' title='X' hide_icon='1'>" +
                               "<req id='s1' type='start'/>" +
                               "<req id='r1' type='collectItemsById' value='item_wheat' cnt='3'/>" +
                               "</mission></missions>");
            Mission completed = null;
            manager.MissionComplete += m => completed = m;
            // This starts x1 because its start requirement is met, as the next assertion checks.
            manager.afterGameInitialized();
            var mission = manager.getMissionById("x1");
            Assert.Equal(Mission.STATE_STARTED, mission.state);

            manager.onItemsChangedDelta("item_wheat", 2);
            // update runs after each delta before progress and completion are checked.
            manager.update();
            Assert.Equal("2/3", mission.finishRequirements.args[0].getProgressString());
            Assert.Null(completed);

            // 2 + 1 reaches the 3 needed, so this update completes the mission and raises
            // MissionComplete.
            manager.onItemsChangedDelta("item_wheat", 1);
            manager.update();
            Assert.Same(mission, completed);
            Assert.True(manager.isMissionCompleted("x1"));
        }

        [Fact]
        public void SkippingRequirementCostsItsPriceOrOpensTheBank()
        {
            var manager = Load();
            manager.loadMissionsProgress(new Dictionary<string, string> { { "m001", "active|990|r1=4" } });
            var requirement = manager.getMissionById("m001").finishRequirements.args[0];
            // 1 money is below the skip cost of 2.
            GameController.instance.modifyResourceValue("item_money", 1);

            // Without enough money the skip does nothing and opens the bank window instead.
            requirement.skip();
            Assert.False(requirement.skipped);
            Assert.Equal(1, GameController.instance.getResourceValue("item_money"));
            Assert.IsType<BankWindow2>(Facade.WindowsManager.WindowOnTop);

            // 1 + 4 = 5; the skip takes 2 and leaves 3.
            GameController.instance.modifyResourceValue("item_money", 4);
            requirement.skip();
            Assert.True(requirement.skipped);
            Assert.Equal(3, GameController.instance.getResourceValue("item_money"));
            // r2 had no saved entry, so it is written with a count of 0.
            Assert.Equal("active|990|r1=4=skip|r2=0", manager.getMissionProgress(manager.getMissionById("m001")));
        }
    }
}
