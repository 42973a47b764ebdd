using com.evvidor.social;
using EcoFarm.Core;
using Facebook.Unity;
using Odnoklassniki;
using UnityEngine;

namespace EcoFarm.Game
{
    /// <summary>
    /// Which network the player signs in with: remembered in PlayerPrefs, so a later launch logs in by
    /// itself with the same one. The social code starts the network named by WasLoggedInNetwork.
    /// </summary>
    public class LoginHelper
    {
        private const string KeyLaunched = "launched";
        private const string KeyNetwork = "login_network";

        /// <summary>
        /// True until MarkLaunched has run once on this device.
        /// </summary>
        public bool IsFirstLaunch
        {
            get { return !PlayerPrefs.HasKey(KeyLaunched); }
        }

        public void MarkLaunched()
        {
            PlayerPrefs.SetString(KeyLaunched, "true");
            PlayerPrefs.Save();
        }

        /// <summary>
        /// The code of the network of the last login ("guest", "fb", "ok"); empty before the first one.
        /// </summary>
        public string WasLoggedInNetwork
        {
            get { return PlayerPrefs.GetString(KeyNetwork, string.Empty); }
            private set
            {
                PlayerPrefs.SetString(KeyNetwork, value);
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// Logs in again with the network of the last login; without one the login panel asks.
        /// </summary>
        public void AutoLogin()
        {
            Debug.Log("AutoLogin: " + WasLoggedInNetwork);
            switch (WasLoggedInNetwork)
            {
                case SocialNetworkGuest.Code:
                    StartGame(true);
                    break;
                case SocialNetworkFB.Code:
                    if (FB.IsLoggedIn)
                        StartGame(false);
                    else
                        Facade.UserInterface.ShowLoginPanel();
                    break;
                case SocialNetworkOk.Code:
                    if (OK.IsLoggedIn)
                        StartGame(false);
                    else
                        Facade.UserInterface.ShowLoginPanel();
                    break;
                default:
                    Facade.UserInterface.ShowLoginPanel();
                    break;
            }
        }

        public void LoginAsGuest()
        {
            WasLoggedInNetwork = SocialNetworkGuest.Code;
            StartGame(true);
        }

        /// <summary>
        /// Signs in to Facebook; only a granted login starts the game with it.
        /// </summary>
        public void LoginToFacebook()
        {
            FacebookLogin(() =>
            {
                WasLoggedInNetwork = SocialNetworkFB.Code;
                StartGame(false);
            });
        }

        public void LoginToOk()
        {
            OkLogin(() =>
            {
                WasLoggedInNetwork = SocialNetworkOk.Code;
                StartGame(false);
            });
        }

        /// <summary>
        /// From a guest session: a granted Facebook login asks whether to switch the progress to it.
        /// </summary>
        public void LoginToFacebookFromGuest()
        {
            FacebookLogin(() =>
            {
                Facade.UserInterface.LoadingScreen.ShowScreen();
                Facade.UserInterface.ShowFacebookProgressPanel();
            });
        }

        public void LoginToOkFromGuest()
        {
            OkLogin(() =>
            {
                WasLoggedInNetwork = SocialNetworkOk.Code;
                Singleton<main>.Instance.ResetGameSession(AutoLogin);
            });
        }

        private void FacebookLogin(System.Action onGranted)
        {
            FB.LogInWithReadPermissions(new System.Collections.Generic.List<string> { "public_profile", "user_friends" }, result =>
            {
                if (FB.IsLoggedIn)
                    onGranted();
                else
                    Debug.Log("Facebook login refused");
            });
        }

        private void OkLogin(System.Action onGranted)
        {
            OK.Auth(success =>
            {
                if (success)
                    onGranted();
                else
                    Debug.Log("Odnoklassniki login refused");
            });
        }

        /// <summary>
        /// The player keeps the Facebook login: the session starts again on it.
        /// </summary>
        public void ResetSessionAndLoginToFb()
        {
            WasLoggedInNetwork = SocialNetworkFB.Code;
            Singleton<main>.Instance.ResetGameSession(AutoLogin);
        }

        /// <summary>
        /// The player drops the Facebook login and stays a guest: the session ends, back to the login panel.
        /// </summary>
        public void LogoutFromFbImpl()
        {
            FB.LogOut();
            WasLoggedInNetwork = SocialNetworkGuest.Code;
            main.ClosePoint();
        }

        private void StartGame(bool guest)
        {
            Facade.UserInterface.HideLoginPanel();
            Singleton<main>.Instance.LoadGame(guest);
        }
    }
}
