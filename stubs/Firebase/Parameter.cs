// Stand-in for the Firebase SDK (not its code): only the members the game calls. Dependencies are always
// available; analytics records and sends nothing.
namespace Firebase.Analytics
{
    /// <summary>A named event value.</summary>
    public class Parameter
    {
        public Parameter(string name, string value)
        {
        }

        public Parameter(string name, long value)
        {
        }
    }
}
