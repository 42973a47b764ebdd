// Stand-in for the Facebook Unity SDK (not its code): only the members the game calls. Init succeeds; login,
// Graph requests, app requests and invites are refused; nothing is recorded or sent anywhere.
namespace Facebook.Unity
{
    public interface ILoginResult : IResult
    {
    }
}
