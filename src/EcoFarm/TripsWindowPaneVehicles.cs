/*
 * Shows the vehicle list as a recycled scrolling list: only enough row objects to cover the
 * viewport are kept, and they are rebound as the list scrolls. Initialize rebuilds the filtered
 * vehicle list from the transport manager, sets the layout's element count, returns the content to
 * the top and forces a first layout pass through OnScrollChanged. OnScrollChanged works out the
 * first visible index from the scroll offset and reorders the existing rows. It then places each
 * row at its absolute height and binds it to the vehicle at that index, or hides it.
 * ScrollToVehicle, showHelpArrowOn and UpdateTimers all rely on _minIndexPrev, which maps child k
 * to vehicle index k + _minIndexPrev.
 */
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.gui;
using com.evvidor.bigfarm.missions;
using com.evvidor.bigfarm.transport;
using EcoFarm.Core;
using EcoFarm.Game;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm
{
    public class TripsWindowPaneVehicles : WindowTabPane
    {
        [SerializeField]
        private TripsWindowVehicleItem _vehicleItemPrefab;
        [SerializeField]
        private ScrollRect _listScrollRect;
        [SerializeField]
        private Transform _listContainer;
        [SerializeField]
        private Transform _cacheContainer;
        [SerializeField]
        private CustomLayoutGroup _layoutGroup;
        private Cache<TripsWindowVehicleItem> _vehicleItemsCache;
        private VehicleVO filterVehicle;
        private List<VehicleVO> _filteredVehicles;
        private VehicleVO _activeVehicle;
        /// <summary>
        /// Viewport height and first visible index from the last layout pass; together they let
        /// OnScrollChanged skip work when neither has changed.
        /// </summary>
        private float _scrollRectHeightPrev;
        /// <summary>
        /// A value of -1 means no rows have been arranged yet, so the reordering step is skipped.
        /// </summary>
        private int _minIndexPrev;

        public void Initialize()
        {
            // The setup runs only on the first call, so repeated Initialize calls do not add the
            // scroll listener more than once.
            if (_vehicleItemsCache == null)
            {
                _vehicleItemsCache = new Cache<TripsWindowVehicleItem>(_vehicleItemPrefab, _cacheContainer, false, false);
                _listScrollRect.onValueChanged.AddListener(OnScrollChanged);
                _filteredVehicles = new List<VehicleVO>(TransportManager.instance.vehicles.args.Count);
            }
            _vehicleItemsCache.ReturnToCacheAll();
            _filteredVehicles.Clear();
            List<VehicleVO> args = TransportManager.instance.vehicles.args;
            foreach (VehicleVO vehicle in args)
            {
                // Special vehicles in state 0 are left out of the list; every other vehicle is
                // kept in transport manager order.
                if (vehicle.IsSpecial && vehicle.state == 0)
                {
                    continue;
                }
                _filteredVehicles.Add(vehicle);
            }
            _layoutGroup.ElementsCount = _filteredVehicles.Count;
            // Resetting to -1 makes the early-return check in OnScrollChanged fail, so the rows
            // are rebound to the new list even if the index is still 0.
            _minIndexPrev = -1;
            _listScrollRect.content.localPosition = Vector3.zero;
            OnScrollChanged(Vector2.zero);
        }

        private void OnScrollChanged(Vector2 arg0)
        {
            Vector3 localPosition = _listScrollRect.content.localPosition;
            float value;
            float y;
            value = _listScrollRect.viewport.rect.height;
            Vector3 sizeDelta;
            sizeDelta = _layoutGroup.ElementSize;
            y = sizeDelta.y;
            // Rows needed are the viewport height divided by the row height, rounded up, plus one
            // for a partly visible row; e.g. 500 / 120 = 4.17, so 5 + 1 = 6 rows.
            int num = Mathf.CeilToInt(value / y) + 1;
            // First visible index from the content offset, e.g. y 250 with rows of 120 gives
            // floor(2.08) = 2; overscroll above the top gives a negative y, which is clamped to 0.
            int num2 = Math.Max(0, Mathf.FloorToInt(localPosition.y / y));
            if (num2 == _minIndexPrev && value == _scrollRectHeightPrev)
            {
                return;
            }
            if (_minIndexPrev >= 0)
            {
                // When scrolling down by n rows, the first n children move to the end; when
                // scrolling up, the last ones move to the front, so rows already showing a vehicle
                // keep their place in the order.
                for (int i = _minIndexPrev; i < num2; i++)
                {
                    _listContainer.GetChild(0).SetAsLastSibling();
                }
                for (int j = num2; j < _minIndexPrev; j++)
                {
                    _listContainer.GetChild(_listContainer.childCount - 1).SetAsFirstSibling();
                }
            }
            _scrollRectHeightPrev = value;
            _minIndexPrev = num2;
            // Rows are only added here, never removed, so a later smaller viewport keeps the extra
            // rows, and they are bound or hidden like the rest.
            while (num > _listContainer.childCount)
            {
                TripsWindowVehicleItem tripsWindowVehicleItem = UnityEngine.Object.Instantiate<TripsWindowVehicleItem>(_vehicleItemPrefab, _listContainer, false);
            }
            for (int k = 0; k < _listContainer.childCount; k++)
            {
                Transform child = _listContainer.GetChild(k);
                Vector3 localPosition2 = child.localPosition;
                // Each row sits at -(index × row height), e.g. child 0 with first index 2 and rows
                // of 120 goes to y = -240.
                child.localPosition = new Vector3(localPosition2.x, (float)(-(k + num2)) * y);
                TripsWindowVehicleItem component = child.gameObject.GetComponent<TripsWindowVehicleItem>();
                int num3 = k + num2;
                // Rows past the end of the list, such as in a list shorter than the viewport, are
                // hidden.
                if (num3 >= 0 && num3 < _filteredVehicles.Count)
                {
                    component.Initialize(_filteredVehicles[num3]);
                    component.gameObject.SetActive(true);
                }
                else
                {
                    component.gameObject.SetActive(false);
                }
            }
        }

        public void ScrollToVehicle(VehicleVO vehicle)
        {
            // IndexOf gives -1 for a vehicle not in the filtered list, which yields a negative
            // target that the clamp below turns into the top of the list.
            int num = _filteredVehicles.IndexOf(vehicle);
            // The target offset is index × row height, clamped so the last page stays filled; e.g.
            // 10 rows of 120 with a 500 viewport cap at 700, so index 8 (960) scrolls to 700.
            float num2 = Math.Max(0f, Math.Min((float)num * _layoutGroup.ElementSize.y, (float)_filteredVehicles.Count * _layoutGroup.ElementSize.y - _listScrollRect.viewport.rect.height));
            {
                // Positions are compared as truncated integers, so a sub-pixel difference counts
                // as already there.
                if ((int)_listScrollRect.content.localPosition.y == (int)num2)
                {
                    return;
                }
                // Stopping the scroll's inertia keeps it from drifting away from the position set
                // on the next line.
                _listScrollRect.StopMovement();
                _listScrollRect.content.localPosition = new Vector2(_listScrollRect.content.localPosition.x, num2);
                // Calling the handler directly rebinds the rows to the new offset straight away.
                OnScrollChanged(_listScrollRect.content.localPosition);
            }
        }

        /// <summary>
        /// The arrow points at a row's button, so the list is scrolled first; the child lookup
        /// below needs the _minIndexPrev that this scroll sets.
        /// </summary>
        public void showHelpArrowOn(VehicleVO vehicle, MissionRequirement requirement, bool useReal=false)
        {
            ScrollToVehicle(vehicle);
            bool tutorial = (requirement != null) && requirement.mission.tutorial;
            int num = _filteredVehicles.IndexOf(vehicle);
            Transform child = _listContainer.GetChild(num - _minIndexPrev);

            TripsWindowVehicleItem component = child.GetComponent<TripsWindowVehicleItem>();
            if (component == null)
            {
                return;
            }

            TutorialArrow.TargetTypeEnum type = TutorialArrow.TargetTypeEnum.Vehicle;
            // For vehicles in state 1 or 10, the arrow targets a speed-up button, the money one
            // when useReal is set and the oil one otherwise.
            if (vehicle.state == 1 || vehicle.state == 10)
            {
                type = (useReal) ? TutorialArrow.TargetTypeEnum.SpeedupForMoneyButton : TutorialArrow.TargetTypeEnum.SpeedupForOilButton;
            }
            Transform buttonForHelp = component.GetButtonForHelp(useReal);
            if (buttonForHelp == null)
            {
                return;
            }
            RectTransform targetRect = buttonForHelp as RectTransform;
            // The arrow point is converted into the row's local space, then shifted down by index
            // × row height (e.g. index 3, rows of 120 gives -360), which adds the row's own offset
            // in the list.
            Vector3 position = child.transform.InverseTransformPoint(TutorialArrow.GetPosition(targetRect, TutorialArrow.RotationEnum.Right) ) - new Vector3(0f, (float)(num * _layoutGroup.ElementSize.y));
            Facade.UserInterface.TutorialArrow.ShowOnScrollRect(requirement, _listScrollRect, position, type, tutorial, TutorialArrow.RotationEnum.Right, vehicle);
        }

        /// <summary>
        /// Only active rows are refreshed, so hidden rows past the end of the list are skipped.
        /// </summary>
        public void UpdateTimers()
        {
            for (int i = 0; i < _listContainer.childCount; i++)
            {
                Transform child = _listContainer.GetChild(i);
                if (!child.gameObject.activeSelf)
                {
                    continue;
                }
                TripsWindowVehicleItem component = child.GetComponent<TripsWindowVehicleItem>();
                if (component == null)
                {
                    continue;
                }
                component.Refresh();
            }
        }
    }
}
