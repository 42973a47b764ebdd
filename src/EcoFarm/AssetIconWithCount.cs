using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm
{
    /// <summary>
    /// An icon with a count beside it (a reward row).
    /// </summary>
    public class AssetIconWithCount : MonoBehaviour
    {
        [SerializeField] private AssetIcon _icon;
        [SerializeField] private Text _countText;

        public AssetIcon Icon
        {
            get { return _icon; }
        }

        public int Count
        {
            set { _countText.text = value.ToString(); }
        }
    }
}
