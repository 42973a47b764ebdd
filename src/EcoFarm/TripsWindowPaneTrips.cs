/*
 * Lists trips in a virtualized scroll view: only enough row objects to fill the viewport are kept,
 * and as the content scrolls they are rotated and re-bound to the rows now in view. Either the
 * available trips, optionally filtered by vehicle, or a single adapted special trip fill
 * _filteredTrips, and AfterItemsAdded resets the scroll so rows are bound from the top. A send
 * click checks the tutorial target and the oil stock, and after a successful refill the remembered
 * item is sent again. ScrollToTrip and showHelpArrowOn rely on the child order that
 * OnScrollChanged leaves behind.
 */
using EcoFarm.Core;
using EcoFarm.Tutorial;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.transport;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using com.evvidor.bigfarm.@field;
using EcoFarm.Data;

namespace EcoFarm
{
    public class TripsWindowPaneTrips : WindowTabPane, IRefreshable
    {
        [SerializeField]
        private TripsWindowTripItem _tripItemPrefab;
        [SerializeField]
        private Transform _cacheContainer;
        [SerializeField]
        private ScrollRect _listScrollRect;
        [SerializeField]
        private Transform _listContainer;
        [SerializeField]
        private CustomLayoutGroup _layoutGroup;

        private Cache<TripsWindowTripItem> _tripItemsCache;
        private VehicleVO _filterVehicle;
        private List<TripVO> _filteredTrips;
        private float _scrollRectHeightPrev;
        private int _minIndexPrev;

        /// <summary>
        /// The scroll listener and the list are set up once, so repeated initializations do not
        /// register OnScrollChanged twice.
        /// </summary>
        private void Initialize()
        {
            if (_tripItemsCache == null)
            {
                _tripItemsCache = new Cache<TripsWindowTripItem>(_tripItemPrefab, _cacheContainer);
                _listScrollRect.onValueChanged.AddListener(OnScrollChanged);
                _filteredTrips = new List<TripVO>(TransportManager.instance.availableTrips.args.Count);
            }
            _filteredTrips.Clear();
        }

        private void AfterItemsAdded()
        {
            _layoutGroup.ElementsCount = _filteredTrips.Count;
            // Setting the previous index to -1 skips the child rotation in OnScrollChanged and
            // forces a full re-bind, even when the new first row equals the old one.
            _minIndexPrev = -1;
            _listScrollRect.content.localPosition = Vector3.zero;
            OnScrollChanged(Vector2.zero);
        }

        public void Initialize(VehicleVO filterVehicle = null)
        {
            Initialize();

            _filterVehicle = filterVehicle;

            var tripVOList = TransportManager.instance.availableTrips.args;
            foreach (var tripVO in tripVOList)
            {
                if (tripVO.disabled)
                    continue;
                // Trips are matched to the vehicle by its library item id; disabled trips are
                // always left out.
                if (filterVehicle != null && tripVO.vehicleId != filterVehicle.libraryItem.id)
                    continue;
                _filteredTrips.Add(tripVO);
            }

            AfterItemsAdded();
        }

        public void Initialize(VehicleVO vehicle, GameFieldObject gameFieldObject, RecipeNew recipe, string dynamicType, int dynamicCount)
        {
            Initialize();

            // A null vehicle or a disabled recipe leaves the list empty, so the pane shows no
            // rows.
            if (vehicle != null && recipe.Disabled == false)
            {
                var tripRecipeAdapter = Game.Facade.TransportManager.GetTripRecipeAdapter(vehicle.libraryItem, gameFieldObject, recipe, dynamicType, dynamicCount);
                _filteredTrips.Add(tripRecipeAdapter);
                _filterVehicle = vehicle;
            }

            AfterItemsAdded();
        }

        private void OnScrollChanged(Vector2 arg0)
        {
            var pos = _listScrollRect.content.localPosition;
            var height = _listScrollRect.viewport.rect.height;
            var elementHeight = _layoutGroup.ElementSize.y;

            // Example: a 500-high viewport with 100-high rows needs ceil(5)+1 = 6 row objects, the
            // extra one covering a partly visible row. A content y of 250 gives a first row of
            // floor(2.5) = 2.
            var itemsCountToShow = Mathf.CeilToInt(height / elementHeight) + 1;
            var minIndex = Math.Max(0, Mathf.FloorToInt(pos.y / elementHeight));
            if (minIndex == _minIndexPrev && height == _scrollRectHeightPrev)
                return;

            // Rotates children so child i keeps holding row minIndex + i. Moving from first row 0
            // to 2 sends the first two children to the end, and scrolling back moves children from
            // the end to the front.
            if (_minIndexPrev >= 0)
            {
                for (var i = _minIndexPrev; i < minIndex; i++)
                    _listContainer.GetChild(0).SetAsLastSibling();
                for (var i = minIndex; i < _minIndexPrev; i++)
                    _listContainer.GetChild(_listContainer.childCount - 1).SetAsFirstSibling();
            }

            _scrollRectHeightPrev = height;
            _minIndexPrev = minIndex;

            // Adds row objects only while too few exist, for example after the viewport grows;
            // existing children are never removed.
            while (itemsCountToShow > _listContainer.childCount)
            {
                var tripsWindowTripItem = Instantiate(_tripItemPrefab, _listContainer, false);
                tripsWindowTripItem.SendClick += OnSendClick;
            }

            for (var i = 0; i < _listContainer.childCount; i++)
            {
                var child = _listContainer.GetChild(i);
                var childPos = child.localPosition;
                // Each child is placed at row (i + minIndex) below the top. Rows past the end of
                // the list are hidden instead of destroyed, so they can be reused.
                child.localPosition = new Vector3(childPos.x, -(i + minIndex) * elementHeight);

                var tripItem = child.gameObject.GetComponent<TripsWindowTripItem>();
                var index = i + minIndex;
                if (index >= 0 && index < _filteredTrips.Count)
                {
                    tripItem.Initialize(_filteredTrips[index], _filterVehicle);
                    tripItem.gameObject.SetActive(true);
                }
                else
                {
                    tripItem.gameObject.SetActive(false);
                }
            }
        }

        private TripsWindowTripItem _selectedTripsWindowTripItem;

        private void OnSendClick(TripsWindowTripItem tripsWindowTripItem)
        {
            Debug.LogFormat("TripsWindow: SendClick {0} {1}", tripsWindowTripItem.Trip.vehicleId, tripsWindowTripItem.Trip.cargoId);
            // The tutorial check runs before anything else, so a blocked click neither plays a
            // sound nor changes the remembered item.
            if (Game.Facade.TargetChecker.Check(tripsWindowTripItem.Trip, TutorialArrow.TargetTypeEnum.TripItem) == false)
            {
                Game.Facade.UserInterface.ShowVignetteOnArrowObject();
                return;
            }

            _selectedTripsWindowTripItem = tripsWindowTripItem;
            BigFarmSounds.instance.playClick();
            var tripVO = tripsWindowTripItem.Trip;
            var vehicle = tripsWindowTripItem.Vehicle;

            // When the stored oil is below the trip's fuel, the refill popup opens next to the
            // cargo element instead of the trip being sent, and the running tutorial events are
            // aborted first.
            if (GameController.instance.getResourceValue("item_oil") < tripVO.fuel)
            {
                Tutorial.TutorialManager.instance.abortCurrentTutorialEvents();
                Game.Facade.UserInterface.ShowOilRefillPopUp(new RefillOilPopup.func(OilRefillClick), tripsWindowTripItem.tripsWindowTripCargo.transform);
            }
            else
            {
                GameController.instance.TrySendItemWithoutDialog(tripVO, vehicle);
            }
        }

        /// <summary>
        /// Returns false and sends nothing if the refill fails. On success it repeats the whole
        /// send for the remembered item, which checks the oil stock again.
        /// </summary>
        private bool OilRefillClick(int price, int cnt)
        {
            if (!GameController.instance.OilRefill(price, cnt))
                return false;
            if (_selectedTripsWindowTripItem != null)
                OnSendClick(_selectedTripsWindowTripItem);
           return true;
        }

        public void Refresh()
        {
            for (var i = 0; i < _listContainer.childCount; i++)
            {
                var tripItem = _listContainer.GetChild(i).GetComponent<TripsWindowTripItem>();
                if (tripItem == null)
                    continue;
                tripItem.Refresh();
            }
        }

        public void ScrollToTrip(TripVO trip)
        {
            var itemIndex = _filteredTrips.IndexOf(trip);
            // The target is the row's top clamped so the list never scrolls past its end. With
            // rows 100 high, 10 trips and a 500 viewport, trip 7 gives min(700, 500) = 500.
            // Positions are compared as whole numbers, so a position that differs by less than one
            // unit counts as already there.
            var posY = Math.Max(0f, Math.Min(itemIndex * _layoutGroup.ElementSize.y, _filteredTrips.Count * _layoutGroup.ElementSize.y - _listScrollRect.viewport.rect.height));
            if ((int)_listScrollRect.content.localPosition.y == (int)posY)
                return;
            _listScrollRect.StopMovement();
            _listScrollRect.content.localPosition = new Vector2(_listScrollRect.content.localPosition.x, posY);
            OnScrollChanged(_listScrollRect.content.localPosition);
        }

        public void showHelpArrowOn(TripVO trip, com.evvidor.bigfarm.missions.MissionRequirement requirement)
        {
            ScrollToTrip(trip);

            var itemIndex = _filteredTrips.IndexOf(trip);
            // After ScrollToTrip, child 0 holds row _minIndexPrev, so the trip's row object is at
            // its index minus that value.
            var rectTransform = (RectTransform)_listContainer.GetChild(itemIndex - _minIndexPrev);
            var vignette = requirement != null && requirement.mission.tutorial;
            // The arrow point on the row's right side is taken in the row's local space and
            // shifted by the row's distance from the top of the list before it is handed to the
            // scroll rect arrow. The vignette is shown only for tutorial missions.
            var deltaPosition = rectTransform.transform.InverseTransformPoint(TutorialArrow.GetPosition(rectTransform, TutorialArrow.RotationEnum.Right)) - new Vector3(0f, itemIndex * _layoutGroup.ElementSize.y);
            Game.Facade.UserInterface.TutorialArrow.ShowOnScrollRect(requirement, _listScrollRect, deltaPosition, TutorialArrow.TargetTypeEnum.TripItem, vignette, TutorialArrow.RotationEnum.Right, trip);
        }
    }
}
