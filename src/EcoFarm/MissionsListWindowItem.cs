/*
 * Renders one mission row in the list. Assigning Mission first clears the pooled leftovers: reward
 * icons, both icon images and running coroutines. It then sets the title tint, the icon, the
 * background, the finished markers, the progress or countdown text, and the reward icons. A
 * coroutine refreshes the countdown every second until the mission state becomes finished. OnClick
 * re-checks completion and either hands the mission to GameController or runs the finish path. The
 * finish path passes a tutorial gate and every requirement check before it closes the window and
 * marks the mission completed. ShowNew reveals the badge only when the last computed finished flag
 * is false.
 */
namespace EcoFarm
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Core;
    using com.evvidor.bigfarm;
    using com.evvidor.bigfarm.data;
    using com.evvidor.bigfarm.gui;
    using com.evvidor.bigfarm.library;
    using com.evvidor.bigfarm.missions;
    using com.evvidor.utils;
    using EcoFarm.Tutorial;
    using UnityEngine;
    using UnityEngine.UI;

    public class MissionsListWindowItem : MonoBehaviour, IResetable
    {
        /// <summary>
        /// These are numeric codes compared with mission.state and mission.mission_type in the
        /// setter and the timer loop.
        /// </summary>
        private const int StateFinished = 2;
        private const int StateWaitingAnnounce = 4;
        private const int TypeTimeoutSuccess = 2;

        /// <summary>
        /// Click is raised after each OnClick that passes the tutorial target check. FinishClick is
        /// raised only when completion actually goes through.
        /// </summary>
        public event Action<Mission> Click;
        public event Action<Mission> FinishClick;

        [SerializeField] private Text _titleText;
        [SerializeField] private Text _progressText;
        [SerializeField] private Image _iconImage;
        [SerializeField] private GameObject _newBlock;
        [SerializeField] private Text _newText;

        [SerializeField] private GameObject _timer;
        [SerializeField] private Transform _cacheContainer;
        [SerializeField] private GameObject _navArrow;
        [SerializeField] private GameObject _check;

        [SerializeField] private Text _rewardText;
        [SerializeField] private AssetIcon _customIcon;
        [SerializeField] private Transform _listContainer;
        [SerializeField] private AssetIconWithCount _rewardItemPrefab;
        [SerializeField] private Transform _rewardBlock;

        [SerializeField] private Image _cbFinished;

        private EcoFarm.Core.Cache<AssetIconWithCount> _rewardItemCache;
        private List<PriceVO> _reward;

        private Mission _mission;
        /// <summary>
        /// This caches checkFinishRequirements from the last assignment or click. ShowNew reads it.
        /// </summary>
        private bool _finished;

        public Mission Mission
        {
            get { return _mission; }
            set
            {
                // The reward cache is built on the first assignment and reused by later ones.
                if (_rewardItemCache == null)
                {
                    _rewardItemCache = new EcoFarm.Core.Cache<AssetIconWithCount>(_rewardItemPrefab, _cacheContainer, true, false);
                }

                // Icons from the previously assigned mission are returned first. Without this they
                // would pile up alongside the new rewards.
                _rewardItemCache.ReturnToCacheAll();

                _customIcon.gameObject.SetActive(false);
                _iconImage.gameObject.SetActive(false);

                // This stops a countdown left over from the previous mission so it cannot
                // overwrite this mission's progress text.
                StopAllCoroutines();
                _mission = value;
                _titleText.color = Color.white;

                // The title is tinted only when the announcement, timeout and start dates are all
                // nonzero.
                if (_mission.action_date_announcement != 0 && _mission.action_date_timeout != 0 && _mission.action_date_start != 0)
                {
                    _titleText.color = new Color(1, 0.9f, 0.5f);
                }

                // The reward block is hidden for a mission without bonus and shown otherwise,
                // since items are reused from the cache.
                _rewardBlock.gameObject.SetActive(_mission.bonus != null && _mission.bonus.length != 0);

                _titleText.text = _mission.title;

                _rewardText.text = LocalTexts.Reward;

                // An actions mission has an announcement date but neither a start nor a finish
                // date.
                var isActionsMission = _mission.action_date_start == 0 && _mission.action_date_finish == 0 && _mission.action_date_announcement != 0;
                // Icon priority is an explicit icon_url first, then the action object's library
                // icon for actions missions, and otherwise the NPC portrait.
                if (_mission.icon_url != null && _mission.icon_url != string.Empty)
                {
                    _customIcon.gameObject.SetActive(true);
                    _customIcon.Load(_mission.icon_url, false);
                }
                else if (isActionsMission && _mission.action_object != null)
                {
                    _customIcon.gameObject.SetActive(true);
                    LoadActionIcon(_mission.action_object);
                }
                else
                {
                    _iconImage.gameObject.SetActive(true);
                    string npc = NPC.GetCorrectNPC(_mission.npc);
                    LoadNpcIcon(npc);
                }

                _newText.text = LocalTexts.New.ToUpper();
                // The badge is hidden on every assignment. Only a later ShowNew can reveal it
                // again.
                _newBlock.SetActive(false);
                _timer.SetActive(_mission.hasTimeout);

                var bgImage = GetComponent<Image>();
                if (_mission.hasTimeout)
                {
                    Color color;
                    ColorUtility.TryParseHtmlString("#FEFFD6FF", out color);
                    bgImage.color = color;
                }
                else
                {
                    bgImage.color = Color.white;
                }

                // Whether the mission can be finished is computed once here and drives the check
                // mark, the finished marker and whether the progress text is shown.
                _finished = _mission.checkFinishRequirements();

                _cbFinished.gameObject.SetActive(_finished);
                _navArrow.gameObject.SetActive(true);
                _check.gameObject.SetActive(_finished);
                _progressText.gameObject.SetActive(!_finished);

                // Promo missions skip all timer and progress setup, so this setter does not write
                // _progressText for them.
                if (_mission.promo)
                {
                }
                else if (_mission.state == StateWaitingAnnounce)
                {
                    // A waiting-announce mission with no start date, a positive timeout and no
                    // finish requirements shows a countdown. Other waiting missions show "coming
                    // soon".
                    if (_mission.action_date_start == 0 && _mission.action_date_timeout > 0 && _mission.finishRequirements.length == 0)
                    {
                        // The coroutine waits a second before its first update, so the text is
                        // also set right away.
                        StartCoroutine(TimerUpdate());
                        SetAnnounceTimeleft();
                    }
                    else
                    {
                        SetComingSoon();
                    }
                }
                else if (_mission.mission_type == TypeTimeoutSuccess)
                {
                    StartCoroutine(TimerUpdate());
                    SetTimeoutTimeleft();
                }
                else if (_mission.finishRequirements.length == 0 && _mission.hasTimeout)
                {
                    StartCoroutine(TimerUpdate());
                    SetTimeoutTimeleft();
                }
                else
                {
                    SetProgress();
                }

                // The reward icons come from TotalBonus, while the block's visibility above
                // depends on bonus.
                FillRewardBlock(_mission.TotalBonus);
            }
        }

        /// <summary>
        /// Each reward entry becomes a pooled icon named after the item id, and its count is the
        /// cnt value cast to int.
        /// </summary>
        private void FillRewardBlock(IEnumerable<PriceVO> reward)
        {
            foreach (var priceVo in reward)
            {
                AssetIconWithCount item = _rewardItemCache.GetFromCache();
                item.transform.SetParent(_listContainer, false);
                item.name = priceVo.item;
                item.Icon.LoadByResourceId(priceVo.item);
                item.Count = (int)priceVo.cnt;
            }
        }

        private IEnumerator TimerUpdate()
        {
            // The loop ends once the state becomes finished, and StopAllCoroutines also ends it.
            // Each tick re-reads the state, so a mission that leaves the waiting-announce state
            // switches from announce time to timeout time without being reassigned.
            while (_mission.state != StateFinished)
            {
                yield return new WaitForSeconds(1f);

                if (_mission.state == StateWaitingAnnounce)
                {
                    SetAnnounceTimeleft();
                }
                else
                {
                    SetTimeoutTimeleft();
                }
            }
        }

        private void LoadNpcIcon(string npc)
        {
            // The NPC id chosen by NPC.GetCorrectNPC is used as a path under "npc/".
            _iconImage.sprite = libs.Res.getGuiSprite("npc/" + npc);
        }

        private void LoadActionIcon(string objectId)
        {
            LibraryItem libraryItem = Library.instance.getItemById(objectId);
            // For an unknown object id the custom icon stays active but nothing is loaded into it.
            if (libraryItem == null)
            {
                return;
            }

            _customIcon.Load("https://cdn.example/content/" + libraryItem.url, false);
        }

        private void SetTimeoutTimeleft()
        {
            // The timeout countdown uses getMissionTimeLeft, while the announce countdown below
            // uses getMissionTimeLeftBeforeTimeout.
            double timeLeft = MissionManager.instance.getMissionTimeLeft(_mission);

            _progressText.text = Utils.secondsLeftToHuman(timeLeft);
        }

        private void SetAnnounceTimeleft()
        {
            double timeLeft = MissionManager.instance.getMissionTimeLeftBeforeTimeout(_mission);

            _progressText.text = Utils.secondsLeftToHuman(timeLeft);
        }

        private void SetComingSoon()
        {
            _progressText.text = BigFarmTexts.TXT_COMING_SOON.ToUpper();
        }

        private void SetProgress()
        {
            _progressText.text = _mission.getProgressString();
        }

        public void OnClick()
        {
            // If the tutorial target check rejects the mission icon, the click does nothing: no
            // sound, no event and no badge change.
            if (Game.Facade.TargetChecker.Check(TutorialArrow.TargetTypeEnum.MISSION_ICON) == false)
                return;

            Mission missionCopy = _mission;

            BigFarmSounds.instance.playClick();

            // Completion is checked again at click time rather than trusting the value computed at
            // assignment.
            _finished = _mission.checkFinishRequirements();
            if (_finished == false)
            {
                GameController.instance.onMissionIconClick(missionCopy);
            }
            else
            {
                OnFinishClick();
            }

            if (Click != null)
                Click(missionCopy);

            // Setting this flag makes MissionsListWindow skip the "new" badge for this mission for
            // the rest of the session.
            _newBlock.SetActive(false);
            missionCopy.UserGotIntoMissionThisSession = true;
        }

        public void OnFinishClick()
        {
            Mission missionCopy = _mission;

            // The countdown is stopped before the gates below, so it stays stopped even if
            // completion is then refused.
            StopAllCoroutines();

            // While an obligatory tutorial runs with its arrow pointing at some other target,
            // finishing is blocked.
            if (Tutorial.TutorialManager.instance.isCurrTutorialObligatory() && BigFarmGUI.instance.tutorialArrow != null && BigFarmGUI.instance.tutorialArrow.TargetType != TutorialArrow.TargetTypeEnum.MISSION_ICON)
                return;

            Game.Facade.TutorialManager.AbortCurrentTutorialEvents();

            BigFarmSounds.instance.playClick();

            // Every requirement must report that it can finish. The first failure returns without
            // closing the window or completing the mission.
            foreach (MissionRequirement mrq in missionCopy.finishRequirements.args)
            {
                if (mrq.checkCanFinish() == false)
                {
                    return;
                }
            }

            // The window is closed before the mission is marked completed and before FinishClick
            // listeners run.
            Game.Facade.WindowsManager.CloseWindow();
            MissionManager.instance.setMissionCompleted(missionCopy, false, false);

            if (FinishClick != null)
                FinishClick(missionCopy);
        }

        public void ShowNew()
        {
            // The badge shows only when the last finished check was false.
            _newBlock.SetActive(!_finished);
        }

        /// <summary>
        /// This stops the countdown without touching the assigned mission or its text.
        /// </summary>
        public void ResetCoroutine()
        {
            StopAllCoroutines();
        }
    }
}
