using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm
{
    /// <summary>
    /// A button with a caption and a price (the currency is the prefab's icon).
    /// </summary>
    public class ButtonWithPrice : ButtonWithText
    {
        [SerializeField]
        private Text _priceText;

        public int Price
        {
            set { _priceText.text = value.ToString(); }
        }
    }
}
