/*
 * Initialize stores the end time (start plus duration) and draws the timer once. Each enable
 * starts a coroutine that redraws the timer every second from TimeManager's rounded clock.
 */
using System.Collections;
using com.evvidor.bigfarm;
using com.evvidor.utils;
using EcoFarm.Core;
using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm
{
    /// <summary>
    /// Announces the free fuel period: fuel is not spent until it ends; the countdown runs while
    /// the window is open.
    /// </summary>
    public class FreeOilWindow : WindowWithCloseButton
    {
        [SerializeField] private Text _description;
        [SerializeField] private Text _timerText;
        [SerializeField] private ButtonWithText _okButton;

        private uint _endTime;

        public void Initialize(uint startTime, uint duration)
        {
            Title = BigFarmTexts.TXT_FREE_OIL_WINDOW_TITLE;
            _description.text = BigFarmTexts.TXT_FREE_OIL_WINDOW_DESCRIPTION;
            _okButton.Title = BigFarmTexts.TXT_BTN_OK;
            _endTime = startTime + duration;
            UpdateTimer();
        }

        private void OnEnable()
        {
            StartCoroutine(TimerCoroutine());
        }

        private IEnumerator TimerCoroutine()
        {
            while (true)
            {
                UpdateTimer();
                yield return new WaitForSeconds(1f);
            }
        }

        private void UpdateTimer()
        {
            uint now = Singleton<TimeManager>.Instance.UnixTimeRound;
            // From the end time onward the timer shows zero. The comparison also keeps the
            // unsigned subtraction from wrapping into a huge value.
            _timerText.text = Utils.secondsLeftToHuman(now >= _endTime ? 0 : (int)(_endTime - now));
        }

        public void OnOkClick()
        {
            // OK closes the window exactly as the close button does.
            OnCloseClick();
        }
    }
}
