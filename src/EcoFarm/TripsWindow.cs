/*
 * Hosts the trips, garage and collection tabs of one window and passes the window's lifecycle on
 * to the pane of whichever tab is selected. Callers first call one of the Initialize methods,
 * which reset the filter fields and then select a tab. The SelectedTab setter reads those fields
 * to set up the chosen pane, so a plain open shows trips with or without a vehicle filter, and a
 * special trip opens with the tabs hidden. Tab clicks and closing are gated by the tutorial arrow,
 * and help arrows that arrive while the window is not on top are suspended and replayed in
 * afterWindowShown. While the window is shown, a coroutine ticks the vehicles pane timers once a
 * second.
 */
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.gui;
using com.evvidor.bigfarm.missions;
using com.evvidor.bigfarm.transport;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.@field;
using System.Collections;
using UnityEngine;
using System;
using System.Linq;
using EcoFarm.Data;

namespace EcoFarm
{
    public class TripsWindow : WindowWithCloseButton, com.evvidor.windows.WindowWithActions, IRefreshable, IResetable
    {
        /// <summary>
        /// These values are compared with each tab's Type in GetTabByName, so they must match the
        /// names set on the serialized tabs.
        /// </summary>
        public const string TabTrips = "trips";
        public const string TabGarage = "garage";
        public const string TabCollection = "collection";
        [SerializeField]
        private TripsWindowTab[] _tabs;
        [SerializeField]
        private TripsWindowPaneTrips _paneTrips;
        [SerializeField]
        private TripsWindowPaneVehicles _paneVehicles;
        [SerializeField]
        private TripsWindowPaneCollection _paneCollection;
        private bool _initialized;
        private TripsWindowTab _selectedTab;
        private VehicleVO _filterVehicle;
        private GameFieldObject _gameFieldObject;
        private RecipeNew _filterRecipe;
        private string _dynamicType;
        private int _dynamicCount;
        private Coroutine _updateTimersCoroutine;

        /// <summary>
        /// Click handlers are subscribed only on the first call, so reopening the window does not
        /// make one click switch tabs twice. The filter fields are cleared on every call so that a
        /// special trip from an earlier open does not carry into a normal one.
        /// </summary>
        private void Initialize(bool tabsVisible = true)
        {
            if (!_initialized)
            {
                _initialized = true;
                Title = BigFarmTexts.TXT_TRIPS_TITLE;
                foreach (var tab in _tabs)
                {
                    tab.Click += TabOnClick;
                    tab.Selected = false;
                }
            }
            TabsVisible = tabsVisible;
            _filterVehicle = null;
            _gameFieldObject = null;
            _filterRecipe = null;
            _dynamicType = string.Empty;
            _dynamicCount = 0;
        }

        /// <summary>
        /// The filter must be set before SelectedTabName, because the SelectedTab setter
        /// initializes the trips pane from _filterVehicle. A null or empty tabName falls back to
        /// the trips tab.
        /// </summary>
        public void Initialize(string tabName = null, VehicleVO filterVehicle = null, bool tabsVisible = true)
        {
            Initialize(tabsVisible);
            _filterVehicle = filterVehicle;
            SelectedTabName = !string.IsNullOrEmpty(tabName) ? tabName : TabTrips;
        }

        /// <summary>
        /// A non-null recipe is what makes the SelectedTab setter pick the single special-trip
        /// setup of the trips pane, and the tabs stay hidden so the user cannot leave it.
        /// </summary>
        public void InitializeWithSpecialTrip(VehicleVO vehicle, GameFieldObject gameFieldObject, RecipeNew recipe, string dynamicType, int dynamicCount = 0)
        {
            Initialize(false);

            _filterVehicle = vehicle;
            _gameFieldObject = gameFieldObject;
            _filterRecipe = recipe;
            _dynamicType = dynamicType;
            _dynamicCount = dynamicCount;

            SelectedTabName = TabTrips;
        }

        /// <summary>
        /// The window may close only when the tutorial target checker accepts the close button.
        /// Otherwise the vignette is shown on the arrow's target and the close is refused.
        /// </summary>
        public override bool CanClose
        {
            get
            {
                var isArrowOnThisTarget = Game.Facade.TargetChecker.Check(TutorialArrow.TargetTypeEnum.CloseButton);
                if (!isArrowOnThisTarget)
                    Game.Facade.UserInterface.ShowVignetteOnArrowObject();
                return isArrowOnThisTarget;
            }
        }

        private bool TabsVisible
        {
            set
            {
                foreach (var tab in _tabs)
                    tab.gameObject.SetActive(value);
            }
        }

        /// <summary>
        /// A click is blocked only while the tutorial manager reports an arrow block and that arrow
        /// points at some object other than this tab.
        /// </summary>
        private bool CanPressTabButton(TripsWindowTab tripsWindowTab)
        {
            var blockedByTutorialManager = Game.Facade.TutorialManager.BlockedByTutorialArrow;
            var blockedByArrow = blockedByTutorialManager && !object.ReferenceEquals(BigFarmGUI.instance.tutorialArrow.TargetObject, tripsWindowTab);
            if (blockedByArrow)
                Game.Facade.UserInterface.ShowVignetteOnArrowObject();
            return !blockedByArrow;
        }

        private void TabOnClick(WindowTab windowTab)
        {
            var tab = windowTab as TripsWindowTab;
            BigFarmSounds.instance.playClick();
            // The click sound plays before the tutorial check, so a blocked click is still heard.
            if (CanPressTabButton(tab) == false)
                return;
            Game.Facade.TutorialManager.AbortCurrentTutorialEvents();
            SelectedTab = tab;
        }

        /// <summary>
        /// Works only when the selected tab's pane is the vehicles pane; any other pane logs a
        /// warning and nothing scrolls.
        /// </summary>
        public void ScrollToVehicle(VehicleVO vehicle)
        {
            var paneVehicles = SelectedTab.PaneComponent as TripsWindowPaneVehicles;
            if (paneVehicles == null)
            {
                Debug.LogWarning("Cannot scroll to the vehicle because the pane has incorrect type");
                return;
            }
            paneVehicles.ScrollToVehicle(vehicle);
        }

        public void ScrollToTrip(TripVO trip)
        {
            var paneTrips = SelectedTab.PaneComponent as TripsWindowPaneTrips;
            if (paneTrips == null)
            {
                Debug.LogWarning("Cannot scroll to the trip because the pane has incorrect type");
                return;
            }
            paneTrips.ScrollToTrip(trip);
        }

        public void ShowHelpArrowOnElement(VehicleVO vehicle, MissionRequirement requirement)
        {
            if (vehicle == null)
                return;

            // When another window covers this one, the arrow is stored as suspended with the
            // vehicle as its context, and afterWindowShown reads it back to call this method
            // again.
            if (!Game.Facade.WindowsManager.IsWindowOnTopAndActive(this))
            {
                Game.Facade.UserInterface.TutorialArrow.ShowSuspended(requirement, this, TutorialArrow.TargetTypeEnum.Vehicle, vehicle);
                return;
            }

            var paneVehicles = SelectedTab.PaneComponent as TripsWindowPaneVehicles;
            if (paneVehicles == null)
                return;
            paneVehicles.showHelpArrowOn(vehicle, requirement, false);
        }

        public void ShowHelpArrowOnElement(TripVO trip, MissionRequirement requirement)
        {
            if (trip == null)
                return;

            if (!Game.Facade.WindowsManager.IsWindowOnTopAndActive(this))
            {
                Game.Facade.UserInterface.TutorialArrow.ShowSuspended(requirement, this, TutorialArrow.TargetTypeEnum.TripItem, trip);
                return;
            }

            var paneVehicles = SelectedTab.PaneComponent as TripsWindowPaneTrips;
            if (paneVehicles == null)
                return;
            paneVehicles.showHelpArrowOn(trip, requirement);
        }

        public TripsWindowTab SelectedTab
        {
            get { return _selectedTab; }
            // Deselects the old tab and selects the new one, then sets the title and initializes
            // the new tab's pane according to its type. A null value, for example from a name
            // lookup that found nothing, leaves no tab selected and clears the title.
            set
            {
                if (_selectedTab != null)
                {
                    _selectedTab.Selected = false;
                }
                _selectedTab = value;
                if (_selectedTab != null)
                {
                    _selectedTab.Selected = true;
                    Title = GetTitleByTab(_selectedTab.TabType);
                    var paneComponent = _selectedTab.PaneComponent;
                    {
                        var component = paneComponent as TripsWindowPaneTrips;
                        if (component != null)
                        {
                            // Only the special-trip entry point sets _filterRecipe, so this branch
                            // builds the single adapted trip; all other opens list the available
                            // trips, filtered by vehicle if one was given.
                            if (_filterRecipe != null)
                                component.Initialize(_filterVehicle, _gameFieldObject, _filterRecipe, _dynamicType, _dynamicCount);
                            else
                                component.Initialize(_filterVehicle);
                        }
                    }

                    {
                        var component = paneComponent as TripsWindowPaneVehicles;
                        if (component != null)
                            component.Initialize();
                    }

                    {
                        var component = paneComponent as TripsWindowPaneCollection;
                        if (component != null)
                            component.Initialize();
                    }
                }
                else
                {
                    Title = string.Empty;
                }
            }
        }

        public TripsWindowTab.TabEnum SelectedTabEnum
        {
            get { return _selectedTab != null ? _selectedTab.TabType : TripsWindowTab.TabEnum.None; }
            // FirstOrDefault returns null for a tab type that is not in _tabs, which leaves no tab
            // selected.
            set { SelectedTab = GetTabByEnum(value); }
        }

        public string SelectedTabName
        {
            get { return _selectedTab != null ? _selectedTab.Type : string.Empty; }
            set { SelectedTab = GetTabByName(value); }
        }

        private string GetTitleByTab(TripsWindowTab.TabEnum tab)
        {
            switch (tab)
            {
                case TripsWindowTab.TabEnum.Trips:
                    return BigFarmTexts.TXT_TRIPS_TITLE;
                case TripsWindowTab.TabEnum.Garage:
                    return BigFarmTexts.TXT_VEHICLES_TITLE;
                case TripsWindowTab.TabEnum.Collection:
                    return BigFarmTexts.TXT_COLLECTION_TITLE;
            }

            // Any other value, such as TabEnum.None, gets the vehicles title.
            return BigFarmTexts.TXT_VEHICLES_TITLE;
        }

        private TripsWindowTab GetTabByEnum(TripsWindowTab.TabEnum tabType)
        {
            return _tabs.FirstOrDefault(tab => tab.TabType == tabType);
        }

        private TripsWindowTab GetTabByName(string tabName)
        {
            return _tabs.FirstOrDefault(tab => tab.Type == tabName);
        }

        public void beforeWindowShown()
        {
            // Suspends the tutorial arrow while the window opens; afterWindowShown either replays
            // it on a pane element or lets it update its suspended state.
            Game.Facade.UserInterface.TutorialArrow.Suspended = true;
        }

        public void afterWindowShown()
        {
            Refresh();

            // The null check keeps a second show from starting a second ticking loop;
            // beforeWindowHidden and ResetCoroutine clear the field so a later show can start it
            // again.
            if (_updateTimersCoroutine == null)
            {
                _updateTimersCoroutine = StartCoroutine(UpdateTimersCoroutine());
            }

            var tutorialArrow = Game.Facade.UserInterface.TutorialArrow;
            // A suspended arrow whose target type is a vehicle or a trip item is moved onto that
            // element in the current pane; with any other target type it only refreshes its
            // suspended state.
            if (tutorialArrow.Mode == TutorialArrow.ModeEnum.Suspended && tutorialArrow.TargetType == TutorialArrow.TargetTypeEnum.Vehicle)
                ShowHelpArrowOnElement((VehicleVO)tutorialArrow.ContextObject, tutorialArrow.Requirement);
            else if (tutorialArrow.Mode == TutorialArrow.ModeEnum.Suspended && tutorialArrow.TargetType == TutorialArrow.TargetTypeEnum.TripItem)
                ShowHelpArrowOnElement((TripVO)tutorialArrow.ContextObject, tutorialArrow.Requirement);
            else
                Game.Facade.UserInterface.TutorialArrow.UpdateSuspended();
        }

        public void beforeWindowHidden()
        {
            if (_updateTimersCoroutine != null)
            {
                StopCoroutine(_updateTimersCoroutine);
                _updateTimersCoroutine = null;
            }
        }

        /// <summary>
        /// Runs until it is stopped and ticks only when the selected pane is the vehicles pane.
        /// Other tabs keep the loop running but do nothing each second.
        /// </summary>
        private IEnumerator UpdateTimersCoroutine()
        {
            while (true)
            {
                if (SelectedTab != null)
                {
                    var pane = SelectedTab.PaneComponent as TripsWindowPaneVehicles;
                    if (pane != null)
                        pane.UpdateTimers();
                }
                yield return new WaitForSeconds(1f);
            }
        }

        public void afterWindowHidden()
        {
            Game.Facade.UserInterface.TutorialArrow.UpdateSuspended();
        }

        public void onFaderClick()
        {
        }

        /// <summary>
        /// Forwards the refresh only to panes that implement IRefreshable.
        /// </summary>
        public void Refresh()
        {
            var paneComponent = _selectedTab.PaneComponent;
            if (paneComponent != null && paneComponent is IRefreshable)
                (paneComponent as IRefreshable).Refresh();
        }

        public void ResetCoroutine()
        {
            if (_updateTimersCoroutine != null)
            {
                StopCoroutine(_updateTimersCoroutine);
                _updateTimersCoroutine = null;
            }
        }
    }
}
