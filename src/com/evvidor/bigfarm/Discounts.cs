using System.Collections.Generic;
using flash.events;
using com.evvidor.runtime;
using com.evvidor.bigfarm.data;
using EcoFarm.Core;
using UnityEngine;

namespace com.evvidor.bigfarm
{
    /// <summary>
    /// The player's discounts (from the profile): lookup by item, time left, and the discount
    /// windows shown once each after load. Discounts drop out when their time is over.
    /// </summary>
    public class Discounts : IRuntime
    {
        /// <summary>
        /// A window showing one discount.
        /// </summary>
        public interface IDiscountWindow
        {
        }

        private readonly List<DiscountVO> _discounts = new List<DiscountVO>();
        private readonly HashSet<string> _shown = new HashSet<string>();

        public Discounts()
        {
        }

        public void addDiscount(string id, string itemType, string itemId, int cost, int discount, int remainingTime)
        {
            _discounts.Add(new DiscountVO(id, itemType, itemId, cost, discount, remainingTime));
        }

        public void onGameInitialized()
        {
            removeExpired();
        }

        /// <summary>
        /// The discount on itemId; with onlyActive, only one whose time is not over.
        /// </summary>
        public DiscountVO getDiscount(string itemId, bool onlyActive)
        {
            foreach (DiscountVO discount in _discounts)
            {
                if (discount.item == itemId && (!onlyActive || discount.timeLeft > 0))
                    return discount;
            }
            return null;
        }

        public int getTimeLeftForDiscount(DiscountVO discount)
        {
            return discount == null ? 0 : discount.timeLeft;
        }

        public bool isAnyDiscountsActive()
        {
            foreach (DiscountVO discount in _discounts)
            {
                if (discount.timeLeft > 0)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Marks the discount as seen (kept in PlayerPrefs), so its window is not shown again.
        /// </summary>
        public void saveShowNews(DiscountVO discount)
        {
            _shown.Add(discount.id);
            PlayerPrefs.SetString("discount_shown_" + discount.id, "true");
        }

        /// <summary>
        /// Opens the window of the next active discount; onlyNotShown skips those already seen.
        /// Null when there is none left.
        /// </summary>
        public IDiscountWindow showNextDiscountWindow(bool onlyNotShown)
        {
            foreach (DiscountVO discount in _discounts)
            {
                if (discount.timeLeft <= 0)
                    continue;
                if (onlyNotShown && (_shown.Contains(discount.id) || PlayerPrefs.GetString("discount_shown_" + discount.id, "") == "true"))
                    continue;
                _shown.Add(discount.id);
                return EcoFarm.Game.Facade.UserInterface.ShowDiscountWindow(discount);
            }
            return null;
        }

        /// <summary>
        /// Drops the discounts whose time is over, telling the bus (DISCOUNT_TIME_IS_OVER) of each.
        /// </summary>
        private void removeExpired()
        {
            for (int i = _discounts.Count - 1; i >= 0; i--)
            {
                if (_discounts[i].timeLeft > 0)
                    continue;
                BigFarmEvent evt = new BigFarmEvent(BigFarmEvent.DISCOUNT_TIME_IS_OVER);
                evt.discount = _discounts[i];
                _discounts.RemoveAt(i);
                BigFarmDispatcher.dispatchEvent(evt);
            }
        }

        public void update(FEvent e = null)
        {
            removeExpired();
        }

        public void fixedUpdate(FEvent e = null)
        {
        }

        public void onGUI(FEvent e = null)
        {
        }
    }
}
