// Stand-in for the Odnoklassniki (OK) SDK (not its code): only the members the game calls. Login is refused,
// so there is no current user or token; each call answers at once as the SDK does when not logged in.
namespace Odnoklassniki
{
    public class OKUserInfo
    {
        public string uid;
        public string firstName;
        public string lastName;
        public string pic128x128;
    }
}
