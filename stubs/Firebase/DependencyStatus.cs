// Stand-in for the Firebase SDK (not its code): only the members the game calls. Dependencies are always
// available; analytics records and sends nothing.
namespace Firebase
{
    public enum DependencyStatus
    {
        Available
    }
}
