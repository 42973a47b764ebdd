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
            foreach (var old in _items)
            {
                Destroy(old.gameObject);
            }
            _items.Clear();
            var playerList = PlayerList.getInstance();
            foreach (var player in playerList.players.args)
            {
                if (player == playerList.playerSelf || !player.inGame || !player.can_ask)
                {
                    continue;
                }
                var row = Instantiate(_itemPrefab, _listContainer);
                row.player = player;
                row.Click += OnItemClick;
                _items.Add(row);
            }
            UpdateSelection();
        }

        /// <summary>
        /// Toggles the friend; once callsLeft friends are chosen the others are greyed out.
        /// </summary>
        private void OnItemClick(FriendSelectorWindowItem item)
        {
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
                item.isActive = item.isSelected || selected < _callsLeft;
            }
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
            Game.Facade.WindowsManager.CloseWindow();
            if (_callbackOk != null)
            {
                _callbackOk(ids);
            }
        }
    }
}
