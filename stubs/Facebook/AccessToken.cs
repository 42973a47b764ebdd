// Stand-in for the Facebook Unity SDK (not its code): only the members the game calls. Init succeeds; a login gives
// the token of the stand-in's own user (stubs/SignIn); Graph requests answer that user and their friends; app requests
// hand back their recipients; invites are refused. Nothing is sent anywhere.
namespace Facebook.Unity
{
    /// <summary>The token of the current login (kept on the device), for the stand-in's own user.</summary>
    public class AccessToken
    {
        public static AccessToken CurrentAccessToken
        {
            get
            {
                string token = FB.Account.Token;
                return token == null ? null : new AccessToken { UserId = FB.Account.User.Id, TokenString = token };
            }
        }

        public string UserId { get; private set; }
        public string TokenString { get; private set; }
    }
}
