using com.evvidor.utils;
using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm
{
    /// <summary>
    /// The older tabbed bank window (coins and banknotes tabs, BankWindowTab/BankWindowPane). The
    /// game opens BankWindow2 instead; the panes still show their discount countdown here.
    /// </summary>
    public class BankWindow : WindowWithCloseButton
    {
        [SerializeField] private RectTransform _timerContainer;
        [SerializeField] private Text _timerText;

        public void SetTimerVisibility(bool visible)
        {
            _timerContainer.gameObject.SetActive(visible);
        }

        public void SetTimerValue(int timeLeft)
        {
            _timerText.text = Utils.secondsLeftToHuman(timeLeft);
        }
    }
}
