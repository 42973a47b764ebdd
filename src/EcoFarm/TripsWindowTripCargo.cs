/*
 * Shows a trip's cargo icon, a have/required count and a send button. SetCount stores both
 * numbers, colours the count text through TextColorSetter and shows the check mark when Enough
 * holds. OnClick raises Click when something has subscribed to it.
 */
using System;
using com.evvidor.bigfarm.library;
using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm
{
    public class TripsWindowTripCargo : MonoBehaviour
    {
        [SerializeField]
        private AssetIcon _assetIcon;
        [SerializeField]
        private Text _countText;
        [SerializeField]
        private ButtonWithText _button;
        [SerializeField]
        private Image _cbOk;
        private int _have;
        private int _required;

        public event Action Click;

        private void Awake()
        {
            // The button gets the send caption on wake; ButtonText can replace it later.
            _button.Title = com.evvidor.bigfarm.BigFarmTexts.TXT_TRIPS_SEND_BTN;
        }

        public LibraryItem LibraryItem
        {
            set
            {
                _assetIcon.Load(value);
            }
        }

        public void SetCount(int have, int required)
        {
            _have = have;
            _required = required;
            TextColorSetter.SetRequiredCount(_countText, have, required);
            // Enough reads the two fields assigned just above, so they must be set before this
            // line.
            _cbOk.gameObject.SetActive(this.Enough);
        }

        /// <summary>
        /// This writes the count text directly, without storing have and required, so Enough still
        /// reflects the last SetCount.
        /// </summary>
        public string CountText
        {
            set
            {
                _countText.text = value;
            }
        }

        public string ButtonText
        {
            set
            {
                _button.Title = value;
            }
        }

        public void OnClick()
        {
            Action click = Click;
            if (click != null)
            {
                click();
            }
        }

        /// <summary>
        /// Equal counts are enough, e.g. having 5 of 5 required gives true, and a requirement of 0
        /// is always met.
        /// </summary>
        public bool Enough
        {
            get
            {
                return _have >= _required;
            }
        }
    }
}
