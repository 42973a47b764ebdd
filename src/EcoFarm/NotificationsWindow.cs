/*
 * Shows a list of friend and bonus notifications, one pooled NotificationsWindowItem per
 * NotificationVO, and reacts to each item's Send and Close events. Initialize fills the list and
 * registers two dispatcher listeners once. Button handlers either act on a notification at once or
 * record it in _lastClickedItem and wait for a dispatcher event before removing it. Removing the
 * last active item closes the window. While the window is shown, a coroutine passes the time until
 * the next midnight to every item's timer once per second.
 */
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.data;
using flash.events;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace EcoFarm
{
    public class NotificationsWindow : WindowWithCloseButton, com.evvidor.windows.WindowWithActions, IResetable
    {
        [SerializeField]
        NotificationsWindowItem _itemPrefab;

        [SerializeField]
        Transform _itemsCacheContainer;

        [SerializeField]
        RectTransform _listContainer;

        /// <summary>
        /// Pool of item views; ActiveItems is the source of truth for what is currently listed.
        /// </summary>
        Core.Cache<NotificationsWindowItem> _itemsCache;

        /// <summary>
        /// Item whose action is waiting for a gift-sent or request-response event; null when
        /// nothing is pending.
        /// </summary>
        NotificationsWindowItem _lastClickedItem;

        /// <summary>
        /// Keeps the two dispatcher listeners from being added again on later Initialize calls.
        /// </summary>
        bool _eventsListeners = false;

        Coroutine _timerCoroutine;

        /// <summary>
        /// Items built by the latest Initialize; used only to start avatar loading after the window
        /// is shown.
        /// </summary>
        List<NotificationsWindowItem> _items;

        void Awake()
        {
            Title = BigFarmTexts.TXT_NOTIFICATIONS_TITLE;
        }

        /// <summary>
        /// Can be called again on the same window: the cache and list are created on first use and
        /// reused after that.
        /// </summary>
        public void Initialize(List<NotificationVO> notifications)
        {
            if (_itemsCache == null)
            {
                _itemsCache = new Core.Cache<NotificationsWindowItem>(_itemPrefab, _itemsCacheContainer, false, false);
            }
            if (_items == null)
            {
                _items = new List<NotificationsWindowItem>();
            }
            // Items still active from an earlier call are detached and returned to the cache
            // before the list is cleared.
            foreach (NotificationsWindowItem oldItem in new List<NotificationsWindowItem>(_itemsCache.ActiveItems))
            {
                oldItem.Send -= HandlerSendClick;
                oldItem.Close -= HandlerCloseClick;
                _itemsCache.ReturnToCache(oldItem);
            }
            _lastClickedItem = null;
            _items.Clear();
            foreach (NotificationVO notificationVO in notifications)
            {
                NotificationsWindowItem item = _itemsCache.GetFromCache();
                item.transform.SetParent(_listContainer, false);
                item.Send += HandlerSendClick;
                item.Close += HandlerCloseClick;
                item.Initialize(notificationVO);
                _items.Add(item);
            }

            
            // Both events go to one handler, since either one means the pending action has
            // completed.
            if (!_eventsListeners)
            {
                _eventsListeners = true;
                BigFarmDispatcher.addEventListener(BigFarmEvent.ON_GIFT_SEND, new EventDispatcher.Listen(handlerOnSendResponce), false, 0, false);
                BigFarmDispatcher.addEventListener(BigFarmEvent.ON_SEND_RESPONCE_FOR_ASK, new EventDispatcher.Listen(handlerOnSendResponce), false, 0, false);
            }
        }

        /// <summary>
        /// Unhooks the item before pooling it, so a reused instance does not also call these
        /// handlers for its old entry. The window closes once no active items remain, so closing or
        /// acting on the last notification dismisses the whole window.
        /// </summary>
        void RemoveNotification(NotificationsWindowItem item)
        {
            item.Send -= HandlerSendClick;
            item.Close -= HandlerCloseClick;
            _itemsCache.ReturnToCache(item);
            if (_itemsCache.ActiveItems.Count == 0)
            {
                OnCloseClick();
            }
        }

        /// <summary>
        /// "gift" and "request" items stay listed until handlerOnSendResponce removes them; any
        /// other type, such as the bonus notices, is dismissed at once.
        /// </summary>
        void HandlerSendClick(NotificationsWindowItem item)
        {
            BigFarmSounds.instance.playClick();
            if (item.Notification.notificationType == "gift")
            {
                if (item.Friend != null)
                {
                    _lastClickedItem = item;
                    Game.Facade.UserInterface.ShowSendGiftsWindow(item.Friend, true);
                }
            }
            else if (item.Notification.notificationType == "request")
            {
                if (item.Friend != null && item.LibraryItem != null)
                {
                    _lastClickedItem = item;
                    // When a direct response is allowed it is sent straight away; otherwise the
                    // player falls back to choosing a gift for that friend.
                    if (item.Friend.canSendResponseForRequest)
                    {
                        GameController.instance.onSendResponseForAsk(item.Friend, item.LibraryItem);
                    }
                    else
                    {
                        Game.Facade.UserInterface.ShowSendGiftsWindow(item.Friend, true);
                    }
                } 
            }
            else
            {
                _lastClickedItem = null;
                RemoveNotification(item);
            }      
        }

        void HandlerCloseClick(NotificationsWindowItem item)
        {
            BigFarmSounds.instance.playClick();
            RemoveNotification(item);
        }

        /// <summary>
        /// Non-BigFarmEvent events and events with nothing pending are ignored. Otherwise the
        /// pending item is removed and the remaining items refresh, because the send may have
        /// changed what their friends allow.
        /// </summary>
        void handlerOnSendResponce(FEvent fevent)
        {
            BigFarmEvent be = fevent as BigFarmEvent;
            if (be == null)
			    return;

            if (_lastClickedItem == null)
                return;

            RemoveNotification(_lastClickedItem);
            _lastClickedItem = null;

            RefreshItems();
        }

        void RefreshItems()
        {
            foreach (NotificationsWindowItem item in _itemsCache.ActiveItems)
            {
                item.Refresh();
            }
        }

        /// <summary>
        /// Every item gets the same value, the seconds until midnight from the shared TimeManager;
        /// items without a visible timer ignore it.
        /// </summary>
        void RefreshItemsTimers()
        {
            uint timeLeft = Core.Singleton<Core.TimeManager>.Instance.TimeToNextMidnight;
            foreach (NotificationsWindowItem item in _itemsCache.ActiveItems)
            {
                item.RefreshTimer(timeLeft);
            }
        }

        /// <summary>
        /// Runs until stopped by beforeWindowHidden or ResetCoroutine.
        /// </summary>
        IEnumerator TimerCoroutine()
        {
            while (true)
            {
                RefreshItemsTimers();
                yield return new WaitForSeconds(1f);
            }
        }

        #region IWindowWithActions implementation

        public void beforeWindowShown()
        {
        }

        /// <summary>
        /// The null check stops a second show from starting a second timer loop.
        /// </summary>
        public void afterWindowShown()
        {
            if (_timerCoroutine == null)
            {
                _timerCoroutine = StartCoroutine(TimerCoroutine());
            }

            foreach (var item in _items)
            {
                item.LoadAvatar();
            }
        }

        public void beforeWindowHidden()
        {
            if (_timerCoroutine != null)
            {
                StopCoroutine(_timerCoroutine);
                _timerCoroutine = null;
            }
        }

        public void afterWindowHidden()
        {

        }

        public void onFaderClick()
        {

        }
        #endregion

        #region IResetable implementation

        /// <summary>
        /// Does the same as beforeWindowHidden, for callers that reset windows without hiding them.
        /// </summary>
        public void ResetCoroutine()
        {
            if (_timerCoroutine != null)
            {
                StopCoroutine(_timerCoroutine);
                _timerCoroutine = null;
            }
        }
        #endregion
    }
}
