/*
 * Draws one requirement row in the mission briefing: its icon, task text, progress or tick, and
 * action buttons. The MissionRequirement setter first clears the reused row and then picks an
 * icon, and UpdateRequirement, which must come after it, sets texts and shows actions only while
 * the requirement is unfulfilled. Each click handler plays a sound, performs its action on the
 * stored requirement (open a link, ask friends, show help or skip), and then raises the matching
 * event. Skipping redraws this row and asks the windows manager to refresh every window.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.library;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.missions;
using com.evvidor.social;
using EcoFarm.Game;

namespace EcoFarm
{
	public class MissionBriefingWindowItem : MonoBehaviour
	{
        [SerializeField]
        private Text _taskText;

        [SerializeField]
        private GameObject _tickIcon;

        [SerializeField]
        private Text _progressText;

        [SerializeField]
        private Image _iconBackground;

        [SerializeField]
        private Image _iconBackgroundBuilding;

        [SerializeField]
        private AssetIcon _icon;

        [SerializeField]
        private ButtonWithText _showButton;

        [SerializeField]
        private ButtonWithPrice _skipButton;

        [SerializeField]
        private ButtonWithText _askButton;

        [SerializeField]
        private ButtonWithText _openButton;

        [SerializeField]
        private Image _nav;

        /// <summary>
        /// Requirement this row shows; every handler reads it, so the setter must run before any
        /// click or UpdateRequirement.
        /// </summary>
        private MissionRequirement _requirement;


		public event Action<MissionRequirement> OpenClick;

		public event Action<MissionRequirement> AskClick;

		public event Action<MissionRequirement> ShowClik;

		public event Action<MissionRequirement> SkipClick;

        /// <summary>
        /// Rows come from a pool and keep the previous requirement's state, so this resets texts,
        /// the background, the icon and every button to defaults.
        /// </summary>
        private void Reinitialize()
        {
            _taskText.text = string.Empty;
            _tickIcon.SetActive(false);
            _progressText.text = string.Empty;

            _iconBackground.gameObject.SetActive(true);
            _iconBackgroundBuilding.gameObject.SetActive(false);
            _icon.Initialize();

            _showButton.gameObject.SetActive(false);
            _showButton.Title = BigFarmTexts.TXT_MISSION_BRIEFING_BTN_SHOW;

            _skipButton.gameObject.SetActive(false);
            _skipButton.Title = BigFarmTexts.TXT_MISSION_BRIEFING_BTN_SKIP;

            _askButton.gameObject.SetActive(false);
            _askButton.Title = BigFarmTexts.TXT_BTN_ASK;

            _openButton.gameObject.SetActive(false);
            _openButton.Title = string.Empty;
        }

		public MissionRequirement MissionRequirement
        {
			get { return _requirement; }
            set
            {
                _requirement = value;

                Reinitialize();

                // set icon
				string itemForIcon = _requirement.getItemForIcon();
				if (itemForIcon != null)
				{
					// This requirement id has no library entry of its own and is looked up as
					// "item_extension".
					if (itemForIcon == "opened_territory")
					{
						itemForIcon = "item_extension";
					}
					LibraryItem itemById = Library.instance.getItemById(itemForIcon);
					// Items flagged to show a field back in the shop get the building background
					// instead of the plain one.
					if (itemById.showFieldBackInShop)
					{
                        _iconBackground.gameObject.SetActive(false);
                        _iconBackgroundBuilding.gameObject.SetActive(true);
					}
					_icon.Load(itemById);
				}
				else if (_requirement is MissionRequirementSharedObject)
				{
					string urlIcon = ((MissionRequirementSharedObject)_requirement).urlIcon;
					// A null or empty URL leaves the icon blank.
					if (!string.IsNullOrEmpty(urlIcon))
					{
						_icon.Load(urlIcon);
					}
				}
				else if (_requirement is AbstractMissionRequirementForItem && ((AbstractMissionRequirementForItem)_requirement).smartGroup == "boosts")
				{
					// If the sprite is not found in Resources, the icon stays blank.
					Sprite sprite = Resources.Load<Sprite>("GUI/Busters_purchase_Icon_03");
					if (sprite != null)
					{
						_icon.Load(sprite);
					}
				}
            }
        }

        public void UpdateRequirement()
        {
            // Read once and reused: when fulfilled, the tick replaces the progress text and every
            // action button below stays hidden.
            bool fulfilled = _requirement.isFulfilled();

            _progressText.gameObject.SetActive(!fulfilled);
            _tickIcon.SetActive(fulfilled);

            _progressText.text = _requirement.getProgressString();
            _taskText.text = _requirement.task;

            _skipButton.gameObject.SetActive(_requirement.canSkip() && !fulfilled);
            // The price is set even when the button is hidden, and skipCost is cast to int.
            _skipButton.Price = (int)_requirement.skipCost;

            // Guests never see the ask button.
            _askButton.gameObject.SetActive(_requirement.canAsk() && !fulfilled && !BigFarm.instance.guest);

            _nav.gameObject.SetActive(_requirement.canShowHelp() && !fulfilled);
            _showButton.gameObject.SetActive(_requirement.canShowHelp() && !fulfilled);

            // Needs a shared object requirement with a non-null URL; its title comes from btnText
            // just below.
            _openButton.gameObject.SetActive(_requirement is MissionRequirementSharedObject 
                    && ((MissionRequirementSharedObject)_requirement).url != null
                    && !fulfilled);

            if (_requirement is MissionRequirementSharedObject)
            {
                _openButton.Title = ((MissionRequirementSharedObject)_requirement).btnText;
            }
        }

        public void OnOpenClick()
        {
            BigFarmSounds.instance.playClick();

            var req = _requirement as MissionRequirementSharedObject;
            // OpenClick is raised even when there is no URL to open.
            if (req != null && req.url != null)
            {
                SocialManager.instance.socialNetwork.navigateToURL(req.url);
            }

            Action<MissionRequirement> openClick = OpenClick;
            if (openClick != null)
            {
                openClick(_requirement);
            }
        }

		public void OnAskClick()
		{
            BigFarmSounds.instance.playClick();
			SocialManager.instance.socialNetwork.askForItem(_requirement.itemForAsk);

			Action<MissionRequirement> askClick = AskClick;
			if (askClick != null)
			{
				askClick(_requirement);
			}
		}

        public void OnShowClik()
        {
            BigFarmSounds.instance.playClick();

            // Two windows are closed first so the help shown next is not behind them.
            Facade.WindowsManager.CloseWindow();
            Facade.WindowsManager.CloseWindow();

			// For sell collection requirements, itemId is filled from the icon item before
			// showHelp runs.
			var requirement = _requirement as MissionRequirementSellCollection;
			if (requirement != null)
			{
				requirement.itemId = _requirement.getItemForIcon();
			}
			_requirement.showHelp();

			Action<MissionRequirement> showClik = ShowClik;
			if (showClik != null)
			{
				showClik(_requirement);
			}
        }

        public void OnSkipClick()
        {
            BigFarmSounds.instance.playClick();

            // This row redraws itself right away; the refresh of all windows follows so other open
            // windows can pick up the skipped state.
            _requirement.skip();
            UpdateRequirement();

            Facade.WindowsManager.RefreshAllWindows();

			Action<MissionRequirement> skipClick = SkipClick;
			if (skipClick != null)
			{
				skipClick(_requirement);
			}
		}
    }
}
