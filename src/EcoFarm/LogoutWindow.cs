/*
 * Fills the logout confirmation's texts and, on OK, closes every window and hands over to
 * LoginHelper, which logs out of Facebook and ends the session.
 */
using com.evvidor.bigfarm;
using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm
{
    /// <summary>
    /// Confirmation before leaving the social network account (SettingsWindow's logout button).
    /// </summary>
    public class LogoutWindow : WindowWithCloseButton
    {
        [SerializeField] private ButtonWithText _okButton;
        [SerializeField] private ButtonWithText _cancelButton;
        [SerializeField] private Text _text;

        /// <summary>
        /// No other code here sets the title, message or button labels.
        /// </summary>
        public void Initialize()
        {
            Title = BigFarmTexts.TXT_LOGOUT_TITLE;
            _text.text = BigFarmTexts.TXT_LOGOUT_TEXT;
            _okButton.Title = BigFarmTexts.TXT_BTN_OK;
            _cancelButton.Title = BigFarmTexts.TXT_BTN_CANCEL;
        }

        public void OnOkClick()
        {
            BigFarmSounds.instance.playClick();
            Game.Facade.WindowsManager.CloseAllWindows();
            // The stored network becomes guest, so a later AutoLogin starts a guest game instead
            // of asking Facebook.
            Game.Facade.LoginHelper.LogoutFromFbImpl();
        }
    }
}
