/*
 * Shows the cargo a working vehicle carries: an icon, a count and a combo button priced in money
 * and in oil. All properties can only be set, and each passes its value to the icon, text or
 * button. OnClickReal and OnClickOil raise ClickReal and ClickOil when something has subscribed to
 * them.
 */
using System;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.library;
using com.evvidor.bigfarm.transport;
using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm
{
    public class TripsWindowVehicleCargo : MonoBehaviour
    {
        [SerializeField]
        private AssetIcon _assetIcon;
        [SerializeField]
        private Text _countText;
        [SerializeField]
        private ButtonCombo _button;

        public event Action ClickReal;
        public event Action ClickOil;

        public LibraryItem LibraryItem
        {
            set
            {
                _assetIcon.Load(value);
            }
        }

        public string CountText
        {
            set
            {
                _countText.text = value;
            }
        }

        /// <summary>
        /// Money price for the combo button; TripsWindowVehicleItem sets it from the vehicle's
        /// speed-up price.
        /// </summary>
        public int PriceReal
        {
            set
            {
                _button.PriceReal = value;
            }
        }

        public int PriceOil
        {
            set
            {
                _button.PriceOil = value;
            }
        }

        public void OnClickReal()
        {
            Action clickReal = ClickReal;
            if (clickReal != null)
            {
                clickReal();
            }
        }

        public void OnClickOil()
        {
            Action clickOil = ClickOil;
            if (clickOil != null)
            {
                clickOil();
            }
        }
    }
}
