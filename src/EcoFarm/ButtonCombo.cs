using UnityEngine;

namespace EcoFarm
{
    /// <summary>
    /// Two buttons side by side for one action: one priced in real currency, one in oil.
    /// </summary>
    public class ButtonCombo : MonoBehaviour
    {
        [SerializeField] private ButtonWithPrice _buttonReal;
        [SerializeField] private ButtonWithPrice _buttonOil;

        public int PriceReal
        {
            set { _buttonReal.Price = value; }
        }

        public int PriceOil
        {
            set { _buttonOil.Price = value; }
        }
    }
}
