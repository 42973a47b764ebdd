/*
 * Shows one mission's title, description, NPC portrait, a row for each finish requirement, an
 * optional countdown, and finish and skip buttons. Assigning Mission fills the static parts and
 * then calls UpdateRequirements, which rebuilds the pooled rows and decides whether finishing is
 * allowed. afterWindowShown starts a once-a-second timer coroutine for timed missions, and
 * beforeWindowHidden or ResetCoroutine stops it. Refresh runs the requirement pass again on the
 * current mission, and the finish and skip handlers hand the mission to MissionManager and then
 * raise their events.
 */
using com.evvidor.assets;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.missions;
using com.evvidor.utils;
using com.evvidor.windows;
using EcoFarm.Core;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm
{
    public class MissionBriefingWindow : WindowWithCloseButton, WindowWithActions, IRefreshable, IResetable
    {
        [SerializeField]
        private NpcImage _npcImage;

        [SerializeField]
        private Text _descriptionText;

        [SerializeField]
        private MissionBriefingWindowItem _itemPrefab;

        [SerializeField]
        private RectTransform _itemsCacheContainer;

        [SerializeField]
        private RectTransform _listContainer;

        [SerializeField]
        private GameObject _timerBlock;

        [SerializeField]
        private Text _timerText;

        [SerializeField]
        private ButtonWithText _finishButton;

        [SerializeField]
        private ButtonWithPrice _skipButton;

        [SerializeField]
        private Transform _timerIcon;

        /// <summary>
        /// Pool of requirement rows, created once in Initialize; every row goes back to it before
        /// the list is rebuilt.
        /// </summary>
        private Cache<MissionBriefingWindowItem> _itemsCache;

        private Mission _mission;

        /// <summary>
        /// Handle of the running countdown, or null when none runs; kept so the coroutine can be
        /// stopped by handle.
        /// </summary>
        private Coroutine _updateCoroutine;

        private AssetBitmap _asset;


        public event Action<Mission> FinishClick;

        public event Action<Mission> SkipClick;

        private void Awake()
        {
            Initialize();
        }

        /// <summary>
        /// Safe to call more than once: the cache check makes later calls no-ops. The Mission
        /// setter calls it too, so assigning a mission before Awake has run still finds a cache.
        /// </summary>
        private void Initialize()
        {
            if (_itemsCache != null)
            {
                return;
            }
            _itemsCache = new Cache<MissionBriefingWindowItem>(_itemPrefab, _itemsCacheContainer, false, false);
            _finishButton.Title = BigFarmTexts.TXT_MISSION_BRIEFING_BTN_FINISH;
            _skipButton.Title = BigFarmTexts.TXT_MISSION_BRIEFING_BTN_SKIP;
        }

        public Mission Mission
        {
            get
            {
                return _mission;
            }
            set
            {
                Initialize();
                _mission = value;
                _itemsCache.ReturnToCacheAll();
                Title = (_mission.title == null ? string.Empty : _mission.title);
                _descriptionText.text = (_mission.description == null ? string.Empty : _mission.description);
                // The stored NPC id is passed through GetCorrectNPC before the portrait is chosen.
                string correctNPC = com.evvidor.bigfarm.data.NPC.GetCorrectNPC(_mission.npc);
                _npcImage.SetNpc(correctNPC);
                _timerBlock.SetActive(_mission.hasTimeout);
                _skipButton.gameObject.SetActive(_mission.canSkip);
                // Turned on here only provisionally; UpdateRequirements below sets its final
                // state.
                _finishButton.gameObject.SetActive(true);
                // A negative skip cost is shown as 0, e.g. -5 → 0, while 40 stays 40.
                _skipButton.Price = ((_mission.skipCost <= 0) ? 0 : _mission.skipCost);
                UpdateRequirements();
            }
        }

        private void UpdateRequirements()
        {
            // Repeated here because Refresh calls this method directly, without the setter's own
            // reset.
            _itemsCache.ReturnToCacheAll();
            foreach (MissionRequirement missionRequirement in _mission.finishRequirements.args)
            {
                // A promo requirement replaces the description and hides Finish, then returns
                // early. Requirements after it get no row, rows already added stay, and the finish
                // and timer visibility below is not updated.
                if (missionRequirement.promo)
                {
                    _descriptionText.text = BigFarmTexts.TXT_PROMO_TEXT;
                    _finishButton.gameObject.SetActive(false);
                    return;
                }

                // Pooled rows are moved from the cache container into the visible list; passing
                // false keeps the row's local layout values.
                MissionBriefingWindowItem fromCache = _itemsCache.GetFromCache();
                fromCache.transform.SetParent(_listContainer, false);
                fromCache.MissionRequirement = missionRequirement;
                fromCache.UpdateRequirement();
            }

            // Finish is offered only when the mission is started and the requirements check
            // passes; once finishable, the timer block and icon are hidden.
            bool canFinish = _mission.state == Mission.STATE_STARTED && _mission.checkFinishRequirements();
            _finishButton.gameObject.SetActive(canFinish);
            _timerBlock.SetActive(this._mission.hasTimeout && !canFinish);
            _timerIcon.gameObject.SetActive(this._mission.hasTimeout && !canFinish);
        }

        public void beforeWindowShown()
        {

        }

        public void afterWindowShown()
        {
            // Untimed missions never start the coroutine, so _updateCoroutine stays null for them.
            if (_mission.hasTimeout)
            {
                _updateCoroutine = StartCoroutine(UpdateCoroutineImpl());
            }
        }

        public void beforeWindowHidden()
        {
            // Stopping before the hide keeps the countdown from calling OnCloseClick on a window
            // that is no longer shown.
            if (_updateCoroutine != null)
            {
                StopCoroutine(_updateCoroutine);
                _updateCoroutine = null;
            }
        }

        public void afterWindowHidden()
        {

        }

        public void onFaderClick()
        {

        }

        /// <summary>
        /// Each tick asks MissionManager for the remaining seconds and shows them. When the value
        /// is 0 or less it closes the window and ends the loop; e.g. 2 → 1 → 0 closes on the third
        /// tick.
        /// </summary>
        private IEnumerator UpdateCoroutineImpl()
        {
            while (true)
            {
                double timeLeft = MissionManager.instance.getMissionTimeLeft(_mission);
                _timerText.text = Utils.secondsLeftToHuman(timeLeft);
                if (timeLeft <= 0)
                {
                    OnCloseClick();
                    break;
                }
                yield return new WaitForSeconds(1f);
            }
        }

        public void OnFinishClick()
        {
            BigFarmSounds.instance.playClick();
            // Any requirement failing checkCanFinish makes the click do nothing beyond the sound.
            foreach (MissionRequirement missionRequirement in _mission.finishRequirements.args)
            {
                if (!missionRequirement.checkCanFinish())
                {
                    return;
                }
            }
            // Called twice, so two windows are closed before the mission is marked completed.
            Game.Facade.WindowsManager.CloseWindow();
            Game.Facade.WindowsManager.CloseWindow();
            MissionManager.instance.setMissionCompleted(_mission, false, false);
            Action<Mission> finishClick = FinishClick;
            if (finishClick != null)
            {
                finishClick(_mission);
            }
        }

        public void OnSkipClick()
        {
            BigFarmSounds.instance.playClick();
            // The window closes only when skipMission returns true, but SkipClick is raised either
            // way.
            if (MissionManager.instance.skipMission(_mission))
            {
                OnCloseClick();
            }
            Action<Mission> skipClick = SkipClick;
            if (skipClick != null)
            {
                skipClick(_mission);
            }
        }

        /// <summary>
        /// Rebuilds the rows and button states from the mission's current requirement state without
        /// touching the title, NPC or price.
        /// </summary>
        public void Refresh()
        {
            UpdateRequirements();
        }

        /// <summary>
        /// Same stop logic as beforeWindowHidden, exposed for callers outside the show and hide
        /// cycle.
        /// </summary>
        public void ResetCoroutine()
        {
            if (_updateCoroutine != null)
            {
                StopCoroutine(_updateCoroutine);
                _updateCoroutine = null;
            }
        }
    }
}
