/*
 * Initialize must run first: it stores the field object that OnUpgradeClick later reads, and it
 * fills both item views from the building's library item and from the item its child_id names. The
 * click looks that child up again and checks the purchase before closing the window. It then goes
 * ahead with the purchase and switches the building into its upgrade state, using the current time
 * as the start. The local change is made before the server packet, which is sent without waiting
 * for a reply.
 */
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.field;
using com.evvidor.bigfarm.library;
using com.evvidor.bigfarm.network;
using EcoFarm.Core;
using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm
{
    /// <summary>
    /// Shows a building next to what it becomes (its library child), the level the upgrade needs
    /// and its price; Upgrade pays and starts the upgrade.
    /// </summary>
    public class UpgradeWindow : WindowWithCloseButton
    {
        [SerializeField] private UpgradeWindowItem _current;
        [SerializeField] private UpgradeWindowItem _next;
        [SerializeField] private Text _requiredLevelText;
        [SerializeField] private ButtonWithPriceSprite _upgradeButton;

        private GameFieldObject _gameFieldObject;

        public void Initialize(GameFieldObject gameFieldObject)
        {
            _gameFieldObject = gameFieldObject;
            Title = BigFarmTexts.TXT_UPGRADE_TITLE;
            LibraryItem item = gameFieldObject.libraryItem;
            // Initialize relies on child_id naming a library item, since next's fields are read
            // straight away without a check.
            LibraryItem next = Library.instance.getItemById(item.child_id);

            _current.Text = item.title;
            _current.Sprite = item;
            _current.SetBack(item.fieldBackFrame);
            _next.Text = next.title;
            _next.Description = BigFarmTexts.TXT_UPGRADE_TEXT;
            _next.Sprite = next;
            _next.SetBack(next.fieldBackFrame);

            // With no shop data the required level is 0 and the text reads 0. For example, a child
            // with minLevel 5 and a player at level 4 gives a disabled button.
            int minLevel = next.shopData != null ? next.shopData.minLevel : 0;
            _requiredLevelText.text = BigFarmTexts.TXT_UPGRADE_REQUIRED_LEVEL + " " + minLevel;
            _upgradeButton.Title = BigFarmTexts.TXT_UPGRADE_BTN;
            if (next.shopData != null)
            {
                _upgradeButton.Price = next.shopData.price;
            }
            _upgradeButton.Interactable = GameController.instance.playerSelf.level >= minLevel;
        }

        /// <summary>
        /// Pays the child item's price and starts the upgrade (state 6); the building's state
        /// machine ends it after the child's building time (onUpgradeFinished).
        /// </summary>
        public void OnUpgradeClick()
        {
            var game = GameController.instance;
            LibraryItem next = Library.instance.getItemById(_gameFieldObject.libraryItem.child_id);
            // When this check fails the window stays open and nothing is paid.
            if (!game.checkCanBuy(next, true))
            {
                return;
            }
            BigFarmSounds.instance.playClick();
            Game.Facade.WindowsManager.CloseWindow();
            game.checkCanBuy(next, false, true);
            // The start time here and the operation time in the packet both come from
            // UnixTimeRound, and the child's building time is counted from this start.
            _gameFieldObject.buildingData.buildingTime = Singleton<TimeManager>.Instance.UnixTimeRound;
            _gameFieldObject.buildingData.state = 6;
            game.processModifiresForUpgrade(_gameFieldObject);
            _gameFieldObject.buildingData.updateStateIcon();

            var packet = new BigFarmNetworkPacket(BigFarmNetworkPacket.METHOD_UPGRADE_FIELD_OBJECT);
            packet.addField(BigFarmNetworkPacket.FIELD_OID, _gameFieldObject.objectId);
            packet.addField(BigFarmNetworkPacket.FIELD_OTYPE, next.id);
            packet.addField(BigFarmNetworkPacket.FIELD_OPERATION_TIME, Singleton<TimeManager>.Instance.UnixTimeRound);
            BigFarmNetwork.instance.sendPacket(packet);
        }
    }
}
