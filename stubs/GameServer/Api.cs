// Stand-in for the game's server (not the real server): the API calls whose answers the game reads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    /// <summary>
    /// Answers one API call from its form fields. get_user_id gives a device its guest uid and
    /// token (both derived from the device id, so nothing is stored); init checks the token (a
    /// guest's or a sign-in stand-in's) and opens a session; load, load_friends_data,
    /// load_friends_data2, load_friend_profile, load_notifications and
    /// load_global_missions_progress answer from the data files; any other call is an empty
    /// success. Errors are {"error": reason}.
    /// </summary>
    public class Api
    {
        private static readonly string[] FromDataFiles =
        {
            "load", "load_friends_data", "load_friends_data2", "load_friend_profile",
            "load_notifications", "load_global_missions_progress"
        };

        private readonly string _dataDir;

        public Api(string dataDir)
        {
            _dataDir = dataDir;
        }

        public string Answer(Dictionary<string, string> fields)
        {
            string method;
            fields.TryGetValue("method", out method);
            switch (method)
            {
                case null:
                    return Error("no method");
                case "get_user_id":
                    return GetUserId(fields);
                case "init":
                    return Init(fields);
            }
            if (Array.IndexOf(FromDataFiles, method) >= 0)
            {
                return File.ReadAllText(Path.Combine(_dataDir, method + ".json"));
            }
            return "{}";
        }

        private string GetUserId(Dictionary<string, string> fields)
        {
            string deviceId;
            if (!fields.TryGetValue("device_id", out deviceId) || string.IsNullOrEmpty(deviceId))
            {
                return Error("device_id required");
            }
            string uid = "g" + Hash("uid:" + deviceId).Substring(0, 15);
            var answer = new JsonObject { ["uid"] = uid, ["token"] = TokenOf(uid) };
            return answer.ToJsonString();
        }

        /// <summary>
        /// The token is a guest's ("token"), or one the Facebook ("fb_token") or Odnoklassniki ("token") sign-in
        /// stand-in issued to its user (signin.json, copied beside the server).
        /// </summary>
        private string Init(Dictionary<string, string> fields)
        {
            string uid, token, fbToken;
            fields.TryGetValue("uid", out uid);
            fields.TryGetValue("token", out token);
            bool known = fields.TryGetValue("fb_token", out fbToken)
                ? SignedIn("facebook", uid, fbToken)
                : token == TokenOf(uid) || SignedIn("odnoklassniki", uid, token);
            if (string.IsNullOrEmpty(uid) || !known)
            {
                return Error("authorization failed");
            }
            var answer = JsonNode.Parse(File.ReadAllText(Path.Combine(_dataDir, "init.json"))).AsObject();
            answer["session"] = Guid.NewGuid().ToString("N");
            answer["server_time"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            return answer.ToJsonString();
        }

        private static bool SignedIn(string network, string uid, string token)
        {
            JsonNode user = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "signin.json")))[network]["user"];
            return (string)user["id"] == uid && (string)user["token"] == token;
        }

        public static string TokenOf(string uid)
        {
            return Hash("token:" + uid).Substring(0, 32);
        }

        public static Dictionary<string, string> ParseForm(string form)
        {
            var fields = new Dictionary<string, string>();
            foreach (string pair in form.Split('&'))
            {
                if (pair.Length == 0)
                {
                    continue;
                }
                int eq = pair.IndexOf('=');
                string key = eq < 0 ? pair : pair.Substring(0, eq);
                string value = eq < 0 ? string.Empty : pair.Substring(eq + 1);
                fields[Uri.UnescapeDataString(key.Replace('+', ' '))] = Uri.UnescapeDataString(value.Replace('+', ' '));
            }
            return fields;
        }

        private static string Error(string reason)
        {
            return new JsonObject { ["error"] = reason }.ToJsonString();
        }

        private static string Hash(string text)
        {
            return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
        }
    }
}
