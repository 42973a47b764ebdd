/*
 * Lists either one garage's vehicles or a given vehicle list as pooled rows in a scrolling
 * container, and pads the garage view with buy slots up to its capacity. Both public Initialize
 * overloads first call the private reset, which builds the pools once and then returns every row
 * to them. Rows are appended in the same order as _vehicles, so a vehicle's index there is also
 * its child index, and scrolling and the tutorial arrow rely on that.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.transport;
using com.evvidor.bigfarm.field;
using com.evvidor.bigfarm.library;
using com.evvidor.bigfarm.missions;
using EcoFarm.Core;

namespace EcoFarm
{
    public class GarageWindow : WindowWithCloseButton, IWindowFieldObjectUpgrade
    {
        [SerializeField] private TripsWindowVehicleItem _vehicleItemPrefab = default;

        [SerializeField] private GarageWindowFreeSlot _freeSlotPrefab = default;

        [SerializeField] private Transform _cacheContainer = default;

        [SerializeField] private ScrollRect _scrollRect = default;

        [SerializeField] private Transform _listContainer = default;

        /// <summary>
        /// Height of one row; vehicle index times this value is both the scroll position of that
        /// row and the offset taken off the arrow point.
        /// </summary>
        [SerializeField] private int _itemHeight = 120;

        [SerializeField] private ButtonWithText _upgradeButton = default;

        private Cache<TripsWindowVehicleItem> _vehicleItemsCache = null;
        private Cache<GarageWindowFreeSlot> _freeSlotsCache = null;

        private GameFieldObject _garage = null;

        private List<VehicleVO> _vehicles = null;

        /// <summary>
        /// Creates the pools and list only on the first call, then clears everything so a reused
        /// window starts empty, with no garage and the upgrade button hidden.
        /// </summary>
        private void Initialize()
        {
            if (_vehicleItemsCache == null)
            {
                _vehicleItemsCache = new Cache<TripsWindowVehicleItem>(_vehicleItemPrefab, _cacheContainer, false, false);
                _freeSlotsCache = new Cache<GarageWindowFreeSlot>(_freeSlotPrefab, _cacheContainer, false, false);
                _vehicles = new List<VehicleVO>(10);
            }

            _vehicleItemsCache.ReturnToCacheAll();
            _freeSlotsCache.ReturnToCacheAll();
            _vehicles.Clear();
            _garage = null;
            Title = BigFarmTexts.TXT_VEHICLES_TITLE;
            _upgradeButton.Title = BigFarmTexts.TXT_UPGRADE_BTN;
            _upgradeButton.gameObject.SetActive(false);
        }

        /// <summary>
        /// Garage view: the upgrade button shows only when the library has a next item for this
        /// building, and free slots are added after the vehicles so that they are counted.
        /// </summary>
        public void Initialize(GameFieldObject gameFieldObject)
        {
            Initialize();
            _garage = gameFieldObject;
            Title = gameFieldObject.libraryItem.title;
            LibraryItem nextLibraryItem = Library.instance.NextLibraryItem(gameFieldObject.libraryItem);
            _upgradeButton.gameObject.SetActive(nextLibraryItem != null);
            AddVehicles(_garage);
            AddFreeSlots();
            _listContainer.localPosition = Vector3.zero;
        }

        /// <summary>
        /// List view: no garage is set, so no free slots are added and the upgrade button stays
        /// hidden.
        /// </summary>
        public void Initialize(List<VehicleVO> vehicles)
        {
            Initialize();
            AddVehicles(vehicles);
            _listContainer.localPosition = Vector3.zero;
        }

        private void AddVehicles(GameFieldObject garageFieldObject)
        {
            List<VehicleVO> vehicles = TransportManager.instance.getVehiclesInGarage(garageFieldObject);
            AddVehicles(vehicles);
        }

        private void AddVehicles(IEnumerable<VehicleVO> vehicles)
        {
            foreach (var vehicle in vehicles)
            {
                _vehicles.Add(vehicle);
                TripsWindowVehicleItem vehicleItem = _vehicleItemsCache.GetFromCache();
                vehicleItem.transform.SetParent(_listContainer, false);
                vehicle.vehiclesWindowItem = vehicleItem;
                vehicleItem.Initialize(vehicle);
            }
        }

        private void AddFreeSlots()
        {
            // Empty places are capacity minus the rows already in the container; capacity 5 with 3
            // vehicles gives 2 slots, and when vehicles exceed capacity the loop adds none.
            int vehicleCapacity = GetGarageCapacity(_garage);
            AddFreeSlots(vehicleCapacity - _listContainer.childCount);
        }

        private void AddFreeSlots(int count)
        {
            for (int i = 0; i < count; i++)
            {
                GarageWindowFreeSlot slot = _freeSlotsCache.GetFromCache();
                slot.transform.SetParent(_listContainer, false);
                // The slot drops all its subscribers when returned to the pool, so reusing it does
                // not stack handlers.
                slot.BuyVehicleClick += OnBuyVehicleClick;
            }
        }

        private void OnBuyVehicleClick()
        {
            // Ignored while the tutorial arrow blocks input; otherwise this window closes before
            // the shop opens for the garage's type.
            if (Game.Facade.TutorialManager.BlockedByTutorialArrow)
            {
                return;
            }

            OnCloseClick();
            Game.Facade.UserInterface.ShowShopWindowFromGarage(_garage.libraryItem.modifierData.garageType);
        }

        private static int GetGarageCapacity(GameFieldObject garage)
        {
            LibraryItemModifierData modifier = garage.libraryItem.modifierData;

            // A library item without modifier data counts as zero capacity, so no free slots are
            // shown.
            return modifier == null ? 0 : modifier.capacity;
        }

        public GameFieldObject GameFieldObject
        {
            get { return _garage; }
            private set { _garage = value; }
        }

        public void UpgradeClickHandler()
        {
            Game.Facade.WindowsManager.CloseWindow();
            GameController.instance.onUpgradeBuildingClicked(_garage);
        }

        public void ScrollToVehicle(VehicleVO vehicle)
        {
            // Moves the content up by index times row height to bring the row to the top; index 3
            // with 120-unit rows gives y = 360.
            int vehicleIndex = _vehicles.IndexOf(vehicle);
            _scrollRect.StopMovement();
            _scrollRect.content.localPosition = new Vector2(_scrollRect.content.localPosition.x,
                vehicleIndex * _itemHeight);
        }

        public void ShowHelpArrowOnElement(VehicleVO vehicle, MissionRequirement requirement)
        {
            if (vehicle == null)
            {
                return;
            }
            
            // When another window is on top, the arrow is queued as suspended with the vehicle as
            // its target instead of being placed now.
            if (!Game.Facade.WindowsManager.IsWindowOnTopAndActive(this))
            {
                Game.Facade.UserInterface.TutorialArrow.ShowSuspended(requirement, this,
                    TutorialArrow.TargetTypeEnum.Vehicle, vehicle);

                return;
            }

            int vehicleIndex = _vehicles.IndexOf(vehicle);
            Transform child = _listContainer.GetChild(vehicleIndex);
            TripsWindowVehicleItem item = child.GetComponent<TripsWindowVehicleItem>();
            bool isRepairing = false;
            // The arrow is obligatory only when a requirement is given and its mission is a
            // tutorial one.
            bool isObligatory = requirement != null && requirement.mission.tutorial;

            if (item == null)
            {
                return;
            }

            TutorialArrow.TargetTypeEnum type = TutorialArrow.TargetTypeEnum.Vehicle;

            // With isRepairing false, a vehicle waiting for load targets VehicleWindowRepair; any
            // other state keeps the plain Vehicle target.
            if (vehicle.state == VehicleState.WAITING_FOR_LOAD)
            {
                type = isRepairing ? TutorialArrow.TargetTypeEnum.VehicleWindowRepairLoad : TutorialArrow.TargetTypeEnum.VehicleWindowRepair;
            }

            Transform btn = item.GetButtonForHelp(isRepairing);

            if (btn == null)
            {
                return;
            }

            // Converts the button's arrow anchor into the row's local space and subtracts the same
            // index-times-row-height offset that ScrollToVehicle uses.
            Vector3 point = child.transform.InverseTransformPoint(TutorialArrow.GetPosition(btn as RectTransform, TutorialArrow.RotationEnum.Right)) - new Vector3(0, vehicleIndex * _itemHeight);

            Game.Facade.UserInterface.TutorialArrow.ShowOnScrollRect(requirement, _scrollRect, point, type, isObligatory, TutorialArrow.RotationEnum.Right, vehicle);
        }

        public void ShowHelpOnUpgradeButton(MissionRequirement requirement, bool obligatory)
        {
            Game.Facade.UserInterface.TutorialArrow.ShowOnGui(requirement, _upgradeButton.gameObject,
                TutorialArrow.TargetTypeEnum.BuildingUpgradeButton, obligatory, TutorialArrow.RotationEnum.Left,
                GameFieldObject, 0f);
        }
    }
}
