/*
 * An error window for connection failures. Initialize sets the title and the OK label and builds
 * the message from the reason. Hiding the window asks the main singleton to reset after the error.
 */
using UnityEngine;
using UnityEngine.UI;
using com.evvidor.bigfarm;
using com.evvidor.windows;

namespace EcoFarm
{
    public class ConnectionWindow : WindowWithCloseButton, WindowWithActions
    {
        [SerializeField]
        private Text _messageText;

        [SerializeField] private ButtonWithText _okButton;

        public void Initialize(string reason = "disconnect")
        {
            Title = BigFarmTexts.TXT_ERROR_TITLE;
            _okButton.Title = BigFarmTexts.TXT_BTN_OK;

            // A null reason or the "disconnect" default gives the reconnect prompt. Any other
            // reason is appended after the error subtitle; for example, "timeout" makes the
            // message end with "timeout".
            if (reason == null || reason == "disconnect")
            {
                _messageText.text = BigFarmTexts.TXT_CONNECTION_LOST + BigFarmTexts.TXT_RECONNECT;

            }
            else
            {
                _messageText.text = BigFarmTexts.TXT_CONNECTION_LOST + BigFarmTexts.TXT_ERROR_SUBTITLE + reason;
            }
        }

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
            // This runs on every hide of this window, whatever closed it.
            Core.Singleton<main>.Instance.ResetAfterError();
        }

        public void onFaderClick()
        {

        }
    }
}
