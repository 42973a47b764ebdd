// Stand-in for the Firebase SDK (not its code): only the members the game calls. Dependencies are always
// available; analytics records and sends nothing.
using System.Threading.Tasks;

namespace Firebase
{
    public class FirebaseApp
    {
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            return Task.FromResult(DependencyStatus.Available);
        }
    }
}
