// Stand-in for the Facebook Unity SDK (not its code): only the members the game calls. Init succeeds; login,
// Graph requests, app requests and invites are refused; nothing is recorded or sent anywhere.
using System.Collections.Generic;

namespace Facebook.Unity
{
    /// <summary>The answer to every refused call: an error, no data.</summary>
    internal class Result : ILoginResult, IGraphResult, IAppRequestResult, IAppInviteResult
    {
        public string RawResult { get; private set; }
        public IDictionary<string, object> ResultDictionary { get; private set; }

        public static Result Refused()
        {
            return new Result
            {
                RawResult = "{\"error\":\"refused\"}",
                ResultDictionary = new Dictionary<string, object>()
            };
        }

        public override string ToString()
        {
            return RawResult;
        }
    }
}
