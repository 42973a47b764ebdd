// Stand-in for the Odnoklassniki (OK) SDK (not its code): only the members the game calls. A login gives the token of
// the stand-in's own user (stubs/SignIn), who is the current user; the app's users are that user's friends. Each call
// answers at once; invite and publish dialogs are refused. Nothing is sent anywhere.
using System;
using System.Collections.Generic;
using SignInStandIn;

namespace Odnoklassniki
{
    public static class OK
    {
        private static SignInAccount _account;

        private static SignInAccount Account
        {
            get { return _account ?? (_account = SignInAccount.Of("odnoklassniki")); }
        }

        public static bool IsLoggedIn
        {
            get { return Account.Token != null; }
        }

        public static string AccessToken
        {
            get { return Account.Token; }
        }

        /// <summary>The person grants the login: the stand-in's user is logged in.</summary>
        public static void Auth(Action<bool> callback)
        {
            Account.LogIn();
            callback(true);
        }

        public static void Logout()
        {
            Account.LogOut();
        }

        public static void GetCurrentUser(Action<OKUserInfo> callback, string[] fields)
        {
            callback(IsLoggedIn ? Info(Account.User) : null);
        }

        public static void GetAppUsers(Action<string[]> onSuccess, Action<string> onError)
        {
            if (IsLoggedIn)
                onSuccess(Array.ConvertAll(Account.Friends, friend => friend.Id));
            else
                onError("not logged in");
        }

        /// <summary>The friends among uids (no one else is known here).</summary>
        public static void GetInfo(Action<IEnumerable<OKUserInfo>> callback, string[] uids, string[] fields)
        {
            var infos = new List<OKUserInfo>();
            foreach (SignInPerson friend in Account.Friends)
            {
                if (IsLoggedIn && Array.IndexOf(uids, friend.Id) >= 0)
                    infos.Add(Info(friend));
            }
            callback(infos);
        }

        private static OKUserInfo Info(SignInPerson person)
        {
            return new OKUserInfo { uid = person.Id, firstName = person.FirstName, lastName = person.LastName };
        }

        public static void OpenInviteDialog(Action<string> callback, string text, string[] uids = null)
        {
            callback("not logged in");
        }

        public static void OpenPublishDialog(OKRequestCallback callback, List<OKMedia> media)
        {
            callback("not logged in");
        }
    }
}
