/*
 * Shows one vehicle row in the trips window. Initialize binds a vehicle and calls Refresh, which
 * picks the state icons, decides from the state whether the vehicle is on duty and, if so, shows
 * its cargo, speed-up prices and progress. Each click handler first checks the vehicle's state, or
 * CanSpeedup and the tutorial target check, and returns without acting when these fail. The fuel,
 * load and collect handlers queue an ActionUseVehicle, move the camera to the vehicle, close the
 * window and then raise their event. An oil speed-up without enough oil opens a refill pop-up
 * whose callback retries OnOilClick.
 */
using System;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.gui;
using com.evvidor.bigfarm.transport;
using com.evvidor.bigfarm.transport.actions;
using com.evvidor.utils;
using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm
{
    public class TripsWindowVehicleItem : MonoBehaviour
    {
        [SerializeField]
        private TripsWindowCar _tripsWindowCar;

        [SerializeField]
        private TripsWindowVehicleCargo _tripsWindowVehicleCargo;

        [SerializeField]
        private GameObject _onDutyBlock;

        [SerializeField]
        private Text _timerText;

        [SerializeField]
        private Slider _progressSlider;

        [SerializeField]
        private Image _arrow;

        [SerializeField]
        private GameObject _iconStateLoad;

        [SerializeField]
        private GameObject _iconStateFuel;

        [SerializeField]
        private GameObject _iconStateCollect;
        
        [SerializeField]
        private GameObject _speedUpText;
        
        [SerializeField]
        private Text _speedUpLine1;
        
        [SerializeField]
        private Text _speedUpCnt;

        /// <summary>
        /// Set in Refresh and read by FillProgressBar, so the progress bar follows the state from
        /// the last Refresh.
        /// </summary>
        private bool _onDuty;

        private VehicleVO _vehicle;

        public event Action SendClick;
        public event Action FuelClick;
        public event Action LoadClick;
        public event Action CollectRewardClick;
        public event Action RealClick;
        public event Action OilClick;

        private void Awake()
        {
            _speedUpLine1.text = BigFarmTexts.TXT_BTN_SPEEDUP;
        }

        /// <summary>
        /// The list pane calls this every time a reused row is bound to a vehicle, so all shown
        /// state must come from Refresh.
        /// </summary>
        public void Initialize(VehicleVO vehicle)
        {
            _vehicle = vehicle;
            _tripsWindowCar.LibraryItem = _vehicle.libraryItem;
            Refresh();
        }

        public VehicleVO Vehicle
        {
            get
            {
                return this._vehicle;
            }
        }

        public void Refresh()
        {
            // Each state icon matches the state its click handler accepts: WAITING_FOR_FUEL for
            // fuel, WAITING_FOR_LOAD for load and READY_FOR_COLLECTING_REVENUE for collect.
            _iconStateFuel.gameObject.SetActive(_vehicle.state == VehicleState.WAITING_FOR_FUEL);
            _iconStateLoad.gameObject.SetActive(_vehicle.state == VehicleState.WAITING_FOR_LOAD);
            _iconStateCollect.gameObject.SetActive(_vehicle.state == VehicleState.READY_FOR_COLLECTING_REVENUE);
            // The speed-up caption and the arrow are reset here; the caption is turned back on
            // below only for an on-duty vehicle with cargo and an unfinished job.
            _speedUpText.gameObject.SetActive(false);
            _arrow.gameObject.SetActive(true);
            // These five numeric states count as on duty; states 1 and 10 are also the ones the
            // pane and GetButtonForHelp treat as speed-up targets.
            _onDuty = (_vehicle.state == 1 || _vehicle.state == 10 || _vehicle.state == 11 || _vehicle.state == 22 || _vehicle.state == 21);
            _tripsWindowVehicleCargo.gameObject.SetActive(_onDuty);
            if (_onDuty)
            {
                com.evvidor.bigfarm.data.PriceVO mainCargo = _vehicle.MainCargo;
                // Without a main cargo, the cargo panel stays hidden even for an on-duty vehicle.
                if (mainCargo != null)
                {
                    _tripsWindowVehicleCargo.LibraryItem = _vehicle.MainCargoLibraryItem;
                    _speedUpText.gameObject.SetActive(!_vehicle.JobFinished);
                    _tripsWindowVehicleCargo.CountText = mainCargo.cnt.ToString();
                    _tripsWindowVehicleCargo.PriceReal = _vehicle.speedUpPriceMoney;
                    _tripsWindowVehicleCargo.PriceOil = _vehicle.speedUpPriceOil;
                    _speedUpCnt.text = _vehicle.speedUpPriceOil.ToString();
                    _tripsWindowVehicleCargo.gameObject.SetActive(true);
                }
                else
                {
                    _tripsWindowVehicleCargo.gameObject.SetActive(false);
                }
            }
            _onDutyBlock.SetActive(_onDuty);
            FillProgressBar();
        }

        /// <summary>
        /// On duty, the bar shows the vehicle's progress and time left, or 1 and zero seconds once
        /// the job is finished; off duty, both are left as they were.
        /// </summary>
        public void FillProgressBar()
        {
            bool jobFinished = _vehicle.JobFinished;
            if (_onDuty)
            {
                _progressSlider.value = ((!jobFinished) ? ((float)_vehicle.progress) : 1f);
                _timerText.text = Utils.secondsLeftToHuman((!jobFinished) ? _vehicle.timeLeft : 0.0);
            }
        }

        /// <summary>
        /// Moves the camera to the vehicle sprite, clears any help arrow and closes the current
        /// window, in that order.
        /// </summary>
        private void ShowVehicleAndCloseWindow()
        {
            Game.Facade.CameraController.SmoothLookAt(_vehicle.vehicleSprite.target.transform.position);
            BigFarmGUI.instance.killHelpArrow();
            Game.Facade.WindowsManager.CloseWindow();
        }

        /// <summary>
        /// Opening trips is allowed only in the Idle state and only when the tutorial target check
        /// allows it.
        /// </summary>
        public void OnSendClick()
        {
            if (!Game.Facade.TargetChecker.Check(this._vehicle, TutorialArrow.TargetTypeEnum.Any))
            {
                return;
            }
            if (_vehicle.state != VehicleState.Idle)
            {
                return;
            }
            // The trips window for this vehicle is opened before SendClick listeners run.
            BigFarmSounds.instance.playClick();
            BigFarmGUI.instance.killHelpArrow();
            BigFarmGUI.instance.openTripsForVehicleWindow(_vehicle);
            Action sendClick = SendClick;
            if (sendClick != null)
            {
                sendClick();
            }
        }

        public void OnFuelClick()
        {
            if (_vehicle.state != VehicleState.WAITING_FOR_FUEL)
            {
                return;
            }
            
            // Only a vehicle waiting for fuel gets here; the use action is queued on the shared
            // use-action queue before the window closes.
            com.evvidor.actions.ActionManager.instance.startAction(new ActionUseVehicle(_vehicle, false), BigFarmGlobals.USE_ACTION_QUEUE, false);
            
            ShowVehicleAndCloseWindow();
            Action fuelClick = FuelClick;
            if (fuelClick != null)
            {
                fuelClick();
            }
        }

        public void OnLoadClick()
        {
            if (_vehicle.state != VehicleState.WAITING_FOR_LOAD)
            {
                return;
            }

            // Same flow as fuel: the state guard above restricts this to a vehicle waiting for a
            // load.
            com.evvidor.actions.ActionManager.instance.startAction(new ActionUseVehicle(_vehicle, false), BigFarmGlobals.USE_ACTION_QUEUE, false);

            ShowVehicleAndCloseWindow();
            Action loadClick = LoadClick;
            if (loadClick != null)
            {
                loadClick();
            }
        }

        public void OnCollectRewardClick()
        {
            if (_vehicle.state != VehicleState.READY_FOR_COLLECTING_REVENUE)
            {
                return;
            }
           
            // Same flow again, restricted to a vehicle whose revenue is ready to collect.
            com.evvidor.actions.ActionManager.instance.startAction(new ActionUseVehicle(_vehicle, false), BigFarmGlobals.USE_ACTION_QUEUE, false);

            ShowVehicleAndCloseWindow();
            Action collectRewardClick = CollectRewardClick;
            if (collectRewardClick != null)
            {
                collectRewardClick();
            }
        }

        /// <summary>
        /// Money speed-up needs CanSpeedup and a passing tutorial check for the money button; the
        /// price itself is not checked here.
        /// </summary>
        public void OnRealClick()
        {
            if (!_vehicle.CanSpeedup)
            {
                return;
            }
            if (!Game.Facade.TargetChecker.Check(_vehicle, TutorialArrow.TargetTypeEnum.SpeedupForMoneyButton))
            {
                return;
            }
            GameController.instance.vehicleSpeedUpForMoney(_vehicle);
            Action realClick = RealClick;
            if (realClick != null)
            {
                realClick();
            }
        }

        public void OnOilClick()
        {
            if (!_vehicle.CanSpeedup)
            {
                return;
            }
            if (!Game.Facade.TargetChecker.Check(_vehicle, TutorialArrow.TargetTypeEnum.SpeedupForOilButton))
            {
                return;
            }
            // The oil price is cast to uint and compared as a long with the oil held; e.g. a price
            // of 30 with 20 oil opens the refill pop-up, anchored to the speed-up caption, and
            // returns without speeding up.
            uint speedUpPriceOil = (uint)_vehicle.speedUpPriceOil;
            if (GameController.instance.getResourceValue("item_oil") < (long)((ulong)speedUpPriceOil))
            {
                Game.Facade.UserInterface.ShowOilRefillPopUp(OilRefillClick, _speedUpText.transform, speedUpPriceOil);
                return;
            }
            GameController.instance.vehicleSpeedUpForOil(_vehicle);
            Action oilClick = OilClick;
            if (oilClick != null)
            {
                oilClick();
            }
        }

        /// <summary>
        /// Pop-up callback: a successful refill retries OnOilClick, which checks the oil amount
        /// again, and true or false is returned to the pop-up.
        /// </summary>
        private bool OilRefillClick(int price, int cnt)
        {
            if (!GameController.instance.OilRefill(price, cnt))
            {
                return false;
            }
            OnOilClick();
            return true;
        }

        /// <summary>
        /// Gives the pane's help arrow a target inside this row: the Content child for Idle and
        /// states 1 and 10, the matching state icon for fuel and load, and null otherwise, so no
        /// arrow is shown.
        /// </summary>
        public Transform GetButtonForHelp(bool useReal = false)
        {
            if (_vehicle == null)
            {
                return null;
            }
            switch (_vehicle.state)
            {
                case VehicleState.Idle:
                    return transform.Find("Content");
                case 1:
                case 10:
                    return transform.Find("Content");
                case VehicleState.WAITING_FOR_FUEL:
                    return transform.Find("IconStateFuel");
                case VehicleState.WAITING_FOR_LOAD:
                    return transform.Find("IconStateLoad");
                default:
                    return null;
            }
        }
    }
}
