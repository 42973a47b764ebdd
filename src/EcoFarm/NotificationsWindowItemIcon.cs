/*
 * Passes a library item to the wrapped AssetIcon, which loads the matching icon.
 */
using com.evvidor.bigfarm.library;
using UnityEngine;

namespace EcoFarm
{
    public class NotificationsWindowItemIcon : MonoBehaviour
    {
        [SerializeField]
        AssetIcon _assetIcon;

        public LibraryItem LibraryItem
        {
            set { _assetIcon.Load(value); }
        }
    }
}
