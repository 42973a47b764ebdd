using com.evvidor.bigfarm;
using com.evvidor.bigfarm.transport;
using com.evvidor.utils;
using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm
{
    /// <summary>
    /// The trip of a vehicle that is on its way (its progress and time left) with a button that
    /// speeds it up for oil; with too little oil the refill popup opens first.
    /// </summary>
    public class VehicleSpeedupBlock : MonoBehaviour
    {
        [SerializeField] private Slider _progressSlider;
        [SerializeField] private Text _timerText;
        [SerializeField] private ButtonWithPrice _speedupButton;

        private VehicleVO _vehicle;

        private void Awake()
        {
            _speedupButton.onClick.AddListener(OnSpeedupClick);
        }

        /// <summary>
        /// A null vehicle leaves the block empty.
        /// </summary>
        public void Initialize(VehicleVO vehicle)
        {
            _vehicle = vehicle;
            Refresh();
        }

        private void Update()
        {
            Refresh();
        }

        private void Refresh()
        {
            if (_vehicle == null)
                return;

            bool jobFinished = _vehicle.JobFinished;
            _progressSlider.value = jobFinished ? 1f : (float)_vehicle.progress;
            _timerText.text = Utils.secondsLeftToHuman3(jobFinished ? 0.0 : _vehicle.timeLeft);
            _speedupButton.Price = _vehicle.speedUpPriceOil;
            _speedupButton.Interactable = _vehicle.CanSpeedup;
        }

        private void OnSpeedupClick()
        {
            if (_vehicle == null || !_vehicle.CanSpeedup)
                return;

            uint price = (uint)_vehicle.speedUpPriceOil;
            if (GameController.instance.getResourceValue("item_oil") < (long)price)
            {
                Game.Facade.UserInterface.ShowOilRefillPopUp(OilRefillClick, _speedupButton.transform, price);
                return;
            }
            GameController.instance.vehicleSpeedUpForOil(_vehicle);
        }

        private bool OilRefillClick(int price, int cnt)
        {
            if (!GameController.instance.OilRefill(price, cnt))
                return false;
            OnSpeedupClick();
            return true;
        }
    }
}
