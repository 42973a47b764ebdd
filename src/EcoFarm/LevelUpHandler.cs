/*
 * Tracks which library items became available at the latest level and drives the shop badge.
 * OnLevelUp rebuilds the id set and per-tab counts from that level's items, shows the total on the
 * HUD and restarts a 600-second timer that empties everything and blanks the badge. Opening a tab
 * subtracts that tab's count, and selecting an item drops only its "new" mark.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.evvidor.bigfarm.library;

namespace EcoFarm
{
    public class LevelUpHandler : Core.Singleton<LevelUpHandler>
    {
        private HashSet<string> _newItemsIds;

        private int _totalCountOfNewItems;
        private Dictionary<string, int> _cntsOfItemsByTabs; 

        private void Awake()
        {
            _newItemsIds = new HashSet<string>();

            _totalCountOfNewItems = 0;
            _cntsOfItemsByTabs = new Dictionary<string, int>();
        }

        public void OnLevelUp(int level)
        {
            _newItemsIds.Clear();
            var items = Library.instance.GetItemsAvailableAtLevel(level);
            _totalCountOfNewItems = 0;
            _cntsOfItemsByTabs.Clear();

            var tab = string.Empty;

            foreach (var libraryItem in items)
            {
                _newItemsIds.Add(libraryItem.id);

                // Each item counts toward its default shop tab only; e.g. three items with tabs A,
                // A, B give A = 2, B = 1 and a total of 3.
                tab = libraryItem.shopData.getDefaultTab();
                ++_totalCountOfNewItems;

                if (_cntsOfItemsByTabs.ContainsKey(tab))
                {
                    _cntsOfItemsByTabs[tab]++;
                }
                else
                {
                    _cntsOfItemsByTabs.Add(tab, 1);
                }
            }

            Game.Facade.UserInterface.HomeHud.UpdateShopBadge(_totalCountOfNewItems.ToString());

            // Stopping first means a second level-up restarts the timer, so the badge stays for
            // 600 seconds after the latest level.
            StopAllCoroutines();
            StartCoroutine(NewItemsTimerImpl());
        }

        public void ResetNewItemsForTab(string tab)
        {
            // An unknown or already reset tab changes nothing, and the badge is not redrawn.
            if (_cntsOfItemsByTabs.ContainsKey(tab))
            {
                var cntToReduce = _cntsOfItemsByTabs[tab];

                _cntsOfItemsByTabs.Remove(tab);
                _totalCountOfNewItems -= cntToReduce;

                Game.Facade.UserInterface.HomeHud.UpdateShopBadge(_totalCountOfNewItems.ToString());
            }
        }

        public int GetCountOfNewItemsForTab(string tab)
        {
            if (_cntsOfItemsByTabs.ContainsKey(tab))
            {
                return _cntsOfItemsByTabs[tab];
            }
            return 0;
        }

        private IEnumerator NewItemsTimerImpl()
        {
            // 10 min
            yield return new WaitForSeconds(600f);

            // 10 min passed, hide bage
            _newItemsIds.Clear();
            _totalCountOfNewItems = 0;
            _cntsOfItemsByTabs.Clear();

            Game.Facade.UserInterface.HomeHud.UpdateShopBadge(string.Empty);
        }

        public bool CheckItemNew(string itemId)
        {
            return _newItemsIds.Contains(itemId);
        }

        public void OnShopItemSelected(string itemId)
        {
            // Tab counts and the badge total stay as they are.
            _newItemsIds.Remove(itemId);
        }
    }

}
