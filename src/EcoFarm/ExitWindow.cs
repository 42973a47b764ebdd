/*
 * Exit confirmation. Initialize sets the title, message and button captions, and the OK handler
 * plays a click and quits the application.
 */
using com.evvidor;
using com.evvidor.bigfarm;
using com.evvidor.windows;
using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm
{
	public class ExitWindow : WindowWithCloseButton
	{
        [SerializeField]
        private ButtonWithText _okButton;

        [SerializeField]
        private ButtonWithText _cancelButton;

        [SerializeField]
        private Text _text;
        
	    public void Initialize()
		{
		    Title = BigFarmTexts.TXT_EXIT_TITLE;
		    _text.text = BigFarmTexts.TXT_EXIT_TEXT;
            _okButton.Title = BigFarmTexts.TXT_BTN_OK;
            _cancelButton.Title = BigFarmTexts.TXT_BTN_CANCEL;
        }

        public void OnOkClick()
        {
            com.evvidor.bigfarm.BigFarmSounds.instance.playClick();
            // Application.Quit has no effect when running in the Unity editor.
            Application.Quit();
        }
	}

}
