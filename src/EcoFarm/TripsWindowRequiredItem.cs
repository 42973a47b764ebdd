/*
 * Shows one required resource as an icon and a label; both properties can only be set, and each
 * passes its value straight to the icon loader or the text component.
 */
using UnityEngine;
using UnityEngine.UI;
using EcoFarm.Core;

namespace EcoFarm
{
    public class TripsWindowRequiredItem : MonoBehaviour
    {
        [SerializeField]
        private AssetIcon _assetIcon;
        [SerializeField]
        private Text _text;

        public string ResourceId
        {
            set
            {
                _assetIcon.LoadByResourceId(value);
            }
        }

        public string Text
        {
            set
            {
                _text.text = value;
            }
        }
    }
}
