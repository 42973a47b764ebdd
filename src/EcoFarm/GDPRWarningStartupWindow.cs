/*
 * Shows the first-run consent window: Awake fills the title, body and three button labels from
 * localized texts, and the EULA and privacy buttons open their links in the browser. Accepting
 * records the choice and then notifies the caller. While the window is shown, the tutorial arrow
 * is suspended, and it resumes once the window is hidden.
 */
using System;
using UnityEngine;
using com.evvidor.bigfarm;
using com.evvidor.windows;
using UnityEngine.UI;

namespace EcoFarm
{
    public class GDPRWarningStartupWindow : WindowWithCloseButton, WindowWithActions
    {
        [SerializeField] private Text _mainText = default;

        [SerializeField] private Text _buttonEULAText = default;

        [SerializeField] private Text _buttonPolicyText = default;

        [SerializeField] private Text _buttonAgreeText = default;

        /// <summary>
        /// Invoked last in HandlerOk, after the window is closed and the acceptance flag is stored,
        /// and skipped when nothing has subscribed.
        /// </summary>
        public Action OnAgree;

        private void Awake()
        {
            Title = LocalTexts.Welcome;
            _mainText.text = LocalTexts.WelcomeText;
            _buttonEULAText.text = LocalTexts.EULA;
            _buttonPolicyText.text = LocalTexts.Policy;
            _buttonAgreeText.text = LocalTexts.Agree;
        }

        public void HandlerEULAClick()
        {
            BigFarmSounds.instance.playClick();
            Application.OpenURL(BigFarmGlobals.EULA_URL);
        }

        public void handlerPolicyClick()
        {
            BigFarmSounds.instance.playClick();
            Application.OpenURL(BigFarmGlobals.PRIVACY_POLICY_URL);
        }

        public void HandlerOk()
        {
            BigFarmSounds.instance.playClick();
            Game.Facade.WindowsManager.CloseWindow();
            // Stores 1 under this key so the acceptance persists between sessions.
            PlayerPrefs.SetInt("LicenceAgreementAccepted", 1);

            if (OnAgree != null)
            {
                OnAgree();
            }
        }

        public void beforeWindowShown()
        {
            Game.Facade.UserInterface.TutorialArrow.Suspended = true;
        }

        public void afterWindowShown()
        {
        }

        public void beforeWindowHidden()
        {
        }

        public void afterWindowHidden()
        {
            Game.Facade.UserInterface.TutorialArrow.Suspended = false;
        }

        public void onFaderClick()
        {
        }
    }
}
