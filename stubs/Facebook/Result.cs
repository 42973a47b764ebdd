// Stand-in for the Facebook Unity SDK (not its code): only the members the game calls. Init succeeds; a login gives
// the token of the stand-in's own user (stubs/SignIn); Graph requests answer that user and their friends; app requests
// hand back their recipients; invites are refused. Nothing is sent anywhere.
using System.Collections.Generic;
using System.Text.Json;

namespace Facebook.Unity
{
    /// <summary>The answer of a call: its data, or for a refused call an error and no data.</summary>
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

        public static Result Of(Dictionary<string, object> data)
        {
            return new Result { RawResult = JsonSerializer.Serialize(data), ResultDictionary = data };
        }

        public override string ToString()
        {
            return RawResult;
        }
    }
}
