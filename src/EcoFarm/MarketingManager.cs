/*
 * Keeps three session flags that gate two store offers. OnGameStarted opens the session and clears
 * both once-only flags. OnCoinsLow and OnResourceChanged each check the flags and ask FindPack for
 * a matching pack among BillingProxy's products. Only when one is found do they set their flag and
 * open the offer window through Game.Facade.UserInterface.
 */
using System.Collections.Generic;
using EcoFarm.Billing;
using EcoFarm.Core;

namespace EcoFarm
{
    /// <summary>
    /// Offers a pack from the store when the player runs short: coins when a purchase lacks coins,
    /// money when the money is spent to nothing. Each offer is made once a session, only while the
    /// game runs.
    /// </summary>
    public class MarketingManager : Singleton<MarketingManager>
    {
        private const string ItemCoin = "item_coin";
        private const string ItemMoney = "item_money";

        private bool _gameStarted;
        private bool _coinsOfferShown;
        private bool _moneyOfferShown;

        public void OnGameStarted()
        {
            _gameStarted = true;
            _coinsOfferShown = false;
            _moneyOfferShown = false;
            TrackPlayerAction();
        }

        public void TrackPlayerAction()
        {
        }

        public void OnLevelUp()
        {
            TrackPlayerAction();
        }

        public void OnMissionsUpdated()
        {
            TrackPlayerAction();
        }

        public void OnRaceFinished()
        {
            TrackPlayerAction();
        }

        public void OnCoinsLow(int missing)
        {
            if (!_gameStarted || _coinsOfferShown)
                return;
            IBillingProduct product = FindPack(ItemCoin, missing);
            if (product == null)
                return;
            // Set only after a pack was found, so a call that finds none leaves the offer open for
            // a later one.
            _coinsOfferShown = true;
            Game.Facade.UserInterface.ShowCoinsOfferWindow(product);
        }

        public void OnResourceChanged(string itemId, uint value, int delta)
        {
            // Passes only when money drops to zero: value 0 with delta -5 goes on, while value 3
            // or delta 2 returns.
            if (!_gameStarted || _moneyOfferShown || itemId != ItemMoney || value > 0 || delta >= 0)
                return;
            IBillingProduct product = FindPack(ItemMoney, 1);
            if (product == null)
                return;
            _moneyOfferShown = true;
            Game.Facade.UserInterface.ShowMoneyOfferWindow(product);
        }

        /// <summary>
        /// The smallest pack of the resource that covers the amount, else the largest one.
        /// </summary>
        private IBillingProduct FindPack(string resourceId, int amount)
        {
            List<IBillingProduct> products = Singleton<BillingProxy>.Instance.Products;
            if (products == null)
                return null;
            IBillingProduct best = null;
            foreach (IBillingProduct product in products)
            {
                // Packs without a config or of another resource are skipped; with none left, the
                // result is null.
                if (product.ProductConfig == null || product.ProductConfig.ResourceId != resourceId)
                    continue;
                int value = product.ProductConfig.BaseValue;
                int bestValue = best == null ? 0 : best.ProductConfig.BaseValue;
                bool covers = value >= amount;
                bool bestCovers = best != null && bestValue >= amount;
                // With packs 100, 500 and 1000 and amount 300, 100 is taken first and 500 replaces
                // it as the first that covers. 1000 also covers but is larger, so 500 is kept.
                // With amount 2000 none covers, and 1000, the largest, wins.
                if (best == null || (covers && (!bestCovers || value < bestValue)) || (!covers && !bestCovers && value > bestValue))
                    best = product;
            }
            return best;
        }
    }
}
