/*
 * Runs the home screen's heads-up display. It writes coins, real currency, level, experience and
 * oil into text and slider widgets, shows one of four mode panels, and turns button presses into
 * C# events that other code subscribes to. Other code pushes values in through the setters and
 * Update methods, and OnGameInitialized fills all of them at once from GameController. The mission
 * handlers share _smallHelpArrow and the HUD Animator to highlight the missions button, and
 * OnMissionsClick clears both. A click on the experience bar starts a timed state machine in
 * coroutines, and normal experience updates are held back until it ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.missions;
using com.evvidor.utils;
using EcoFarm.Core;

namespace EcoFarm
{
    public class HomeHud : MonoBehaviour, IHomeHud
    {
        #region Header elements

        [SerializeField] private Text _coinsText;
        [SerializeField] private Text _realText;

        [SerializeField] private Text _levelText;
        [Space(10)]
        [SerializeField] private Text _experienceText;
        [SerializeField] private Slider _experienceSlider;

        [Space(10)]
        [SerializeField] private Text _oilText;
        [SerializeField] private Text _oilTimerText;
        [SerializeField] private GameObject _oilTimer;
        [SerializeField] private GameObject _oilInfinitySign;

        [Space(10)]
        [SerializeField] private Text _buildHelpText;

        [SerializeField] private Badge _missionsBadge;
        [SerializeField] private Badge _shopBadge;

        [Header("Hud modes")]
        [SerializeField] private HomeHudSelect _buildModeSelect;
        [SerializeField] private HomeHudBuild _buildMode;
        [SerializeField] private HomeHudBuildRoad _buildModeRoad;
        [SerializeField] private GameObject _useMode;

        #endregion

        #region Hud elements

        /// <summary>
        /// Of these anchors, only MissionsButton is read in this class: it places the mission
        /// highlight effects, the progress counter and the help arrow.
        /// </summary>
        [Header("Gui Icons (for flying bonuses)")]
        [SerializeField]
        public Transform XpIcon;

        [SerializeField]
        public Transform CoinIcon;

        [SerializeField]
        public Transform OilIcon;

        [SerializeField]
        public Transform RealIcon;

        [SerializeField]
        public Transform ShopButton;
        [SerializeField]
        public Transform MissionsButton;
        [SerializeField]
        public Transform InventoryButton;
        [SerializeField]
        public Transform RoadsButton;
        [SerializeField]
        public Transform FriendsButton;
        [SerializeField]
        private Transform _missionButtonHilighter;

        [SerializeField]
        private TripTimer _tripTimer;


        public event Action ShopClick;
        public event Action SettingsClick;
        public event Action MissionsClick;
        public event Action TripsClick;
        public event Action EditClick;
        public event Action FriendsClick;
        public event Action BankClick;
        public event Action FuelClick;
        public event Action RoadsClick;
        public event Action InventoryClick;
        public event Action MoveToWarehouseClick;
        public event Action DestroyClick;
        public event Action ConfirmBuildClick;
        public event Action CancelBuildClick;
        #endregion

        /// <summary>
        /// Bounds of the current level band, taken from EXPERIENCE_TABLE when UpdateExperience is
        /// called with updateMinAndMax true. The slider fill is measured between them.
        /// </summary>
        private int _experienceMin;
        private int _experienceMax;

        private ModeEnum _mode;
        /// <summary>
        /// Setting Mode refreshes the panels at once. Start also calls UpdateHudMode, so the
        /// default value Use takes effect even if Mode is never assigned.
        /// </summary>
        public ModeEnum Mode
        {
            get { return _mode; }
            set
            {
                _mode = value;
                UpdateHudMode();
            }
        }

        private bool _hudEnabled;
        /// <summary>
        /// Setting HudEnabled makes every cached button interactable or not. Before Awake, _buttons
        /// is null and the call does nothing, but Start applies the stored value again. The field
        /// starts false, so the buttons stay inert until something sets HudEnabled to true.
        /// </summary>
        public bool HudEnabled
        {
            get { return _hudEnabled; }
            set
            {
                _hudEnabled = value;
                UpdateButtonsState();
            }
        }

        private int _oilCurrent;
        private int _oilMax;
        private int _nextOilSecondsLeft;

        private bool _freeOilMode;
        /// <summary>
        /// When true, the oil panel hides the numeric text and shows the infinity sign in its
        /// place.
        /// </summary>
        public bool FreeOilMode {
            get { return _freeOilMode; }
            set
            {
                _freeOilMode = value;
                UpdateOilPanel();
            }
        }

        public HomeHudBuild HomeHudBuild
        {
            get
            {
                return _buildMode;
            }
        }

        public HomeHudBuildRoad HomeHudBuildRoad
        {
            get
            {
                return _buildModeRoad;
            }
        }
		public HomeHudSelect HomeHudSelect
        {
            get
            {
                return _buildModeSelect;
            }
        }

        public enum ModeEnum
        {
            Use,
            BuildSelect,
            Build,
            BuildRoad
        }
        
        [SerializeField]
        private MissionProgressBadge _missionProgressBadge;
        
        /// <summary>
        /// Filled once in Awake with GetComponentsInChildren, which skips children that are
        /// inactive at that moment. Buttons in panels that are disabled then are not toggled by
        /// HudEnabled.
        /// </summary>
        private UnityEngine.UI.Button[] _buttons;

        /// <summary>
        /// Set to true when a mission handler shows the highlight, and set back to false by
        /// OnMissionsClick.
        /// </summary>
        private bool _activeNotification;
        /// <summary>
        /// Set to true when a mission pre-completes while the HUD is outside Use mode, and cleared
        /// once the highlight is actually shown.
        /// </summary>
        private bool _needHilightMissionUpdate;

        /// <summary>
        /// Pooled arrow taken from EffectFactory. Outside Use mode each mission handler returns it
        /// to the cache and nulls it, and in Use mode an existing arrow is reused instead of taking
        /// a new one.
        /// </summary>
        private SmallHelpArrow _smallHelpArrow;
        
        void Awake()
        {
            _buttons = this.gameObject.GetComponentsInChildren<Button>();
            _needHilightMissionUpdate = false;
        }

        void Start()
        {
            UpdateButtonsState();
            UpdateHudMode();
            // The trip timer stays hidden until ShowTripTimer receives a vehicle with time left.
            _tripTimer.gameObject.SetActive(false);
        }

        private void UpdateButtonsState() {
            if (_buttons == null) return;
            foreach (Button button in _buttons)
                {
                    button.interactable = _hudEnabled;
                }
        }

        private void UpdateHudMode() {
            // Exactly one of the four panels is active, the one matching Mode.
            _buildModeSelect.gameObject.SetActive(this.Mode == ModeEnum.BuildSelect);
            _buildMode.gameObject.SetActive(this.Mode == ModeEnum.Build);
            _useMode.SetActive(this.Mode == ModeEnum.Use);
            _buildModeRoad.gameObject.SetActive(this.Mode == ModeEnum.BuildRoad);
            // The help arrow is only hidden here, not returned to the cache, so it keeps its
            // target and can reappear when Use mode comes back.
            if (_smallHelpArrow != null)
            {
                _smallHelpArrow.gameObject.SetActive(this.Mode == ModeEnum.Use);
            }
            if (this.Mode == ModeEnum.Use && _smallHelpArrow != null && gameObject.activeSelf && this.Mode == ModeEnum.Build)
            {
                _buildMode.ShowAnimation();
            }
        }
		
        public long Coins {
            set {
                _coinsText.text = value.ToString();
            }
        }

        public long Real
        {
            set
            {
                _realText.text = value.ToString();
            }
        }

        
        public int Level {
            set {
                _levelText.text = value.ToString();
            }
        }
        
        private enum ExperienceStates
        {
            STATE_NONE,
            STATE_START,
            STATE_WAIT,
            STATE_STOP
        };
        
        /// <summary>
        /// With updateMinAndMax true, finds the first table entry above value and uses it and the
        /// entry before it as the band. For a table starting 0, 100, 250 and value 180: i=1 fails
        /// (180&lt;100 is false), i=2 breaks with min 100 and max 250, and the slider becomes
        /// (180-100)/150, about 0.53. If no entry is above value, min stays 0 and max equals value,
        /// so the slider is full.
        /// </summary>
        public void UpdateExperience(int value, bool updateMinAndMax) {
            if (updateMinAndMax)
            {
                int min = 0;
                int max = value;

                for (int i = 1; i < BigFarmGlobals.EXPERIENCE_TABLE.Length; ++i)
                {
                    if (value < BigFarmGlobals.EXPERIENCE_TABLE[i])
                    {
                        min = BigFarmGlobals.EXPERIENCE_TABLE[i - 1];
                        max = BigFarmGlobals.EXPERIENCE_TABLE[i];
                        break;
                    }
                }

                _experienceMin = min;
                _experienceMax = max;
            }

            // While the experience panel sequence runs, the text and slider keep showing the band
            // maximum. The new bounds are still stored above, so the STATE_STOP refresh uses them.
            if (ExperienceState != ExperienceStates.STATE_NONE) return;

            _experienceText.text = value.ToString();
            // Clamp keeps the fill between 0 and 1 even if value falls outside the stored band.
            _experienceSlider.value = Mathf.Clamp(((float)value - (float)_experienceMin) / (_experienceMax - _experienceMin), 0, 1);
        }
        
        public void UpdatePopulation(int value, int max) {
        }
        
        public void UpdateEnergy(int value, int max) {
        }
        
        /// <summary>
        /// Stores the oil values before redrawing, so that a later FreeOilMode change redraws with
        /// the same numbers.
        /// </summary>
        public void UpdateOil(int value, int max, int secondsLeft) {
            _oilCurrent = value;
            _oilMax = max;
            _nextOilSecondsLeft = secondsLeft;
            UpdateOilPanel();
        }

        private void UpdateOilPanel()
        {
            // For example, 3 of 5 shows "3/5" with the countdown visible, and 5 of 5 hides the
            // countdown. The infinity sign and the numeric text are always in opposite states.
            _oilText.text = String.Format("{0}/{1}", _oilCurrent.ToString(), _oilMax.ToString());
            _oilTimerText.text = Utils.secondsLeftToHuman_MM_SS(_nextOilSecondsLeft);
            _oilTimer.SetActive(_oilCurrent < _oilMax);
            _oilInfinitySign.SetActive(_freeOilMode);
            _oilText.gameObject.SetActive(!_freeOilMode);
        }

        public void UpdateMissionsBadge(string value) {
            this._missionsBadge.Value = value;
        }

        public void UpdateShopBadge(string value) {
            _shopBadge.Value = value;
        }

        public void SetUseMode() {
            this.Mode = ModeEnum.Use;
        }

        public void SetBuildSelectMode() {
            this.Mode = ModeEnum.BuildSelect;
        }
        
        public void SetBuildMode() {
            this.Mode = ModeEnum.Build;
        }
        
        public void SetBuildRoadMode() {
            this.Mode = ModeEnum.BuildRoad;
        }

        /// <summary>
        /// Fills every header value from GameController using its resource keys. The oil countdown
        /// starts at 0 seconds and both badges start as empty strings.
        /// </summary>
        public void OnGameInitialized() {
            var game = GameController.instance;
            this.Coins = game.getResourceValue("item_coin");
            this.Real = game.getResourceValue("item_money");
            this.Level = game.playerSelf.level;
            this.UpdateExperience(game.getResourceValue("item_experience"), true);
            var oil = game.getResourceValue("item_oil");
            var oilMax = (int)game.OilRefiller.MaxValue;
            this.UpdateOil(oil, oilMax, 0);
            this.UpdateMissionsBadge(string.Empty);
            this.UpdateShopBadge(string.Empty);
        }

        /// <summary>
        /// The progress badge is shown even when the HUD object is inactive, but only when the
        /// tutorial arrow is hidden, the player is above level 2 and the mission does not hide its
        /// icon. The checks after that stop early: inactive HUD, then not in Use mode (the arrow is
        /// released and a pending highlight recorded), then level below 3, then experience below
        /// 150.
        /// </summary>
        public void OnMissionPreComplete(Mission mission)
        {
            if (!Game.Facade.UserInterface.TutorialArrow.gameObject.activeSelf &&
                GameController.instance.playerSelf.level > 2 && !mission.hideIcon)
            {
                _missionProgressBadge.Show(mission.title, mission);
            }
            
            if (!gameObject.activeSelf)
            {
                return;
            }
            
            if (this.Mode != ModeEnum.Use)
            {
                if (_smallHelpArrow != null)
                {
                    Core.Singleton<EffectFactory>.Instance.ReturnToCache(_smallHelpArrow);
                }
                _smallHelpArrow = null;
                _needHilightMissionUpdate = true;
                return;
            }
            
            if (GameController.instance.playerSelf.level < 3)
            {
                return;
            }
            
            _missionButtonHilighter.gameObject.SetActive(true);
            
            EffectFactoryItem effect = Core.Singleton<EffectFactory>.Instance.Like;
            // The effect is parented with worldPositionStays false, then given a world position,
            // so it lands exactly on the missions button.
            effect.transform.SetParent(transform, false);
            effect.transform.position = MissionsButton.transform.position;
            effect.GetComponent<Animator>().SetTrigger("Show");

            if (GameController.instance.playerSelf.experience < 150)
            {
                return;
            }

            // The Animator is enabled again here because OnMissionsClick disables it.
            this.GetComponent<Animator>().enabled = true;
            this.GetComponent<Animator>().SetTrigger("MissionsHilight");

            if (_smallHelpArrow == null)
            {
                _smallHelpArrow = Core.Singleton<EffectFactory>.Instance.SmallHelpArrow;
            }
            // The arrow is reactivated because UpdateHudMode may have hidden it while the HUD was
            // outside Use mode.
            _smallHelpArrow.gameObject.SetActive(true);
            _smallHelpArrow.transform.SetParent(transform, false);
            _smallHelpArrow._targetObject = MissionsButton.transform;
            _smallHelpArrow.GetComponent<Animator>().SetTrigger("Start");

            _activeNotification = true;
            _needHilightMissionUpdate = false;
        }

        /// <summary>
        /// Unlike OnMissionPreComplete, this handler does not check whether the HUD object is
        /// active. It shows the progress counter before the level and experience checks, and it
        /// turns on the highlighter only after both checks pass.
        /// </summary>
        public void OnMissionProgress(Mission mission)
        {
            if (!Game.Facade.UserInterface.TutorialArrow.gameObject.activeSelf &&
                GameController.instance.playerSelf.level > 2 && !mission.hideIcon)
            {
                _missionProgressBadge.Show(mission.LastCompletedRequirementText, mission);                
            }
            
            if (this.Mode != ModeEnum.Use)
            {
                if (_smallHelpArrow != null)
                {
                    Core.Singleton<EffectFactory>.Instance.ReturnToCache(_smallHelpArrow);
                }
                _smallHelpArrow = null;
                return;
            }

            ProgressCounter progressCounter =
                Core.Singleton<EffectFactory>.Instance.ProgressCounter;
            // The 50-unit offset is multiplied by the canvas scale factor, so the gap stays the
            // same in reference units. With scaleFactor 2, the counter sits 100 pixels below the
            // button.
            float scaleFactor = Game.Facade.UserInterface.GetComponent<Canvas>().scaleFactor;
            progressCounter.transform.SetParent(transform, false);
            progressCounter.transform.position = new Vector3(MissionsButton.transform.position.x, MissionsButton.transform.position.y - 50 * scaleFactor);
            progressCounter.ShowProgress(mission.getProgressString());
            if (GameController.instance.playerSelf.level < 3)
            {
                return;
            }

            if (GameController.instance.playerSelf.experience < 150)
            {
                return;
            }
            
            _missionButtonHilighter.gameObject.SetActive(true);
            
            this.GetComponent<Animator>().enabled = true;
            this.GetComponent<Animator>().SetTrigger("MissionsHilight");

            if (_smallHelpArrow == null)
            {
                _smallHelpArrow = Core.Singleton<EffectFactory>.Instance.SmallHelpArrow;
            }
            _smallHelpArrow.gameObject.SetActive(true);
            _smallHelpArrow.transform.SetParent(transform, false);
            _smallHelpArrow._targetObject = MissionsButton.transform;
            _smallHelpArrow.GetComponent<Animator>().SetTrigger("Start");

            _activeNotification = true;
            
            // Only the mission with this id also plays the MissionsPop trigger.
            if (mission.id == "t009_v2")
            {
                this.GetComponent<Animator>().SetTrigger("MissionsPop");
            }
        }

        /// <summary>
        /// Uses the same gating as OnMissionPreComplete but shows no badge and no Like effect, only
        /// the highlighter, the Animator trigger and the help arrow.
        /// </summary>
        public void OnMissionStarted()
        {
            if (!gameObject.activeSelf)
            {
                return;
            }
            
            if (this.Mode != ModeEnum.Use)
            {
                if (_smallHelpArrow != null)
                {
                    Core.Singleton<EffectFactory>.Instance.ReturnToCache(_smallHelpArrow);
                }
                _smallHelpArrow = null;
                return;
            }
            
            if (GameController.instance.playerSelf.level < 3)
            {
                return;
            }

            if (GameController.instance.playerSelf.experience < 150)
            {
                return;
            }
            
            _missionButtonHilighter.gameObject.SetActive(true);

            this.GetComponent<Animator>().enabled = true;
            this.GetComponent<Animator>().SetTrigger("MissionsHilight");

            if (_smallHelpArrow == null)
            {
                _smallHelpArrow = Core.Singleton<EffectFactory>.Instance.SmallHelpArrow;
            }
            _smallHelpArrow.gameObject.SetActive(true);
            _smallHelpArrow.transform.SetParent(transform, false);
            _smallHelpArrow._targetObject = MissionsButton.transform;
            _smallHelpArrow.GetComponent<Animator>().SetTrigger("Start");

            _activeNotification = true;
        }

        public void ShowMissionsButtonPopupEffeft()
        {
            this.GetComponent<Animator>().SetTrigger("MissionsPop");
        }

        public void Show()
        {
            this.gameObject.SetActive(true);
        }

        /// <summary>
        /// ClearExperience runs first. If the HUD were deactivated mid-sequence, ExperienceState
        /// would stay non-NONE and UpdateExperience would stop refreshing the bar.
        /// </summary>
        public void Hide()
        {
            ClearExperience();
            this.gameObject.SetActive(false);
        }

        /// <summary>
        /// ExperienceState defaults to STATE_NONE. ExperienceCoroutine keeps the running enumerator
        /// so that StopCoroutine can stop that exact instance.
        /// </summary>
        ExperienceStates ExperienceState;
        IEnumerator ExperienceCoroutine;

        /// <summary>
        /// The first click opens the panel and starts the timed sequence. A click while it runs
        /// jumps straight to STATE_STOP and closes the panel, and 0.5 seconds later
        /// CancelUpdateExperience runs the STOP step to return to STATE_NONE.
        /// </summary>
        public void OnExperienceClick()
        {
            if (ExperienceState == ExperienceStates.STATE_NONE)
            {
                ExperienceState = ExperienceStates.STATE_START;
                // GameObject.Find needs an active object named "Experience" that has an Animator,
                // or this line throws.
                GameObject.Find("Experience").GetComponent<Animator>().SetTrigger("ExperienceOpen");
                ExperienceCoroutine = UpdateExperience();
                StartCoroutine(ExperienceCoroutine);
            } 
            else
            {
                ExperienceState = ExperienceStates.STATE_STOP;
                StopCoroutine(ExperienceCoroutine);
                GameObject.Find("Experience").GetComponent<Animator>().SetTrigger("ExperienceClose");
                StartCoroutine(CancelUpdateExperience());
            }
        }

        /// <summary>
        /// Each call moves one step: START shows the band maximum and a full slider and goes to
        /// WAIT, WAIT plays the close trigger and goes to STOP, and STOP returns to NONE and
        /// restores the real experience value.
        /// </summary>
        private void UpdateExperienceState()
        {
            if (ExperienceState == ExperienceStates.STATE_START)
            {
                _experienceText.text = _experienceMax.ToString();
                _experienceSlider.value = 1;
                ExperienceState = ExperienceStates.STATE_WAIT;
            } else if (ExperienceState == ExperienceStates.STATE_WAIT)
            {
                GameObject.Find("Experience").GetComponent<Animator>().SetTrigger("ExperienceClose");
                ExperienceState = ExperienceStates.STATE_STOP;
            } else if (ExperienceState == ExperienceStates.STATE_STOP)
            {
                // The state must be NONE before UpdateExperience is called, or its guard would
                // skip the redraw.
                ExperienceState = ExperienceStates.STATE_NONE;
                UpdateExperience(GameController.instance.getResourceValue("item_experience"), true);
                StopCoroutine(ExperienceCoroutine);
            }
        }

        /// <summary>
        /// Timeline of the sequence: full bar after 0.5 seconds, close after 4 more seconds, and
        /// the real value restored 0.5 seconds later, about 5 seconds in total.
        /// </summary>
        IEnumerator UpdateExperience()
        {
            yield return new WaitForSeconds(0.5f);
            UpdateExperienceState();
            yield return new WaitForSeconds(4f);
            UpdateExperienceState();
            yield return new WaitForSeconds(0.5f);
            UpdateExperienceState();
        }

        IEnumerator CancelUpdateExperience()
        {
            yield return new WaitForSeconds(0.5f);
            UpdateExperienceState();
        }

        /// <summary>
        /// Besides resetting the state, this sets the Left, Center and Right images under the
        /// slider fill back to white. Transform.Find returns null if any of those children is
        /// missing, and the GetComponent call then throws.
        /// </summary>
        public void ClearExperience()
        {
            if (ExperienceState != ExperienceStates.STATE_NONE)
            {
                StopCoroutine(ExperienceCoroutine);
                ExperienceState = ExperienceStates.STATE_NONE;
                UpdateExperience(GameController.instance.getResourceValue("item_experience"), true);
                _experienceSlider.fillRect.gameObject.transform.Find("Left").gameObject.GetComponent<Image>().color = Color.white;
                _experienceSlider.fillRect.gameObject.transform.Find("Center").gameObject.GetComponent<Image>().color = Color.white;
                _experienceSlider.fillRect.gameObject.transform.Find("Right").gameObject.GetComponent<Image>().color = Color.white;
            }
        }

        /// <summary>
        /// Each click handler checks its event for null because an event with no subscribers is
        /// null and invoking it would throw.
        /// </summary>
        public void OnShopClick()
        {
            if (ShopClick != null)
                ShopClick();
        }

        public void OnSettingsClick()
        {
            if (SettingsClick != null)
                SettingsClick();
        }

        /// <summary>
        /// Clears all highlight state before raising the event. Disabling the whole HUD Animator
        /// stops the highlight animation, which is why the mission handlers enable it again.
        /// </summary>
        public void OnMissionsClick() {
            _activeNotification = false;
            
            this.GetComponent<Animator>().enabled = false;
            _missionButtonHilighter.gameObject.SetActive(false);
            
            if (_smallHelpArrow != null)
            {
                Core.Singleton<EffectFactory>.Instance.ReturnToCache(_smallHelpArrow);
                _smallHelpArrow = null;
            }

            if (MissionsClick != null)
                MissionsClick();
        }

        public void OnTripsClick() {
            if (TripsClick != null) {
                TripsClick();
            }
        }

        public void OnEditClick() {
            if (EditClick != null) {
                EditClick();
            }
        }

        public void OnFriendsClick() {
            if (FriendsClick != null) {
                FriendsClick();
            }
        }

        public void OnBankClick() {
            if (BankClick != null) {
                BankClick();
            }
        }

        public void OnFuelClick() {
            if (FuelClick != null) {
                FuelClick();
            }
        }

        public void OnRoadsClick() {
            if (RoadsClick != null)
            {
                RoadsClick();
            }
        }

        public void OnDestroyClick() {
            if (DestroyClick != null) {
                DestroyClick();
            }
        }
        
        public void OnMoveToWarehouseClick() {
            if (MoveToWarehouseClick != null) {
                MoveToWarehouseClick();
            }
        }

        public void OnConfirmBuildClick() {
            if (ConfirmBuildClick != null) {
                ConfirmBuildClick();
            }
        }

        public void OnCancelBuildClick() {
            if (CancelBuildClick != null) {
                CancelBuildClick();
            }
        }

        public void OnInventoryClick() {
            if (InventoryClick != null) {
                InventoryClick();
            }
        }

        /// <summary>
        /// Accepts any object. The timer is shown only for a VehicleVO whose timeLeft is greater
        /// than 0, and null or any other value hides it.
        /// </summary>
        public void ShowTripTimer(object vehicle)
        {
            if ((vehicle != null) && (vehicle is com.evvidor.bigfarm.transport.VehicleVO) && (vehicle as com.evvidor.bigfarm.transport.VehicleVO).timeLeft > 0)
            {
                _tripTimer.gameObject.SetActive(true);
                _tripTimer.OnNewTrip(vehicle as com.evvidor.bigfarm.transport.VehicleVO);
            }
            else
            {
                _tripTimer.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Projects the object's world centre to screen space, then raises the build panel by the
        /// object's offsetY plus StatePopupHeight, in screen pixels.
        /// </summary>
        public void OnObjectInHandPositionUpdated(com.evvidor.bigfarm.field.GameFieldObject gameFieldObject)
        {
            // это нужно делать немного до следующего рендер - фрейм, чтобы не дёргалось
            Vector3 screenPos = Camera.main.WorldToScreenPoint(IsoMath.ObjectCenterWorld(gameFieldObject)) + new Vector3(0, (float)gameFieldObject.offsetY + BigFarmGlobals.StatePopupHeight);
            _buildMode.transform.position = screenPos;
        }

        /// <summary>
        /// Repeats the same placement when the camera moves, and does nothing if there is no
        /// GameController or no object in hand.
        /// </summary>
        public void OnCameraTranslate()
        {
            if (GameController.instance == null || GameController.instance.objectInHand == null)
                return;
            com.evvidor.bigfarm.field.GameFieldObject gameFieldObject = GameController.instance.objectInHand;
            Vector3 screenPos = Camera.main.WorldToScreenPoint(IsoMath.ObjectCenterWorld(gameFieldObject)) + new Vector3(0, (float)gameFieldObject.offsetY + BigFarmGlobals.StatePopupHeight);
            _buildMode.transform.position = screenPos;
        }
    }
}
