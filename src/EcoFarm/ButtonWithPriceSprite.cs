using com.evvidor.bigfarm.data;
using EcoFarm.Core;
using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm
{
    /// <summary>
    /// A button with a caption and a price in any resource: the count of the first price and the
    /// icon of its resource.
    /// </summary>
    public class ButtonWithPriceSprite : ButtonWithText
    {
        [SerializeField]
        private Text _priceText;

        [SerializeField]
        private Image _priceIcon;

        public Vector<PriceVO> Price
        {
            set
            {
                PriceVO price = value != null && value.length > 0 ? value.args[0] : null;
                _priceText.text = price != null ? price.cnt.ToString() : string.Empty;
                _priceIcon.sprite = price != null ? Singleton<SpritesList>.Instance.GetIcon(price.item) : null;
                _priceIcon.enabled = _priceIcon.sprite != null;
            }
        }
    }
}
