// Stand-in for the Facebook Unity SDK (not its code): only the members the game calls. Init succeeds; login,
// Graph requests, app requests and invites are refused; nothing is recorded or sent anywhere.
namespace Facebook.Unity
{
    /// <summary>No login ever succeeds here, so there is no current token.</summary>
    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; private set; }

        public string UserId { get; private set; }
        public string TokenString { get; private set; }
    }
}
