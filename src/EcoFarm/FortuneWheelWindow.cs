/*
 * Initialize rebuilds the prize list and one icon per table row, then shows the price of the next
 * spin. A spin click asks GameController to charge it, raises today's spin count and starts Spin.
 * Spin animates the wheel and hands the won PriceVO, with its icon's world position, to
 * GameController. It then refreshes the price. While _spinning is set, further clicks are ignored.
 */
using System.Collections;
using System.Collections.Generic;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.data;
using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm
{
    /// <summary>
    /// The fortune wheel: its sectors are the prizes of BigFarmGlobals.FORTUNE_WHEEL_PRIZES (item,
    /// cnt); each spin today costs the price of the row for the spins already made. A paid spin
    /// stops on a random sector and its prize flies to the HUD.
    /// </summary>
    public class FortuneWheelWindow : WindowWithCloseButton
    {
        [SerializeField] private RectTransform _wheel;
        [SerializeField] private AssetIcon _prizeIconPrefab;
        [SerializeField] private ButtonWithPrice _spinButton;

        private readonly List<AssetIcon> _prizeIcons = new List<AssetIcon>();
        private List<PriceVO> _prizes;
        private bool _spinning;

        public void Initialize()
        {
            Title = BigFarmTexts.TXT_FORTUNE_WHEEL_TITLE;
            _prizes = new List<PriceVO>();
            // Icons from an earlier Initialize are destroyed first, so reopening the window does
            // not stack a second set.
            foreach (var icon in _prizeIcons)
            {
                Destroy(icon.gameObject);
            }
            _prizeIcons.Clear();
            var table = BigFarmGlobals.FORTUNE_WHEEL_PRIZES;
            for (int i = 0; i < table.length; i++)
            {
                var row = table.getSingleStroke(i);
                var prize = new PriceVO(row.getObject("item").ToString(), uint.Parse(row.getObject("cnt").ToString()));
                _prizes.Add(prize);
                var icon = Instantiate(_prizeIconPrefab, _wheel);
                // Sector i sits at -360*i/n degrees; for example, with 8 rows sector 2 sits at
                // -90.
                icon.transform.localRotation = Quaternion.Euler(0, 0, -360f * i / table.length);
                icon.LoadByResourceId(prize.item);
                _prizeIcons.Add(icon);
            }
            RefreshPrice();
        }

        private uint SpinLevel
        {
            get { return GameController.instance.playerSelf.fortuneWheelToday; }
        }

        private void RefreshPrice()
        {
            var table = BigFarmGlobals.FORTUNE_WHEEL_PRIZES;
            // The spin count is clamped to the last row: with 5 rows, every spin after the fourth
            // today uses row 4.
            int row = (int)Mathf.Min(SpinLevel, table.length - 1);
            _spinButton.Title = BigFarmTexts.TXT_FORTUNE_WHEEL_TITLE;
            _spinButton.Price = int.Parse(table.getSingleStroke(row).getObject("price").ToString());
        }

        public void OnSpinClick()
        {
            if (_spinning || _prizes.Count == 0)
            {
                return;
            }
            // When GameController refuses the charge, the bank opens on banknotes, and neither the
            // spin count nor the wheel changes.
            if (!GameController.instance.onSpinFortuneWheel(SpinLevel))
            {
                com.evvidor.bigfarm.gui.BigFarmGUI.instance.openBankWindow(true, "item_money");
                return;
            }
            // The count is raised only after a successful charge, so the RefreshPrice at the end
            // of Spin reads the next row.
            GameController.instance.playerSelf.fortuneWheelToday++;
            StartCoroutine(Spin(Random.Range(0, _prizes.Count)));
        }

        /// <summary>
        /// Three full turns, then the wheel stops with the won sector on top.
        /// </summary>
        private IEnumerator Spin(int sector)
        {
            _spinning = true;
            // Example with 8 sectors and sector 2: 1080 + 90 = 1170 degrees, and the +90 undoes
            // that icon's -90 placement.
            float target = 360f * 3 + 360f * sector / _prizes.Count;
            const float duration = 3f;
            for (float t = 0; t < duration; t += Time.deltaTime)
            {
                // Ease-out curve: at t = 1.5 of 3 seconds, k = 1 - 0.5² = 0.75, so three quarters
                // of the turn are done halfway through the time.
                float k = 1f - (1f - t / duration) * (1f - t / duration);
                _wheel.localRotation = Quaternion.Euler(0, 0, target * k);
                yield return null;
            }
            // The loop exits before t reaches the duration, so the exact final angle is set here.
            _wheel.localRotation = Quaternion.Euler(0, 0, target);
            var from = _prizeIcons[sector].transform.position;
            GameController.instance.onTakeFortuneWheelPrize(_prizes[sector], new flash.geom.Point(from.x, from.y));
            _spinning = false;
            RefreshPrice();
        }
    }
}
