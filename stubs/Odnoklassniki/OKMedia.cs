// Stand-in for the Odnoklassniki (OK) SDK (not its code): only the members the game calls. Login is refused,
// so there is no current user or token; each call answers at once as the SDK does when not logged in.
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
