/*
 * Shows one inventory entry as a clickable tile. SetData binds the record, loads its library icon,
 * writes the quantity label and caches whether the item counts as a booster. OnGUI then toggles
 * the booster gear on every GUI pass, and a pointer click hands the tile itself to the callback
 * set by the owning pane.
 */
using System;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.library;
using com.evvidor.social;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace EcoFarm
{
    public class InventoryWindowItem : MonoBehaviour, IPointerClickHandler
        {
            [SerializeField] private AssetIcon _image;
            [SerializeField] private GameObject _boosterGear;
            [SerializeField] private Text _quantity;
            
            private Animator _gear;
            private InventoryItem _inventoryItem;
            private Action<InventoryWindowItem> _callback;
            private bool _isBooster;
            
        public void SetData(InventoryItem item)
        {
            _inventoryItem = item;
            _image.Load(Library.instance.getItemById(item.libraryItemId));
            var libraryItem = Library.instance.getItemById(item.libraryItemId);
            // Only a negative warehouseCapacity gives the "qty/max" form. With no modifier data,
            // or a zero or positive capacity, the label is the plain count.
            if (libraryItem.modifierData != null && libraryItem.modifierData.warehouseCapacity < 0)
            {
                // Item has a modifier, so its cap comes from warehouse capacity divided by the
                // negated modifier capacity; e.g. 200 / -(-50) gives "qty/4". Integer division if
                // both are ints. What the storage yard keeps takes no warehouse room: its count alone.
                var maxQty =
                    GameController.instance.playerSelf.warehouseCapacityWithMultiplier /
                    -libraryItem.modifierData.warehouseCapacity;
                _quantity.text = item.qty + "/" + maxQty;
            }
            else
                _quantity.text = item.qty.ToString();

            _isBooster = BoostManager.checkItemIsBooster(item.libraryItemId);
        }
        
        private void OnGUI()
        {
            if (GameController.instance == null)
                return;

            // The && skips the boost lookup for non-boosters, so a tile that never got SetData
            // (flag false, item null) is not dereferenced here. The gear shows only while the time
            // left is above zero.
            _boosterGear.SetActive(_isBooster && GameController.instance.boostManager.getBoosterTimeLeft(_inventoryItem.libraryItemId) > 0);
        }
        
        public Action<InventoryWindowItem> Callback
        {
            set => _callback = value;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // With no callback assigned, clicks do nothing.
            if(_callback == null) return;
            _callback.Invoke(this);
        }

        public InventoryItem InventoryItem => _inventoryItem;

        public bool isBooster => _isBooster;
    }
}
