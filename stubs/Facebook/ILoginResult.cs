// Stand-in for the Facebook Unity SDK (not its code): only the members the game calls. Init succeeds; a login gives
// the token of the stand-in's own user (stubs/SignIn); Graph requests answer that user and their friends; app requests
// hand back their recipients; invites are refused. Nothing is sent anywhere.
namespace Facebook.Unity
{
    public interface ILoginResult : IResult
    {
    }
}
