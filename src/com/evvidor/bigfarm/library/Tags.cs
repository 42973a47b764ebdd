using UnityEngine;

namespace com.evvidor.bigfarm.library
{
    /// <summary>
    /// Tag lists of catalogue items (comma lists split into an Array).
    /// </summary>
    public class Tags
    {
        public static bool haveCommonTags(Array a, Array b)
        {
            foreach (object tag in a.args)
            {
                if (b.indexOf(tag) >= 0)
                    return true;
            }
            return false;
        }
    }
}
