// Stand-in for the Facebook Unity SDK (not its code): only the members the game calls. Init succeeds; login,
// Graph requests, app requests and invites are refused; nothing is recorded or sent anywhere.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public interface IResult
    {
        string RawResult { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }
}
