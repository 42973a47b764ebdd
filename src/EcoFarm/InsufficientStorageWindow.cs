/*
 * Window reporting that an item has no storage room, with options to sell it, send it by
 * transport, upgrade the warehouse or open the inventory. SetData must run before the buttons are
 * used. It fills the item view, picks one of three messages, decides whether OK upgrades the
 * warehouse, and shows or hides the send button. The click handlers then rely on _libraryItem and
 * canUpgradeWarehouse set there. Each handler closes the window before acting. The window
 * lifecycle callbacks do nothing, and a fader click only closes the window.
 */
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.@field;
using com.evvidor.bigfarm.gui;
using com.evvidor.bigfarm.library;
using com.evvidor.bigfarm.transport;
using com.evvidor.utils;
using com.evvidor.windows;
using EcoFarm.Core;
using flash.geom;
using flash.utils;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

namespace EcoFarm
{
    public class InsufficientStorageWindow : WindowWithCloseButton, WindowWithActions
    {
        [SerializeField]
        private AssetIcon _icon;
        [SerializeField]
        private Text _itemTitile;
        [SerializeField]
        private Text _info;
        [SerializeField]
        private ButtonWithText _button;
        [SerializeField]
        private InventoryWindowItem _item;
        [SerializeField]
        private Button _btnSell;
        [SerializeField]
        private Button _btnSend;
        [SerializeField]
        private Text _upgradeWarehouseText;

        private LibraryItem _libraryItem;
        /// <summary>
        /// Set by SetData and read by handlerOkClick to choose between a plain close and opening
        /// the upgrade window.
        /// </summary>
        private bool canUpgradeWarehouse;

        public void SetData(LibraryItem libraryItem)
        {
            // The window has no title; the item's name goes in _itemTitile instead.
            Title = string.Empty;
            _libraryItem = libraryItem;
            var inventoryItem = GameController.instance.playerSelf.inventory.getItem(libraryItem.id);
            _item.SetData(inventoryItem);
            _itemTitile.text = _libraryItem.title;
            _button.Title = BigFarmTexts.TXT_BTN_OK;

            var warehouse = FindWarehouse();
            // An upgrade is offered only when the first warehouse object on the field exists, its
            // library item has a child_id, and its building state equals 3.
            canUpgradeWarehouse = warehouse != null && warehouse.libraryItem.child_id != null && warehouse.buildingData.state == 3;
            // The same condition picks the button caption: upgrade when possible, close otherwise.
            _upgradeWarehouseText.text = canUpgradeWarehouse ? BigFarmTexts.TXT_UPGRADE_WAREHOUSE_BTN : BigFarmTexts.TXT_BTN_CLOSE;

            // Items whose modifierData has a negative warehouse2Capacity get a second-warehouse
            // message, chosen by whether such a building is on the field. Every other item gets
            // the general capacity message.
            if (_libraryItem.modifierData != null && _libraryItem.modifierData.warehouse2Capacity < 0)
            {
                // second warehouse no capacity
                if (isWarehouse2Exists)
                {
                    _info.text = BigFarmTexts.TXT_NO_WAREHOUSE2_CAPACITY;
                }
                // second warehouse building not found
                else
                {
                    _info.text = BigFarmTexts.TXT_NO_WAREHOUSE2_BUILDING;
                }
            }
            else
            {
                _info.text = BigFarmTexts.TXT_NO_WAREHOUSE_CAPACITY;
            }

            _btnSell.GetComponentInChildren<Text>(true).text = BigFarmTexts.TXT_RECYCLE_BTN_SELL_ALL;
            _btnSend.GetComponentInChildren<Text>(true).text = BigFarmTexts.TXT_VEHICLES_SEND_BTN;

            // Send is shown only when a trip exists for this cargo and the vehicle can either be
            // bought or has a nonzero total including child items.
            var tripVO = TransportManager.instance.getAvailableTripByCargoId(_libraryItem.id);
            if (tripVO != null)
            {
                var canGetVehicle = GameController.instance.CanBuyItem(tripVO.vehicle);
                // no vehicle, no required items
                if (!canGetVehicle && GameController.instance.getResourceValueTotalWithChilds(tripVO.vehicleId, false) == 0)
                {
                    _btnSend.gameObject.SetActive(false);
                }
                else
                {
                    _btnSend.gameObject.SetActive(true);
                }
            }
            else
            {
                _btnSend.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// check existence of second warehouse on field
        /// </summary>
        private bool isWarehouse2Exists
        {
            get
            {
                // Returns true at the first warehouse2List entry with a positive count on the
                // field, child items included. An empty list gives false.
                for (var i = 0; i < Library.instance.warehouse2List.length; i++)
                {
                    var eachLI = Library.instance.warehouse2List.args[i];
                    if (GameController.instance.getResourceValueOnFieldWithChilds(eachLI.id) > 0)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        
        /// <summary>
        /// Recycle all items of current type
        /// </summary>
        public void HandlerSellClick()
        {
            // The sell button's world position is passed as the starting point for the recycle.
            var posA = new Point(_btnSell.gameObject.transform.position.x, _btnSell.gameObject.transform.position.y);
            // The whole inventory quantity of this item is recycled, cast to int.
            var qty = GameController.instance.playerSelf.inventory.getItemQty(_libraryItem.id);
            var libItem = Library.instance.getItemById(_libraryItem.id);
            GameController.instance.recycleObject(libItem, (int)qty, posA);
            Game.Facade.WindowsManager.CloseWindow();
        }
        /// <summary>
        /// Send all items of current type
        /// </summary>
        public void HandlerSendClick()
        {
            BigFarmSounds.instance.playClick();
            BigFarmGUI.instance.kill();

            // The window is closed first, then the trip is looked up again by cargo id instead of
            // reusing the one found in SetData.
            OnCloseClick();

            var tripVO = TransportManager.instance.getAvailableTripByCargoId(_libraryItem.id);
            GameController.instance.TrySendItemWithoutDialog(tripVO, null);
        }

        public void handlerOkClick()
        {
            // The window closes before the upgrade window opens. FindWarehouse runs again, so it
            // targets whatever warehouse object is first at click time.
            Game.Facade.WindowsManager.CloseWindow();

            // upgrade warehouse
            if (_libraryItem != null && canUpgradeWarehouse)
            {
                Game.Facade.UserInterface.ShowUpgradeWindow(FindWarehouse());
            }
        }

        /// <summary>
        /// Открытие окна своего инвентаря
        /// </summary>
        public void HandlerOpenWarehouseClick()
        {
            Game.Facade.WindowsManager.CloseWindow();
            if (_libraryItem != null)
            {
                BigFarmGUI.instance.openInventoryWindow(_libraryItem.id);
            }
        }

        /// <summary>
        /// Returns the first field object of the library's warehouse item. It logs an error and
        /// returns null when the library has none.
        /// </summary>
        private static GameFieldObject FindWarehouse()
        {
            var warehouse = Library.instance.Warehouse;
            if (warehouse == null)
            {
                Debug.LogError("Warehouse not found");
                return null;
            }
            return warehouse.GetFirstGameFieldObject();
        }

        public void beforeWindowShown()
        {
        }
        public void afterWindowShown()
        {

        }
        public void beforeWindowHidden()
        {
        }
        public void afterWindowHidden()
        {
        }
        public void onFaderClick()
        {
            Game.Facade.WindowsManager.CloseWindow();
        }
    }
}
