/*
 * Initialize clears the selection and has FriendSelectorWindow.ShowFriends fill _items, with
 * OnItemClick wired to each row. Picking a row marks it and updates which buttons are enabled.
 * Visit closes every window and asks GameController to visit the selected player's userId. Gift
 * opens the send-gifts window for that player.
 */
using System.Collections.Generic;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.data;
using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm
{
    /// <summary>
    /// The friends list (HUD friends button): pick a friend, then visit the farm or send a gift.
    /// </summary>
    public class FriendsWindow : WindowWithCloseButton
    {
        [SerializeField] private FriendSelectorWindowItem _itemPrefab;
        [SerializeField] private RectTransform _listContainer;
        [SerializeField] private ButtonWithText _visitButton;
        [SerializeField] private ButtonWithText _giftButton;

        private readonly List<FriendSelectorWindowItem> _items = new List<FriendSelectorWindowItem>();
        private FriendSelectorWindowItem _selected;

        /// <summary>
        /// Rebuilds the list from the players in the game, without the player himself.
        /// </summary>
        public void Initialize()
        {
            Title = BigFarmTexts.TXT_FRIENDS_WINDOW_TITLE;
            // The selection is cleared before the rebuild, because the previously selected row may
            // not be in the new list.
            _selected = null;
            FriendSelectorWindow.ShowFriends(_items, _itemPrefab, _listContainer, false, OnItemClick);
            UpdateButtons();
        }

        private void OnItemClick(FriendSelectorWindowItem item)
        {
            BigFarmSounds.instance.playClick();
            _selected = item;
            foreach (var other in _items)
            {
                // Exactly one row ends up marked: the clicked one.
                other.isSelected = other == item;
            }
            UpdateButtons();
        }

        private void UpdateButtons()
        {
            _visitButton.Interactable = _selected != null;
            // Gifting needs both a selected friend and that player's canSendGift flag.
            _giftButton.Interactable = _selected != null && _selected.player.canSendGift;
        }

        public void OnVisitClick()
        {
            // With no friend selected, the click does nothing.
            if (_selected == null)
            {
                return;
            }
            BigFarmSounds.instance.playClick();
            // Every window is closed before the visit, so none stays open over the friend's farm.
            Game.Facade.WindowsManager.CloseAllWindows();
            GameController.instance.visitOtherField(_selected.player.userId);
        }

        public void OnGiftClick()
        {
            if (_selected == null)
            {
                // Same guard as Visit; this window is not closed here.
                return;
            }
            BigFarmSounds.instance.playClick();
            Game.Facade.UserInterface.ShowSendGiftsWindow(_selected.player, true);
        }
    }
}
