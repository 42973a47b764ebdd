/*
 * Builds one friend's gift list from the library and sends the picked item. Initialize sets the
 * texts and picks the first tab. Each tab switch destroys the old icons, rebuilds the list and
 * clears the pick. Clicking an icon stores the pick and may enable Send. Send calls
 * GameController's free or paid gift and closes the window only when that call goes on.
 */
using System.Collections.Generic;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.library;
using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm
{
    /// <summary>
    /// Sends a gift to one friend: the free gifts (one a day for each friend) or the gifts paid
    /// with banknotes; pick an item, then Send.
    /// </summary>
    public class SendGiftsWindow : WindowWithCloseButton
    {
        [SerializeField] private AssetIcon _itemPrefab;
        [SerializeField] private RectTransform _listContainer;
        [SerializeField] private Text _friendName;
        [SerializeField] private Text _infoText;
        [SerializeField] private ButtonWithText _sendButton;
        [SerializeField] private ButtonWithText _freeTabButton;
        [SerializeField] private ButtonWithText _paidTabButton;

        private readonly List<AssetIcon> _icons = new List<AssetIcon>();
        private Player _player;
        private bool _paid;
        private LibraryItem _selected;

        public void Initialize(Player player)
        {
            Title = BigFarmTexts.TXT_SEND_GIFT_TITLE;
            _player = player;
            _friendName.text = player.displayName;
            _sendButton.Title = BigFarmTexts.TXT_SEND_GIFT_BTN_SEND;
            _freeTabButton.Title = BigFarmTexts.TXT_SEND_GIFT_TAB_FREE;
            _paidTabButton.Title = BigFarmTexts.TXT_SEND_GIFT_TAB_PAID;
            // With paid gifts switched off, the paid tab is hidden and the free tab is the only
            // one, even when canSendGift is false.
            _paidTabButton.gameObject.SetActive(BigFarmGlobals.PAID_GIFTS_ENABLED);
            // The window opens on the paid tab only when paid gifts are on and this friend cannot
            // get a free gift; otherwise it opens on the free tab.
            ShowGifts(!player.canSendGift && BigFarmGlobals.PAID_GIFTS_ENABLED);
        }

        public void OnFreeTabClick()
        {
            BigFarmSounds.instance.playClick();
            ShowGifts(false);
        }

        public void OnPaidTabClick()
        {
            BigFarmSounds.instance.playClick();
            ShowGifts(true);
        }

        /// <summary>
        /// Lists the library items that can be given in the chosen way.
        /// </summary>
        private void ShowGifts(bool paid)
        {
            _paid = paid;
            // The pick is dropped along with the old icons, so Send cannot act on an item from the
            // other tab.
            _selected = null;
            foreach (var icon in _icons)
            {
                Destroy(icon.gameObject);
            }
            _icons.Clear();
            foreach (var item in Library.instance.items.args)
            {
                // An item is listed only when its can_gift (or can_gift_paid) flag is non-zero. If
                // no item qualifies, the list stays empty and Send stays disabled.
                if ((paid ? item.can_gift_paid : item.can_gift) == 0)
                {
                    continue;
                }
                var icon = Instantiate(_itemPrefab, _listContainer);
                icon.Load(item);
                // If the prefab has no Button, one is added so that the icon can be clicked.
                var button = icon.GetComponent<Button>();
                if (button == null)
                {
                    button = icon.gameObject.AddComponent<Button>();
                }
                // The item is copied into a local that the listener captures, so each icon's click
                // passes its own item.
                var giftItem = item;
                button.onClick.AddListener(() => OnItemClick(giftItem));
                _icons.Add(icon);
            }
            // The note that free gifts are blocked shows only on the free tab; on the paid tab it
            // is blank.
            _infoText.text = !paid && !_player.canSendGift ? BigFarmTexts.TXT_SEND_GIFT_CANT_FREE_GIFTS : string.Empty;
            _sendButton.Interactable = false;
        }

        private void OnItemClick(LibraryItem item)
        {
            BigFarmSounds.instance.playClick();
            _selected = item;
            // On the free tab, Send is enabled only while canSendGift is true.
            _sendButton.Interactable = _paid || _player.canSendGift;
        }

        public void OnSendClick()
        {
            if (_selected == null)
            {
                return;
            }
            BigFarmSounds.instance.playClick();
            if (_paid)
            {
                // When the paid send reports false, the window stays open and the pick is kept.
                if (!GameController.instance.sendGiftPaid(_player, _selected))
                {
                    return;
                }
            }
            else
            {
                // canSendGift is checked again at send time; if it is false, nothing is sent and
                // the window stays open.
                if (!_player.canSendGift)
                {
                    return;
                }
                GameController.instance.sendGiftFree(_player, _selected);
            }
            Game.Facade.WindowsManager.CloseWindow();
        }
    }
}
