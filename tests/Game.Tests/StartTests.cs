using com.evvidor.bigfarm;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.network;
using EcoFarm;
using EcoFarm.Core;
using EcoFarm.Game;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartTests : PlayerScope
    {
        // The loading screen warns while the connection probe fails and goes on once the host answers.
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

        // The first launch offers the login panel; the guest login keeps the server's uid and token.
        [Fact]
        public void FirstLaunchGuestLoginKeepsTheAccount()
        {
            StartAsGuest();

            Assert.False(string.IsNullOrEmpty(PlayerPrefs.GetString("uid")));
            Assert.False(string.IsNullOrEmpty(PlayerPrefs.GetString("token")));
        }

        // A later launch logs in by itself, without the panel.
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

        // The loaded farm shows the coins, money and level of the server's progress.
        [Fact]
        public void LoadedFarmShowsTheProgressInTheHud()
        {
            StartAsGuest();

            string[] shown = Shown();
            Assert.Contains("1000", shown);
            Assert.Contains("10", shown);
            Assert.Contains("1", shown);
        }

        // A reset after an error tears the session down and logs in again by itself.
        [Fact]
        public void ResetAfterErrorLoadsTheFarmAgain()
        {
            StartAsGuest();
            BigFarm first = BigFarm.instance;

            Singleton<main>.Instance.ResetAfterError();
            Assert.True(WaitUntil(() => BigFarm.instance != null && BigFarm.instance != first && FarmLoaded()));
            Assert.Contains("1000", Shown());
        }

        // On Facebook the settings offer logout; its window's Cancel keeps the session, its OK ends it and the login
        // panel comes back.
        [Fact]
        public void LogoutFromFacebookReturnsToTheLoginPanel()
        {
            Start();
            PressLogin("Facebook");
            Player.Wait(1f);
            CloseStartWindows();

            Run("click SettingsButton");
            Run("click _logoutButton");
            Assert.IsType<LogoutWindow>(Facade.WindowsManager.WindowOnTop);
            Run("click _cancelButton");
            Assert.False(Facade.WindowsManager.WindowOnTop is LogoutWindow);
            Assert.True(Facebook.Unity.FB.IsLoggedIn);
            Run("wait 1");
            Run("click SettingsButton");
            Run("click _logoutButton");
            Run("click _okButton");
            WaitForLoginPanel();
            Assert.False(Facebook.Unity.FB.IsLoggedIn);
            Assert.Equal("guest", Facade.LoginHelper.WasLoggedInNetwork);
        }

        // Facebook or Odnoklassniki on the login panel loads the farm for the sign-in stand-in's user, with their
        // friend among the players; a later launch logs in by itself on the same network.
        [Theory]
        [InlineData("Facebook", "100001", "100002")]
        [InlineData("Odnoklassniki", "500001", "500002")]
        public void SocialLoginLoadsTheUsersFarmAndALaterLaunchLogsInByItself(string button, string uid, string friend)
        {
            Start();
            PressLogin(button);
            Assert.Equal(uid, BigFarmNetwork.VIEWER_ID);
            Assert.NotNull(PlayerList.getInstance().getPlayerById(friend));

            Start();
            WaitForLoadedFarm();
            Assert.DoesNotContain("[button] _buttonGuest", Run("show"));
            Assert.Equal(uid, BigFarmNetwork.VIEWER_ID);
        }

        // From a guest's settings the Facebook login asks in its progress panel; OK starts the session again as the
        // Facebook user.
        [Fact]
        public void FacebookLoginFromAGuestGoesOnAsTheFacebookUser()
        {
            StartAsGuest();
            Player.Wait(1f);
            CloseStartWindows();
            BigFarm guest = BigFarm.instance;

            Run("click SettingsButton");
            Run("click _loginButton");
            Assert.Contains("[button] _buttonConfirm", Run("show"));
            Run("click _buttonConfirm");
            Assert.True(WaitUntil(() => BigFarm.instance != null && BigFarm.instance != guest && FarmLoaded()));
            Assert.Equal("100001", BigFarmNetwork.VIEWER_ID);
            Assert.Equal("fb", Facade.LoginHelper.WasLoggedInNetwork);
        }
    }
}
