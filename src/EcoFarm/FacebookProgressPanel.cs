/*
 * Facebook progress prompt. ShowPanel re-applies its texts, activates the object and plays the
 * show animation. HidePanel plays the hide animation and deactivates the object when it ends, or
 * deactivates at once when no WindowAnimation is attached. Both buttons hide the panel and the
 * loading screen through the game facade. Confirm then resets the session and logs in to Facebook,
 * while cancel logs out.
 */
using com.evvidor;
using com.evvidor.bigfarm;
using com.evvidor.windows;
using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm
{
	public class FacebookProgressPanel : WindowWithCloseButton
	{
        [SerializeField]
        private Text _message;

        [SerializeField]
        private ButtonWithText _buttonConfirm;

        [SerializeField]
        private ButtonWithText _buttonCancel;

        private WindowAnimation _windowAnimation;
        
	    private void Initialize()
	    {
	        // The hide handler is attached once (when the panel has a WindowAnimation); without this check every show would add another.
	        if (_windowAnimation == null && GetComponent<WindowAnimation>() != null)
	        {
	            _windowAnimation = GetComponent<WindowAnimation>();
	            _windowAnimation.HideFinish += delegate(IWindowAnimated window)
	            {
	                gameObject.SetActive(false);
	            };
	        }
		    Title = BigFarmTexts.TXT_FACEBOOK_PROGRESS_TITLE;
		    _message.text = BigFarmTexts.TXT_FACEBOOK_PROGRESS_TEXT;

            _buttonConfirm.Title = BigFarmTexts.TXT_BTN_OK;
            _buttonCancel.Title = BigFarmTexts.TXT_BTN_CANCEL;
	    }
        
        public void ShowPanel()
        {
            // Initialize runs on every show, so the texts are set each time while the hide handler
            // is attached only once.
            Initialize();
            gameObject.SetActive(true);
            if (_windowAnimation != null)
            {
                _windowAnimation.Show();
            }
        }

        public void HidePanel()
        {
            if (_windowAnimation != null)
            {
                // Deactivation then happens in the HideFinish handler added in Initialize. Before
                // the first ShowPanel no animation is cached, so the object is deactivated
                // directly.
                _windowAnimation.Hide();
            }else{
                gameObject.SetActive(false);
            }
        }

        public void OnConfirmClick()
        {
            BigFarmSounds.instance.playClick();
            Game.Facade.UserInterface.HideFacebookProgressPanel();
            Game.Facade.UserInterface.LoadingScreen.HideScreen();
            Game.Facade.LoginHelper.ResetSessionAndLoginToFb(); 
        }

        public void OnCancelClick()
        {
            BigFarmSounds.instance.playClick();
            Game.Facade.UserInterface.HideFacebookProgressPanel();
            Game.Facade.UserInterface.LoadingScreen.HideScreen();
            Game.Facade.LoginHelper.LogoutFromFbImpl();
        }
	}

}
