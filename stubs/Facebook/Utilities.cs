// Stand-in for the Facebook Unity SDK (not its code): only the members the game calls. Init succeeds; a login gives
// the token of the stand-in's own user (stubs/SignIn); Graph requests answer that user and their friends; app requests
// hand back their recipients; invites are refused. Nothing is sent anywhere.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public static class Utilities
    {
        /// <summary>The value under key when it is there and a string.</summary>
        public static bool TryGetValue(IDictionary<string, object> dictionary, string key, out string value)
        {
            object found;
            value = null;
            if (dictionary != null && dictionary.TryGetValue(key, out found) && found is string)
            {
                value = (string)found;
                return true;
            }
            return false;
        }
    }
}
