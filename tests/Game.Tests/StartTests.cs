using com.evvidor.bigfarm;
using EcoFarm.Core;
using EcoFarm.Game;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartTests : PlayerScope
    {
        // S1: the loading screen warns while the connection probe fails and goes on once the host answers.
        [Fact]
        public void StartWaitsForTheConnectionWithAWarning()
        {
            Server.Stop();
            Server = null;
            Start();
            Assert.True(WaitUntil(() => Run("show").Contains(LocalTexts.NetworkWarningText)));

            StartServer();
            WaitForLoginPanel();
            Assert.DoesNotContain(LocalTexts.NetworkWarningText, Run("show"));
        }

        // S2: the first launch offers the login panel; the guest login keeps the server's uid and token.
        [Fact]
        public void FirstLaunchGuestLoginKeepsTheAccount()
        {
            StartAsGuest();

            Assert.False(string.IsNullOrEmpty(PlayerPrefs.GetString("uid")));
            Assert.False(string.IsNullOrEmpty(PlayerPrefs.GetString("token")));
        }

        // S2: a later launch logs in by itself, without the panel.
        [Fact]
        public void SecondLaunchLogsInByItself()
        {
            StartAsGuest();
            string uid = PlayerPrefs.GetString("uid");

            Start();
            WaitForLoadedFarm();
            Assert.DoesNotContain("[button] _buttonGuest", Run("show"));
            Assert.Equal(uid, PlayerPrefs.GetString("uid"));
        }

        // S3: the loaded farm shows the coins, money and level of the server's progress.
        [Fact]
        public void LoadedFarmShowsTheProgressInTheHud()
        {
            StartAsGuest();

            string[] shown = Shown();
            Assert.Contains("1000", shown);
            Assert.Contains("10", shown);
            Assert.Contains("1", shown);
        }

        // S4: a reset after an error tears the session down and logs in again by itself.
        [Fact]
        public void ResetAfterErrorLoadsTheFarmAgain()
        {
            StartAsGuest();
            BigFarm first = BigFarm.instance;

            Singleton<main>.Instance.ResetAfterError();
            Assert.True(WaitUntil(() => BigFarm.instance != null && BigFarm.instance != first && FarmLoaded()));
            Assert.Contains("1000", Shown());
        }

        // S5: the Facebook sign-in stand-in refuses, so the guest stays a guest.
        [Fact]
        public void FacebookLoginFromGuestIsRefused()
        {
            StartAsGuest();

            Facade.LoginHelper.LoginToFacebookFromGuest();
            Player.Wait(1f);

            Assert.Equal("guest", Facade.LoginHelper.WasLoggedInNetwork);
            Assert.False(Facade.UserInterface.LoadingScreen.gameObject.activeSelf);
        }
    }
}
