/*
 * Loads a friend's avatar from a URL into the wrapped AssetIcon.
 */
using EcoFarm.Core;
using UnityEngine;

namespace EcoFarm
{
    public class NotificationsWindowPlayerAvatar : MonoBehaviour
    {
        [SerializeField]
        AssetIcon _assetIcon;

        public void Load(string url)
        {
            _assetIcon.Load(url, false);
        }
    }
}
