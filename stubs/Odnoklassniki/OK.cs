// Stand-in for the Odnoklassniki (OK) SDK (not its code): only the members the game calls. Login is refused,
// so there is no current user or token; each call answers at once as the SDK does when not logged in.
using System;
using System.Collections.Generic;

namespace Odnoklassniki
{
    public static class OK
    {
        public static bool IsLoggedIn
        {
            get { return false; }
        }

        public static string AccessToken
        {
            get { return null; }
        }

        public static void Auth(Action<bool> callback)
        {
            callback(false);
        }

        public static void Logout()
        {
        }

        public static void GetCurrentUser(Action<OKUserInfo> callback, string[] fields)
        {
            callback(null);
        }

        public static void GetAppUsers(Action<string[]> onSuccess, Action<string> onError)
        {
            onError("not logged in");
        }

        public static void GetInfo(Action<IEnumerable<OKUserInfo>> callback, string[] uids, string[] fields)
        {
            callback(new OKUserInfo[0]);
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
