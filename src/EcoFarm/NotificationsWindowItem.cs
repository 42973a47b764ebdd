/*
 * One row of the notifications list. Initialize resolves the notification's library item and
 * friend, fills the texts, and picks which buttons to show from notificationType. Refresh then
 * shows or hides the cooldown timer from the friend's current gift and response permissions. While
 * the timer block is visible, the row listens for a player-responses refresh event, and that event
 * runs Refresh again. Button clicks are passed on to the owning window through the Send and Close
 * events.
 */
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.library;
using com.evvidor.utils;
using flash.events;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm
{
    public class NotificationsWindowItem : MonoBehaviour
    {
        [SerializeField]
        NotificationsWindowPlayerAvatar _avatar;

        [SerializeField]
        NotificationsWindowItemIcon _itemIcon;

        [SerializeField]
        Text _titleText;

        [SerializeField]
        Text _actionText;

        [SerializeField]
        Text _itemText;

        [SerializeField]
        ButtonWithText _sendButton;

        [SerializeField]
        ButtonWithText _closeButton;

        [SerializeField]
        GameObject _timerBlock;

        [SerializeField]
        Text _timerTitleText;

        [SerializeField]
        Text _timerText;

        NotificationVO _notification;
        LibraryItem _libraryItem;
        Player _friend;

        public event Action<NotificationsWindowItem> Send;
        public event Action<NotificationsWindowItem> Close;

        /// <summary>
        /// Every button and the timer start hidden, and only the matching case turns them back on.
        /// This matters because pooled rows keep whatever state their previous notification left.
        /// </summary>
        public void Initialize(NotificationVO notification)
        {
            _notification = notification;
            _sendButton.gameObject.SetActive(false);
            _closeButton.gameObject.SetActive(false);
            _timerBlock.SetActive(false);
            _libraryItem = null;
            // The icon only gets a new item when itemId is non-empty; otherwise it keeps whatever
            // it showed before.
            if (!string.IsNullOrEmpty(_notification.itemId))
            {
                _libraryItem = Library.instance.getItemById(_notification.itemId);
                _itemIcon.LibraryItem = _libraryItem;
            }
            _friend = null;
            if (_notification.userId != null)
            {
                _friend = PlayerList.getInstance().getPlayerById(_notification.userId);
            }

            _itemText.text = _libraryItem == null || string.IsNullOrEmpty(_libraryItem.title) ? BigFarmTexts.TXT_EMPTY_STRING : _libraryItem.title;
            _titleText.text = _friend == null || string.IsNullOrEmpty(_friend.displayName) ? BigFarmTexts.TXT_EMPTY_STRING : _friend.displayName;
            switch (_notification.notificationType)
            {
                case "gift":
                    _actionText.text = BigFarmTexts.TXT_NOTIFICATIONS_ACTION_GIFT;
                    // Virtual players get no send-back button, though the close button is still
                    // shown.
                    if (_friend != null && !(_friend is PlayerVirtual))
                    {
                        _sendButton.gameObject.SetActive(true);
                        _sendButton.Title = BigFarmTexts.TXT_NOTIFICATIONS_SEND_BACK;
                    }
                    _itemIcon.gameObject.SetActive(true);
                    _closeButton.gameObject.SetActive(true);
                    _closeButton.Title = BigFarmTexts.TXT_BTN_CLOSE;
                    break;

                case "giftsent":
                    _actionText.text = BigFarmTexts.TXT_NOTIFICATIONS_ACTION_GIFTSENT;
                    _itemIcon.gameObject.SetActive(true);
                    break;

                case "invite_bonus":
                    _actionText.text = BigFarmTexts.TXT_NOTIFICATIONS_INVITE_BONUS;
                    _sendButton.gameObject.SetActive(true);
                    _sendButton.Title = BigFarmTexts.TXT_BTN_OK;
                    break;
                
                case "wake_bonus":
                    _actionText.text = BigFarmTexts.TXT_NOTIFICATIONS_WAKE_BONUS;
                    // Wake bonuses replace the item text with the list of bonus rewards.
                    _itemText.text = BonusString();
                    _sendButton.gameObject.SetActive(true);
                    _sendButton.Title = BigFarmTexts.TXT_BTN_OK;
                    break;

                case "request":
                    _actionText.text = BigFarmTexts.TXT_NOTIFICATIONS_ASK_ITEM;
                    // A request from an unknown user gets no send button, which matches the owning
                    // window's send handler, which does nothing when Friend is null.
                    _sendButton.gameObject.SetActive(_friend != null);
                    _itemIcon.gameObject.SetActive(true);
                    _closeButton.gameObject.SetActive(true);
                    _closeButton.Title = BigFarmTexts.TXT_BTN_CLOSE;
                    break;

                case "request_error":
                    _actionText.text = BigFarmTexts.TXT_NOTIFICATIONS_REQUEST_ERROR_1;
                    _itemText.text = BigFarmTexts.TXT_NOTIFICATIONS_REQUEST_ERROR_2;
                    _itemIcon.gameObject.SetActive(false);
                    break;
            }

            Refresh();
        }

        /// <summary>
        /// Kept apart from Initialize so the window can start avatar downloads only after it is
        /// shown.
        /// </summary>
        public void LoadAvatar()
        {
            if (_friend != null && _friend.avatarURL != null)
            {
                _avatar.Load(_friend.avatarURL);
            }   
        }

        public NotificationVO Notification { get { return _notification; } }

        public Player Friend { get { return _friend; } }

        public LibraryItem LibraryItem { get { return _libraryItem; } }

        /// <summary>
        /// Builds "title +count" for each reward with a positive count and a known library item,
        /// joined by " ,  ". For example, rewards of 3 for item A and 0 for item B give "A +3".
        /// </summary>
        string BonusString()
        {
            if (_notification == null || _notification.bonus == null)
                return BigFarmTexts.TXT_EMPTY_STRING;

            var resoult = new UnityEngine.Array();

            foreach (PriceVO arg in _notification.bonus.args)
            {
                if (arg.cnt <= 0)
                    continue;

                var item = Library.instance.getItemById(arg.item);
                if (item == null)
                    continue;

                var str = item.title + " +" + arg.cnt.ToString();
               
                resoult.push(str);
            }

            return resoult.join(" ,  ");
        }

        /// <summary>
        /// Only turns the timer on; turning it off happens in handlerRefreshPlayerResponces. The
        /// request button reads as a direct send when a response is allowed, and as a gift choice
        /// when it is not.
        /// </summary>
        public void Refresh()
        {
            switch (_notification.notificationType)
            {
                case "gift":
                    if (_friend != null)
                    {
                        if (_friend != null && !_friend.canSendGift && !(_friend is PlayerVirtual))
                        {
                            ShowTimerBlock(BigFarmTexts.TXT_SEND_GIFT_FREE_GIFTS_TIMER);
                        }
                    }
                    break;

                case "request":

                    if (_friend != null)
                    {
                        _sendButton.Title = _friend.canSendResponseForRequest ? BigFarmTexts.TXT_SEND_GIFT_BTN_SEND : BigFarmTexts.TXT_NOTIFICATIONS_SEND_GIFT;
                        if (!_friend.canSendResponseForRequest)
                        {
                            ShowTimerBlock(BigFarmTexts.TXT_NOTIFICATIONS_REQUSET_TIMER);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Does nothing unless the timer block is showing. A value of zero or less means midnight
        /// has passed, and the restart-game text is shown instead of a countdown.
        /// </summary>
        public void RefreshTimer(double timeLeft)
        {
            if (!_timerBlock.activeSelf)
                return;

            _timerText.text = timeLeft <= 0 ? BigFarmTexts.TXT_SEND_GIFT_RESTART_GAME : Utils.secondsLeftToHuman(timeLeft);
        }

        /// <summary>
        /// The title is updated on every call, but the listener is added only when the block goes
        /// from hidden to shown. So repeated Refresh calls register it once.
        /// </summary>
        void ShowTimerBlock(string title)
        {
            _timerTitleText.text = Core.StringUtils.EscapeLineBreak(title);

            if (_timerBlock.activeSelf)
                return;

            _timerBlock.SetActive(true);

			BigFarmDispatcher.addEventListener(BigFarmEvent.ON_REFRESH_PLAYERS_RESPONCES, new EventDispatcher.Listen(handlerRefreshPlayerResponces), false, 0, false);
        }

        void HideTimerBlock()
        {
            if (!_timerBlock.activeSelf)
                return;

            _timerBlock.SetActive(false);

			BigFarmDispatcher.removeEventListener(BigFarmEvent.ON_REFRESH_PLAYERS_RESPONCES, new EventDispatcher.Listen(handlerRefreshPlayerResponces), false, 0, false);
        }

        /// <summary>
        /// Hides the timer first so that Refresh can show it again, and register again, only if the
        /// friend is still restricted.
        /// </summary>
        void handlerRefreshPlayerResponces(FEvent someEvent)
        {
            HideTimerBlock();
            Refresh();
        }

        /// <summary>
        /// Raises Send with this row; nothing happens if no one has subscribed.
        /// </summary>
        public void OnSendClick()
        {
            if (Send != null)
            {
                Send(this);
            }
        }

        public void OnCloseClick()
        {
            if (Close != null)
            {
                Close(this);
            }
        }
    }
}
