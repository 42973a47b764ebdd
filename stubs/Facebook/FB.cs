// Stand-in for the Facebook Unity SDK (not its code): only the members the game calls. Init succeeds; a login gives
// the token of the stand-in's own user (stubs/SignIn); Graph requests answer that user and their friends; app requests
// hand back their recipients; invites are refused. Nothing is sent anywhere.
using System;
using System.Collections.Generic;
using SignInStandIn;

namespace Facebook.Unity
{
    public static class FB
    {
        private static bool _initialized;
        private static SignInAccount _account;
        private static int _requests;

        /// <summary>The stand-in's own user and friends (signin.json) and the login's token.</summary>
        internal static SignInAccount Account
        {
            get { return _account ?? (_account = SignInAccount.Of("facebook")); }
        }

        public static bool IsInitialized
        {
            get { return _initialized; }
        }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
        {
            _initialized = true;
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        public static void ActivateApp()
        {
        }

        /// <summary>The person grants the login: the stand-in's user is logged in.</summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            Account.LogIn();
            if (callback != null)
            {
                callback(Result.Of(new Dictionary<string, object> { { "user_id", Account.User.Id }, { "access_token", Account.Token } }));
            }
        }

        public static void LogOut()
        {
            Account.LogOut();
        }

        /// <summary>
        /// "/me?fields=..." answers the user's profile, or with fields=friends... the friends (all of them play
        /// the game) and with fields=invitable_friends... none; refused while logged out.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            if (callback == null)
            {
                return;
            }
            if (!IsLoggedIn)
            {
                callback(Result.Refused());
                return;
            }
            int at = query.IndexOf("fields=", StringComparison.Ordinal);
            string edge = at < 0 ? string.Empty : query.Substring(at + "fields=".Length).Split('.', ',')[0];
            if (edge != "friends" && edge != "invitable_friends")
            {
                callback(Result.Of(Profile(Account.User)));
                return;
            }
            var data = new List<object>();
            if (edge == "friends")
            {
                foreach (SignInPerson friend in Account.Friends)
                {
                    data.Add(Profile(friend));
                }
            }
            callback(Result.Of(new Dictionary<string, object>
            {
                { "id", Account.User.Id }, { edge, new Dictionary<string, object> { { "data", data } } }
            }));
        }

        private static Dictionary<string, object> Profile(SignInPerson person)
        {
            var picture = new Dictionary<string, object> { { "data", new Dictionary<string, object> { { "url", string.Empty } } } };
            return new Dictionary<string, object>
            {
                { "id", person.Id }, { "first_name", person.FirstName }, { "last_name", person.LastName }, { "picture", picture }
            };
        }

        /// <summary>A request sent to the recipients (nothing leaves the machine); refused while logged out.</summary>
        private static void Send(IEnumerable<string> to, FacebookDelegate<IAppRequestResult> callback)
        {
            if (callback == null)
            {
                return;
            }
            if (!IsLoggedIn)
            {
                callback(Result.Refused());
                return;
            }
            callback(Result.Of(new Dictionary<string, object>
            {
                { "request", (++_requests).ToString() }, { "to", string.Join(",", to) }
            }));
        }

        public static void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription, Uri picture, string mediaSource)
        {
        }

        public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds, int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
        {
            Send(to, callback);
        }

        /// <summary>Without recipients the person picks them in the dialog: here every friend.</summary>
        public static void AppRequest(string message, OGActionType actionType, string objectId, IEnumerable<object> filters, IEnumerable<string> excludeIds, int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
        {
            Send(Array.ConvertAll(Account.Friends, friend => friend.Id), callback);
        }

        public static class Mobile
        {
            public static ShareDialogMode ShareDialogMode { get; set; }

            public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl, FacebookDelegate<IAppInviteResult> callback)
            {
                if (callback != null)
                {
                    callback(Result.Refused());
                }
            }
        }
    }
}
