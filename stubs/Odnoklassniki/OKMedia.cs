// Stand-in for the Odnoklassniki (OK) SDK (not its code): only the members the game calls. A login gives the token of
// the stand-in's own user (stubs/SignIn), who is the current user; the app's users are that user's friends. Each call
// answers at once; invite and publish dialogs are refused. Nothing is sent anywhere.
using UnityEngine;

namespace Odnoklassniki
{
    /// <summary>One part of a post: a link, a text or a picture.</summary>
    public class OKMedia
    {
        public string link;
        public string text;
        public Texture2D photo;

        public static OKMedia Link(string url)
        {
            return new OKMedia { link = url };
        }

        public static OKMedia Text(string text)
        {
            return new OKMedia { text = text };
        }

        public static OKMedia Photo(Texture2D photo)
        {
            return new OKMedia { photo = photo };
        }
    }
}
