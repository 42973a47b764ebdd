// Stand-in for the Odnoklassniki (OK) SDK (not its code): only the members the game calls. A login gives the token of
// the stand-in's own user (stubs/SignIn), who is the current user; the app's users are that user's friends. Each call
// answers at once; invite and publish dialogs are refused. Nothing is sent anywhere.
namespace Odnoklassniki
{
    public delegate void OKRequestCallback(string result);
}
