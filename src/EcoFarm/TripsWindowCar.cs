/*
 * Shows one library item as a car entry by loading its icon and its title, with an empty title for
 * a null item.
 */
using com.evvidor.bigfarm.transport;
using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm
{
    public class TripsWindowCar : MonoBehaviour
    {
        [SerializeField]
        private AssetIcon _assetIcon;
        [SerializeField]
        private Text _titleText;

        public com.evvidor.bigfarm.library.LibraryItem LibraryItem
        {
            set
            {
                _assetIcon.Load(value);
                _titleText.text = value == null ? string.Empty : value.title;
            }
        }
    }
}
