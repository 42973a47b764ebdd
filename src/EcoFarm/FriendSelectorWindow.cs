/*
 * Lets the player pick which friends to ask for an item, with at most callsLeft picks. Init sets
 * the texts and icon, rebuilds the rows through ShowFriends and wires each row's click to
 * OnItemClick. Each toggle reruns UpdateSelection, which greys out the unpicked rows once the cap
 * is reached and refreshes the counter and the OK button. OK closes the window and hands the
 * chosen user ids to the callback given to Init.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.library;
using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm
{
    /// <summary>
    /// Chooses the friends to ask for an item: at most callsLeft of them; OK hands their ids to
    /// the caller.
    /// </summary>
    public class FriendSelectorWindow : WindowWithCloseButton
    {
        [SerializeField] private FriendSelectorWindowItem _itemPrefab;
        [SerializeField] private RectTransform _listContainer;
        [SerializeField] private AssetIcon _itemIcon;
        [SerializeField] private Text _callsLeftText;
        [SerializeField] private ButtonWithText _okButton;

        /// <summary>
        /// Rows are destroyed and rebuilt on every Init, so reopening the window does not pile up
        /// old rows.
        /// </summary>
        private readonly List<FriendSelectorWindowItem> _items = new List<FriendSelectorWindowItem>();
        private int _callsLeft;
        private Action<string[]> _callbackOk;

        public void Init(LibraryItem item, int callsLeft, Action<string[]> callbackOk)
        {
            Title = BigFarmTexts.TXT_FRIENDS_ASK_ITEM_TITLE;
            _callsLeft = callsLeft;
            _callbackOk = callbackOk;
            _itemIcon.Load(item);
            _okButton.Title = BigFarmTexts.TXT_BTN_OK;
            ShowFriends(_items, _itemPrefab, _listContainer, true, OnItemClick);
            UpdateSelection();
        }

        /// <summary>
        /// Replaces the rows with one a player in the game, without the player himself, and when
        /// onlyAskable only those who can be asked for an item. Also FriendsWindow's list.
        /// </summary>
        internal static void ShowFriends(List<FriendSelectorWindowItem> items, FriendSelectorWindowItem prefab,
            RectTransform container, bool onlyAskable, Action<FriendSelectorWindowItem> onClick)
        {
            foreach (var old in items)
            {
                // Destroy takes effect at the end of the frame, so the list is cleared at once to
                // leave only the new rows counted.
                Destroy(old.gameObject);
            }
            items.Clear();
            var playerList = PlayerList.getInstance();
            foreach (var player in playerList.players.args)
            {
                // && binds tighter than ||, so this skips the player himself, anyone not in the
                // game, and, only when onlyAskable, anyone with can_ask false.
                if (player == playerList.playerSelf || !player.inGame || onlyAskable && !player.can_ask)
                {
                    continue;
                }
                var row = Instantiate(prefab, container);
                row.player = player;
                row.Click += onClick;
                items.Add(row);
            }
        }

        /// <summary>
        /// Toggles the friend; once callsLeft friends are chosen the others are greyed out.
        /// </summary>
        private void OnItemClick(FriendSelectorWindowItem item)
        {
            // Greyed-out rows ignore clicks, which keeps the number of picks from passing
            // callsLeft.
            if (!item.isActive)
            {
                return;
            }
            BigFarmSounds.instance.playClick();
            item.isSelected = !item.isSelected;
            UpdateSelection();
        }

        private void UpdateSelection()
        {
            int selected = _items.Count(i => i.isSelected);
            foreach (var item in _items)
            {
                // Picked rows stay active so they can be unpicked. With callsLeft 3 and 3 picked,
                // only those 3 stay active; with callsLeft 0, no row is ever active.
                item.isActive = item.isSelected || selected < _callsLeft;
            }
            // {1} is the picks left and {2} the picks made; with callsLeft 3 and 1 picked, they
            // read 2 and 1.
            _callsLeftText.text = BigFarmTexts.TXT_ASK_FOR_ITEM_CALLSLEFT
                .Replace("{1}", (_callsLeft - selected).ToString())
                .Replace("{2}", selected.ToString());
            _okButton.Interactable = selected > 0;
        }

        public void OnOkClick()
        {
            var ids = _items.Where(i => i.isSelected).Select(i => i.player.userId).ToArray();
            if (ids.Length == 0)
            {
                return;
            }
            BigFarmSounds.instance.playClick();
            // The window closes before the callback runs, so whatever the callback opens comes
            // after it.
            Game.Facade.WindowsManager.CloseWindow();
            if (_callbackOk != null)
            {
                _callbackOk(ids);
            }
        }
    }
}
