// Stand-in for the sign-in services (Facebook, Odnoklassniki), not their code: the user of each sign-in stand-in and
// that user's friends, read from signin.json beside the build output; the token of a login is kept in PlayerPrefs
// (the device's storage), so a later launch is still logged in. Nothing is sent anywhere.
using System;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace SignInStandIn
{
    /// <summary>A person of signin.json: the user (with the token a login gives) or a friend.</summary>
    public class SignInPerson
    {
        public string Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Token { get; set; }
    }

    /// <summary>One network's part of signin.json ("facebook", "odnoklassniki") and its login.</summary>
    public class SignInAccount
    {
        public SignInPerson User { get; set; }
        public SignInPerson[] Friends { get; set; }

        private string _network;

        public static SignInAccount Of(string network)
        {
            var options = new JsonSerializerOptions { PropertyNamingPolicy = JsonNamingPolicy.SnakeCaseLower };
            JsonElement all = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "signin.json"))).RootElement;
            SignInAccount account = all.GetProperty(network).Deserialize<SignInAccount>(options);
            account._network = network;
            return account;
        }

        private string Key
        {
            get { return "signin_standin_" + _network; }
        }

        /// <summary>The token of the current login; null when logged out.</summary>
        public string Token
        {
            get { return PlayerPrefs.GetString(Key, null); }
        }

        public void LogIn()
        {
            PlayerPrefs.SetString(Key, User.Token);
            PlayerPrefs.Save();
        }

        public void LogOut()
        {
            PlayerPrefs.DeleteKey(Key);
        }
    }
}
