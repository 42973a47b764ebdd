/*
 * Shows the mission-complete screen: a title, the mission name and one icon with a count for each
 * reward in the mission's TotalBonus. Initialize must run before the window is shown; it fills the
 * icons from a pool and keeps the reward list. Closing runs OnCloseClickHandler, which spawns a
 * bonus from each reward icon's screen position and tells GameController the mission is finished.
 * After hiding, the window returns itself to a shared cache for reuse.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.gui;
using com.evvidor.bigfarm.missions;
using com.evvidor.social;
using com.evvidor.bigfarm.data;
using com.evvidor.windows;
using EcoFarm.Core;
using EcoFarm.Game;

namespace EcoFarm
{
    public class MissionCompleteWindow : WindowWithCloseButton, WindowWithActions
    {
        [SerializeField]
        private Text _celebrationText;

        [SerializeField]
        private Text _missionTitleText;

        [SerializeField]
        private AssetIconWithCount _rewardItemPrefab;

        [SerializeField]
        private Transform _listContainer;

        [SerializeField]
        private Transform _cacheContainer;

        [SerializeField]
        private ButtonWithText _okButton;

        [SerializeField]
        private ButtonWithText _shareButton;

		private Mission _mission;

        private Cache<AssetIconWithCount> _rewardItemCache;

		/// <summary>
		/// Same list FillRewardBlock drew; the close handler walks it again to find each icon.
		/// </summary>
		private List<PriceVO> _reward;


		private void Awake()
		{
			// The OK button only closes; rewards are granted in OnCloseClickHandler, which is
			// hooked to CloseClick here.
			_okButton.onClick.AddListener(OnCloseClick);
			_shareButton.onClick.AddListener(OnShareClick);
			CloseClick += OnCloseClickHandler;
		}

		public void Initialize(Mission mission)
		{
            // The pool is created on first use and kept, because the window itself is reused after
            // afterWindowHidden returns it to the cache.
            if (_rewardItemCache == null)
            {
                _rewardItemCache = new Cache<AssetIconWithCount>(_rewardItemPrefab, 
                    _cacheContainer, true, false);
            }
            _rewardItemCache.ReturnToCacheAll();

			_mission = mission;
            Title = BigFarmTexts.TXT_MISSION_COMPLETE_WINDOW_TITLE;
			_celebrationText.text = BigFarmTexts.TXT_MISSION_COMPLETE_SUBTITLE;
			_missionTitleText.text = (_mission.title == null) ? string.Empty : _mission.title;
            _okButton.Title = BigFarmTexts.TXT_BTN_OK;
            _shareButton.Title = BigFarmTexts.TXT_BTN_SHARE;

            _shareButton.gameObject.SetActive(!BigFarm.instance.guest);
            _shareButton.gameObject.SetActive(false);
			
            // fill reward block
            FillRewardBlock(_mission.TotalBonus);
			
			// Assigned after filling, and must be set before the window can close, since
			// OnCloseClickHandler iterates it.
			_reward = _mission.TotalBonus;
		}

		private void FillRewardBlock(IEnumerable<PriceVO> reward)
		{
			foreach (PriceVO priceVO in reward)
			{
                AssetIconWithCount fromCache = _rewardItemCache.GetFromCache();
				fromCache.transform.SetParent(_listContainer, false);
				// The item id becomes the object's name so the close handler can find the icon
				// with Find. With two rewards of the same item, both bonuses start from the first
				// match.
				fromCache.name = priceVO.item;
                fromCache.Icon.LoadByResourceId(priceVO.item);
                // cnt is cast to int only for display; the close handler passes the original cnt
                // to BonusManager.
                fromCache.Count = (int)priceVO.cnt;
			}
		}

		private void OnCloseClickHandler()
		{
			foreach (PriceVO priceVO in _reward)
			{
				Transform transform = _listContainer.Find(priceVO.item);
                // Find searches only direct children of the list container, which is where
                // FillRewardBlock parents every icon.
                Singleton<BonusManager>.Instance.GenerateBonusFromGUI(priceVO.item, priceVO.cnt, (Vector2)transform.position, true);
			}

			GameController.instance.OnMissionFinished(_mission, false);

            ShowRateUsWindow();
		}

        private void ShowRateUsWindow()
        {
            
        }

		public void OnShareClick()
		{
			if (BigFarm.instance.guest)
			{
				// Guests get a login message instead of sharing; the window closes in both cases.
				BigFarmGUI.instance.openMessageWindow(string.Empty, UnityEngine.LocalTexts.LoginText, com.evvidor.bigfarm.data.NPC.SECRETARY, false);
			}
			else
			{
				SocialManager.instance.socialNetwork.shareMissionComplete(_mission);
			}
			OnCloseClick();
		}

		public void beforeWindowShown()
		{

		}

		public void afterWindowShown()
		{
			BigFarmSounds.instance.playMissionComplete();
		}

		public void beforeWindowHidden()
		{

		}

		public void afterWindowHidden()
		{
            // Returned under the MissionCompleteWindow prefab key, so the next Initialize on this
            // instance reuses its pooled icons.
            Facade.UserInterface.CacheMulti.ReturnToCache(Singleton<PrefabsList>.Instance.MissionCompleteWindow, this);
		}

		public void onFaderClick()
		{
			// Clicking the fader closes the window just like the close button.
			OnCloseClick();
		}
    }
}
