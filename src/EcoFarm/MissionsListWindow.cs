/*
 * Fills the missions list window from MissionManager's announced and started missions. Attached
 * missions go to their own container, or to the main list if that container is unassigned.
 * Non-attached started missions with visible icons go to the main list, ordered so that missions
 * without a timeout come first. Row items are pooled: each Refresh returns every item to the cache
 * and hands out fresh ones. Showing the window clears the manager's new-missions list and
 * refreshes. The window subscribes to MissionComplete after it is shown and unsubscribes before it
 * is hidden, so it only rebuilds while visible.
 */
namespace EcoFarm
{
    using System.Collections.Generic;
    using Core;
    using com.evvidor.bigfarm;
    using com.evvidor.bigfarm.missions;
    using com.evvidor.utils;
    using com.evvidor.windows;
    using UnityEngine;

    public class MissionsListWindow : WindowWithCloseButton, WindowWithActions, IRefreshable
    {
        /// <summary>
        /// State codes compared with mission.state. A mission in either state never gets the "new"
        /// badge.
        /// </summary>
        private const int StateFinished = 2;
        private const int StateFailed = 3;

        [SerializeField] private MissionsListWindowItem _itemPrefab;
        [SerializeField] private Transform _itemsCacheContainer;
        [SerializeField] private UnityEngine.UI.ScrollRect _scrollRect;
        [SerializeField] private RectTransform _attachedContainer;
        [SerializeField] private RectTransform _listContainer;

        private EcoFarm.Core.Cache<MissionsListWindowItem> _itemsCache;

        private void Awake()
        {
            Title = BigFarmTexts.TXT_MISSIONS_LIST_WINDOW;
            // The cache is created in Awake, so Refresh depends on Awake having run first.
            _itemsCache = new EcoFarm.Core.Cache<MissionsListWindowItem>(_itemPrefab, _itemsCacheContainer, false, false);
        }

        public void Refresh()
        {
            var missionsStarted = MissionManager.instance.missionStarted.args;
            var missionsAnnounced = MissionManager.instance.missionsAnnounced.args;

            List<Mission> uiMissions = new List<Mission>();
            List<Mission> attachedMissions = new List<Mission>();

            // Announced missions are listed only when attached. Non-attached announced missions do
            // not appear.
            foreach (Mission mission in missionsAnnounced)
            {
                if (mission.Attached)
                {
                    attachedMissions.Add(mission);
                }
            }

            foreach (Mission mission in missionsStarted)
            {
                if (mission.Attached)
                {
                    attachedMissions.Add(mission);
                }
                else if (mission.hideIcon == false)
                {
                    uiMissions.Add(mission);
                }
            }

            // Every pooled item is returned before repopulating, so each refresh rebuilds the
            // whole list instead of patching it.
            _itemsCache.ReturnToCacheAll();
            // Only the main list is sorted. List.Sort is unstable, so missions with the same
            // timeout flag may change relative order between refreshes.
            uiMissions.Sort(new MissionsComparer());
            AddMissionsToContainer(attachedMissions, _attachedContainer != null ? _attachedContainer : _listContainer);
            AddMissionsToContainer(uiMissions, _listContainer);
        }

        private void AddMissionsToContainer(List<Mission> missions, Transform container)
        {
            foreach (var mission in missions)
            {
                MissionsListWindowItem item = _itemsCache.GetFromCache();
                item.transform.SetParent(container, false);
                item.Mission = mission;
                // This uses unsigned subtraction. For example, a start 300 s ago gives 300, which
                // is under the 600 s limit. A startTime later than the current time wraps to a
                // huge value and fails the check.
                uint missionLifeTime = Utils.GetCurrentUnixTime() - (uint)mission.startTime;
                // The badge appears only during the first 600 seconds, only for missions that are
                // neither finished nor failed, and only if the user has not opened the mission
                // this session.
                if (missionLifeTime < 600 && mission.state != StateFinished &&
                    mission.state != StateFailed && mission.UserGotIntoMissionThisSession == false)
                {
                    item.ShowNew();
                }
            }
        }

        public void beforeWindowShown()
        {
            // The new-missions list is cleared before the rebuild, so the rows are filled after
            // the manager's list is already empty.
            MissionManager.instance.ClearNewMissionsList();
            Refresh();
        }

        public void afterWindowShown()
        {
            // This is paired with the removal in beforeWindowHidden, so completions trigger
            // Refresh only while the window is open.
            MissionManager.instance.MissionComplete += MissionsManagerOnMissionComplete;
        }

        public void beforeWindowHidden()
        {
            MissionManager.instance.MissionComplete -= MissionsManagerOnMissionComplete;
        }

        public void afterWindowHidden()
        {
        }

        public void onFaderClick()
        {
        }

        private void MissionsManagerOnMissionComplete(Mission mission1)
        {
            Refresh();
        }

        private class MissionsComparer : IComparer<Mission>
        {
            public int Compare(Mission x, Mission y)
            {
                // Timed missions sort after untimed ones, and every other pair compares equal. For
                // example, with A timed and B untimed, Compare(A, B) returns 1, so B is listed
                // first.
                if (x.hasTimeout && y.hasTimeout == false)
                    return 1;
                else if (x.hasTimeout == false && y.hasTimeout)
                    return -1;
                return 0;
            }
        }
    }
}
