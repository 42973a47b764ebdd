using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using com.evvidor.bigfarm;
using EcoFarm;
using EcoFarm.Game;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The other screens and the effects, from the program's start.</summary>
    public class ScreenJobsTests : PlayerScope
    {
        private static WindowsManager Windows { get { return Facade.WindowsManager; } }

        private void LoginAsGuest()
        {
            PressGuestLogin();
            Player.Wait(1f);
            CloseWindows();
        }

        private void WaitForFarm()
        {
            WaitForLoadedFarm();
            Player.Wait(1f);
        }

        private void CloseWindows()
        {
            for (int i = 0; i < 6 && Windows.IsAnyWindowOpened(); i++)
            {
                Run("click _closeButton");
                Player.Wait(0.3f);
            }
            Windows.CloseAllWindows(); // the first mission's shop may keep no close button
        }

        // The consent shows on the first start, closing it unagreed closes the game and the next start asks again; it
        // is kept once agreed; the music plays looping and a click sounds; settings mute them and a restart keeps them
        // off; the back key opens the exit window: its Cancel closes it, its OK quits.
        [Fact]
        public void ConsentSettingsAndExit()
        {
            PlayerPrefs.DeleteKey("LicenceAgreementAccepted");
            Start();
            Assert.True(WaitUntil(() => Windows.WindowOnTop is GDPRWarningStartupWindow));
            Run("click _closeButton");
            Assert.True(Player.Quit);
            Start();
            Assert.True(WaitUntil(() => Windows.WindowOnTop is GDPRWarningStartupWindow));
            Assert.DoesNotContain("[button] _buttonGuest", Run("show"));
            Run("click OkButton");
            LoginAsGuest();

            Run("click SettingsButton");
            Assert.IsType<SettingsWindow>(Windows.WindowOnTop);
            AudioSource[] sources = BigFarmSounds.instance.GetComponentsInChildren<AudioSource>();
            AudioSource music = sources.Single(source => source.loop);
            AudioSource click = sources.Single(source => source.name.EndsWith("click"));
            Assert.True(music.isPlaying && !music.mute && !click.mute);
            Run("click _musicOffButton");
            Assert.True(music.mute && !click.mute);
            Run("click _soundOffButton");
            Assert.True(click.mute);
            Assert.Contains("[button] _musicOnButton", Run("show"));
            Run("click _closeButton");

            main.musicState = main.soundState = true;
            Start();
            Assert.True(WaitUntil(() => GameController.instance != null));
            Assert.False(Windows.WindowOnTop is GDPRWarningStartupWindow);
            Assert.False(Facade.AudioManager.MusicEnabled);
            Assert.False(Facade.AudioManager.SoundsEnabled);

            WaitForFarm();
            CloseWindows();
            Run("back"); // the phone's back key, with no window open
            Run("click _cancelButton");
            Assert.False(Player.Quit || Windows.IsAnyWindowOpened());
            Run("back");
            Assert.IsType<ExitWindow>(Windows.WindowOnTop);
            Run("click _okButton");
            Assert.True(Player.Quit);
        }

        // A building without production opens the statistics window; a lost server connection opens the connection
        // window and its button starts the session again.
        [Fact]
        public void ConnectionLostAndStatistics()
        {
            StartAsGuest();
            Player.Wait(1f);
            Server.Stop();
            Run("click _takeButton"); // the daily bonus asks the server
            Assert.True(WaitUntil(() => Windows.WindowOnTop is ConnectionWindow));
            StartServer();
            var farm = BigFarm.instance;
            Run("click _okButton"); // the connection window's, over the start's messages that hold _okButtons too
            Assert.True(WaitUntil(() => BigFarm.instance != farm && BigFarm.instance != null));
            WaitForFarm();
            CloseWindows();

            Facade.UserInterface.TutorialArrow.Kill(); // the first mission's arrow lets no tap reach the house (TargetChecker)
            TapObject(GameController.instance.field.GetObjectByLibraryItem("house_1"));
            Assert.IsType<StatisticsWindow>(Windows.WindowOnTop);
            Assert.Contains(BigFarmTexts.TXT_TOOLTIP_POPULATION, Run("show"));
        }

        // News the server sends with the farm opens its window once the farm has loaded (from level 5).
        [Fact]
        public void NewsAfterLoadingOpensItsWindow()
        {
            string dir = OwnServerData("screenjobs");
            EditLoad(dir, load =>
            {
                load["profile"]["level"] = "5";
                var news = new JsonObject();
                foreach (string field in new[] { "date_created", "date_start", "date_finish", "state", "network_vk", "network_ok",
                             "network_fb", "network_dev", "subtitle", "image_url", "npc", "window_class", "window_background",
                             "window_header", "window_podium" })
                    news[field] = "";
                news["id"] = "7";
                news["test"] = "1";
                news["title"] = "Harvest fair";
                news["text"] = "The fair opens today.";
                load["news"] = new JsonArray(news);
            });
            Server.Stop();
            StartServer(dir);

            StartAsGuest();
            Player.Wait(1f);
            Assert.True(WaitUntil(() =>
            {
                if (Windows.WindowOnTop is AnnouncementWindow)
                    return true;
                Run("click _closeButton"); // the daily bonus and the start's messages come first
                return false;
            }));
            Assert.Contains("The fair opens today.", Run("show"));
        }

        // A bonus flies with its value as a flying text; the snowfall, once enabled, lets flakes fall over the farm.
        [Fact]
        public void FlyingTextAndSnowfall()
        {
            Start();
            LoginAsGuest();
            // A beauty bonus over the house: its coins fly up with their value as a flying text.
            Facade.BonusManager.GenerateBonusForBeauty(GameController.instance.field.GetObjectByLibraryItem("house_1"), 1);
            Assert.True(WaitUntil(() => Facade.UserInterface.BonusesLayer.GetComponentsInChildren<FlyingBonusText>().Length > 0));

            var snowfall = BigFarm.instance.snowfall;
            snowfall.isAnimationEnabled = true;
            Player.Wait(1f);
            Assert.True(snowfall.numChildren > 0);
        }
    }
}
