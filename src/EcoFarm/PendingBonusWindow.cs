/*
 * Shows a pending bonus reward to the player. Initialize picks the title and message texts for the
 * bonus type and fills the reward row from the bonus's price list. The take button then spawns one
 * bonus effect per shown reward, reports the bonus to GameController and closes the window.
 * Initialize must run before OnTakeClick, because the click reads the stored bonus and the reward
 * elements that Initialize built.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

using EcoFarm.Core;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.field;
using com.evvidor.bigfarm.library;
using com.evvidor.bigfarm.missions;
using com.evvidor.utils;
using com.evvidor.windows;

namespace EcoFarm
{
	public class PendingBonusWindow : MonoBehaviour, WindowWithActions, IWindow
	{
		[SerializeField]
		Text _title;
		[SerializeField]
		Text _message;
		[SerializeField]
		Text _celebrationText;
		[SerializeField]
		ButtonWithText _button;
		[SerializeField]
		PriceSprite _reward;

		/// <summary>
		/// Bonus passed to Initialize; OnTakeClick reads it when the reward is claimed.
		/// </summary>
		PendingBonusVO _bonus;


		/// <summary>
		/// Texts are set before the rewards; assigning Price rebuilds the reward elements through
		/// PriceSprite.Initialize.
		/// </summary>
		public void Initialize(PendingBonusVO bonus)
		{
            SetTexts(bonus.type);

            _reward.Price = bonus.listOfBonuses;

            _bonus = bonus;
        }

        /// <summary>
        /// Maps the bonus type to text constants with an if/else chain; a type that matches none of
        /// the branches leaves every text empty.
        /// </summary>
        void SetTexts(string type)
        {
            var titleText = string.Empty;
            var description = string.Empty;
            var celebration = string.Empty;
            var afterword = string.Empty;
            var okText = string.Empty;

            if (type == PendingBonusTypes.TYPE_DEFAULT)
            {
                titleText = BigFarmTexts.TXT_PURCHASE_COMPLETE_TITLE;
                description = BigFarmTexts.TXT_BONUS_LINK_TEXT1;
                celebration = BigFarmTexts.TXT_PENDING_BONUS_DEFAULT_DESCRIPTION;
                afterword = BigFarmTexts.TXT_PENDING_BONUS_DEFAULT_AFTERWORD;
                okText = BigFarmTexts.TXT_PENDING_BONUS_DEFAULT_BUTTON_OK;
            }
            else if (type == PendingBonusTypes.TYPE_VICTORY)
            {
                titleText = BigFarmTexts.TXT_PENDING_BONUS_VICTORY_TITLE;
                description = BigFarmTexts.TXT_BONUS_LINK_TEXT1;
                celebration = BigFarmTexts.TXT_PENDING_BONUS_VICTORY_DESCRIPTION;
                afterword = BigFarmTexts.TXT_PENDING_BONUS_VICTORY_AFTERWORD;

                okText = BigFarmTexts.TXT_BONUS_LINK_BUTTON_OK;
            }
            else if (type == PendingBonusTypes.TYPE_SORRY)
            {
                titleText = BigFarmTexts.TXT_PENDING_BONUS_SORRY_TITLE;
                description = BigFarmTexts.TXT_BONUS_LINK_TEXT1;
                celebration = BigFarmTexts.TXT_PENDING_BONUS_SORRY_DESCRIPTION;
                afterword = BigFarmTexts.TXT_PENDING_BONUS_SORRY_AFTERWORD;

                okText = BigFarmTexts.TXT_PENDING_BONUS_DEFAULT_BUTTON_OK;
            }
            else if (type == PendingBonusTypes.TYPE_FRIENDINVITE)
            {
                titleText = BigFarmTexts.TXT_PENDING_BONUS_FRIENDINVITE_TITLE;
                description = BigFarmTexts.TXT_BONUS_LINK_TEXT1;
                celebration = BigFarmTexts.TXT_PENDING_BONUS_FRIENDINVITE_DESCRIPTION;
                afterword = BigFarmTexts.TXT_PENDING_BONUS_FRIENDINVITE_AFTERWORD;
                okText = BigFarmTexts.TXT_PENDING_BONUS_DEFAULT_BUTTON_OK;
            }
            else if (type == PendingBonusTypes.TYPE_FRIENDWAKE)
            {
                titleText = BigFarmTexts.TXT_PENDING_BONUS_FRIENDWAKE_TITLE;
                description = BigFarmTexts.TXT_BONUS_LINK_TEXT1;
                celebration = BigFarmTexts.TXT_PENDING_BONUS_FRIENDWAKE_DESCRIPTION;
                afterword = BigFarmTexts.TXT_PENDING_BONUS_FRIENDWAKE_AFTERWORD;
                okText = BigFarmTexts.TXT_PENDING_BONUS_DEFAULT_BUTTON_OK;
            }
            else if (type == PendingBonusTypes.TYPE_SELFRETURN)
            {
                titleText = BigFarmTexts.TXT_PENDING_BONUS_SELFRETURN_TITLE;
                description = BigFarmTexts.TXT_BONUS_LINK_TEXT1;
                celebration = BigFarmTexts.TXT_PENDING_BONUS_SELFRETURN_DESCRIPTION;
                afterword = BigFarmTexts.TXT_PENDING_BONUS_SELFRETURN_AFTERWORD;
                okText = BigFarmTexts.TXT_PENDING_BONUS_DEFAULT_BUTTON_OK;
            }
            else if (type == PendingBonusTypes.TYPE_BONUSLINK)
            {
                titleText = BigFarmTexts.TXT_PURCHASE_COMPLETE_TITLE;
                description = BigFarmTexts.TXT_BONUS_LINK_TEXT1;
                celebration = BigFarmTexts.TXT_BONUS_LINK_DESCRIPTION;
                afterword = BigFarmTexts.TXT_BONUS_LINK_THANK;
                okText = BigFarmTexts.TXT_BONUS_LINK_BUTTON_OK;
            }

            // After these assignments _message holds the type's celebration text, and
            // _celebrationText ends up with the afterword because its second assignment replaces
            // the first. The button always gets the generic OK caption.
            _title.text = titleText;
            _celebrationText.text = description;
            _message.text = celebration;
            _celebrationText.text = afterword;
            _button.Title = BigFarmTexts.TXT_BTN_OK;
        }

		/// <summary>
		/// For each reward element that has a matching bonus entry, spawns that single bonus from
		/// the element's position. It then hands the whole bonus to GameController, plays the click
		/// sound and closes the current window.
		/// </summary>
		public void OnTakeClick()
		{
            // Bounded by both lists because PriceSprite keeps hidden leftover elements in
            // Elements: with 5 elements and 2 bonuses, only indices 0 and 1 spawn.
            for (int i = 0; i < _reward.Elements.Count && i < _bonus.listOfBonuses.args.Count; i++)
            {
                var pos = _reward.Elements[i].transform.position;
                // Only x and y of the element's world position are used; z is dropped for the 2D
                // start point.
                var from = new Vector2(pos.x, _reward.Elements[i].transform.position.y);

                Singleton<BonusManager>.Instance.GenerateBonuses(new List<PriceVO>() { _bonus.listOfBonuses.args[i] }, from, 1, true);
            }

			GameController.instance.onTakePendingBonus(_bonus);
			BigFarmSounds.instance.playClick();
            // Closing comes last, after the element positions have been read and the bonus handed
            // on.
            Game.Facade.WindowsManager.CloseWindow();
		}

        #region WindowWithActions implementation
        /// <summary>
        /// Window lifecycle hooks required by WindowWithActions; this window does no work in any of
        /// them.
        /// </summary>
        public void beforeWindowShown()
        {
        }

        public void afterWindowShown()
        {
        }

        public void beforeWindowHidden()
        {
        }

        public void afterWindowHidden()
        {
        }

        public void onFaderClick()
        {
        }
        #endregion
    }
}
