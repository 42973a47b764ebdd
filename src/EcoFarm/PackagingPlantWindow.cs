/*
 * Lets the player choose warehouse items to load into a packaging container for a recipe. Each
 * allowed inventory item appears in the first container. Clicking it moves one unit into a
 * matching reserved row in the second container and adds its recyclePrice to containerFill;
 * clicking a reserved row reverses that. Packing is allowed once the fill reaches the size taken
 * from the first ingredient's capacity. Packing closes the window and hands the reserved amounts
 * to GameController.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.library;
using com.evvidor.bigfarm.field;

namespace EcoFarm
{
    public class PackagingPlantWindow : WindowWithCloseButton
    {
        [SerializeField]
        private PackagingWindowItem _itemPrefab;

        [SerializeField]
        private Transform _container1;

        [SerializeField]
        private Transform _container2;

        [SerializeField]
        private Transform _cacheCont;

        [SerializeField]
        private Text _captionInventory;

        [SerializeField]
        private Text _captionPacked;

        [SerializeField]
        private Text _captionInfo;


        [SerializeField]
        private Text _packedCount;

        [SerializeField]
        private ButtonWithText _buttonPack;

        GameFieldObject _gameFieldObject;
        RecipeVO _recipe;

        EcoFarm.Core.Cache<PackagingWindowItem> _cache;

        /// <summary>
        /// Running total of the recyclePrice of every reserved unit; it can go past _containerSize.
        /// </summary>
        uint _containerFill;
        uint _containerSize;

        /// <summary>
        /// Rows keyed by library item id: _itemsById for warehouse rows, _itemsReservedById for
        /// rows already placed in the container.
        /// </summary>
        Dictionary<string, PackagingWindowItem> _itemsById;
        Dictionary<string, PackagingWindowItem> _itemsReservedById;

        public void Initialize(GameFieldObject gameFieldObject, RecipeVO recipe)
        {
            // The first call also creates the dictionaries and sets fixed captions; later calls
            // reuse them.
            if (_cache == null)
            {
                _cache = new EcoFarm.Core.Cache<PackagingWindowItem>(_itemPrefab, _cacheCont, false, false);
                _itemsById = new Dictionary<string, PackagingWindowItem>();
                _itemsReservedById = new Dictionary<string, PackagingWindowItem>();

                Title = BigFarmTexts.TXT_PACKAGING_TITLE;
                _captionInventory.text = BigFarmTexts.TXT_PACKAGING_WAREHOUSE_TITLE;
                _captionPacked.text = BigFarmTexts.TXT_PACKAGING_CONTAINER_TITLE;
                _captionInfo.text = BigFarmTexts.TXT_PACKAGING_HELP;
                _buttonPack.Title = BigFarmTexts.TXT_PACKAGING_BUTTON;
            }

            var player = GameController.instance.playerSelf;
            var inventory = player.inventory;
            var library = Library.instance;

            _gameFieldObject = gameFieldObject;
            _recipe = recipe;
            _containerSize = 0;


            // The container size stays 0 if the recipe has no first ingredient or its item is
            // unknown, and with size 0 canPack is never true.
            if (_recipe.ingredient1 != null)
            {
                var libItem = library.getItemById(_recipe.ingredient1.item);
                if (libItem != null)
                {
                    _containerSize = (uint)libItem.capacity;
                }
            }

            _itemsById.Clear();
            _itemsReservedById.Clear();

            // All rows go back to the pool after the dictionaries are cleared, so nothing from a
            // previous recipe stays listed.
            _cache.ReturnToCacheAll();

            List<InventoryItem> items = inventory.Items;
            foreach (InventoryItem item in items)
            {
                // Only items in stock, known to the library, with a non-zero recyclePrice are
                // listed. If the plant has tags, an item must also share at least one tag with it.
                if (item.qty == 0)
                    continue;

                var libItem = library.getItemById(item.libraryItemId);
                if (libItem == null)
                    continue;

                if (libItem.recyclePrice == 0)
                    continue;

                if (_gameFieldObject.libraryItem.tags != null)
                {
                    if (libItem.tags == null || !Tags.haveCommonTags(_gameFieldObject.libraryItem.tags, libItem.tags))
                    {
                        continue;
                    }
                }

                var go = getItem(item, libItem);
                go.SetData(item, libItem);
                go.callBack = handlerPackItem;
                go.transform.SetParent(_container1, false);
            }

            // Resets the counter text and turns the pack button off through the setter.
            containerFill = 0;
        }

        bool canPack
        {
            get
            {
                // True once the fill reaches the size, for example a fill of 12 with a size of 10.
                return _containerSize > 0 && _containerFill >= _containerSize;
            }
        }

        public uint containerFill
        {
            get
            {
                return _containerFill;
            }
            set
            {
                _containerFill = value;

                // The shown count is capped at the size. For example, a fill of 13 with a size of
                // 10 shows "10 / 10".
                _packedCount.text = Mathf.Min(_containerFill, _containerSize).ToString() + " / " + _containerSize.ToString();

                _buttonPack.Interactable = canPack;
            }
        }

        /// <summary>
        /// Returns the existing row for this library id, or takes one from the pool and records it.
        /// Two inventory entries with the same id share one row.
        /// </summary>
        PackagingWindowItem getItem(InventoryItem inventoryItem, LibraryItem libraryItem)
        {
            PackagingWindowItem item = null;
            if (!_itemsById.TryGetValue(libraryItem.id, out item))
            {
                item = _cache.GetFromCache();
                _itemsById.Add(libraryItem.id, item);
                item.SetData(inventoryItem, libraryItem);
            }
            return item;
        }

        /// <summary>
        /// Reserved rows are created with no inventory item, so their count is the number reserved.
        /// </summary>
        PackagingWindowItem getReservedItem(InventoryItem inventoryItem, LibraryItem libraryItem)
        {
            PackagingWindowItem item = null;
            if (!_itemsReservedById.TryGetValue(libraryItem.id, out item))
            {
                item = _cache.GetFromCache();
                _itemsReservedById.Add(libraryItem.id, item);
                item.SetData(inventoryItem, libraryItem);
            }
            return item;
        }

        /// <summary>
        /// Rows with nothing left are ignored. Once the container is full, further clicks only play
        /// the sound. The last unit can overshoot the size, for example a fill of 8 plus a price of
        /// 5 gives 13.
        /// </summary>
        public void handlerPackItem(PackagingWindowItem item)
        {
            if (item != null && item.count > 0)
            {
                BigFarmSounds.instance.playClick();

                if (canPack)
                    return;

                containerFill += item.libraryItem.recyclePrice;

                PackagingWindowItem reservedItem = getReservedItem(null, item.libraryItem);

                // The warehouse row has no reservations yet, so the reserved row is new for this
                // pass. It is zeroed, moved into the container and wired to unpack.
                if (item.reserved == 0)
                {
                    reservedItem.reserved = 0;
                    reservedItem.transform.SetParent(_container2, false);
                    reservedItem.callBack = handlerUnpackItem;
                }
                reservedItem.reserved += 1;
                item.reserved += 1;
            }
        }

        /// <summary>
        /// Undoes one pack step: it subtracts the weight, gives a unit back to the warehouse row,
        /// and pools the reserved row when its count reaches 0.
        /// </summary>
        void handlerUnpackItem(PackagingWindowItem item)
        {
            if (item != null && item.reserved > 0)
            {
                BigFarmSounds.instance.playClick();

                containerFill -= item.libraryItem.recyclePrice;

                if (_itemsById.ContainsKey(item.libraryItem.id))
                {
                    PackagingWindowItem original = _itemsById[item.libraryItem.id];
					if(original != null)
					{
                    	original.reserved--;
					}
                }

                item.reserved--;

                if (item.reserved == 0)
                {
                    _itemsReservedById.Remove(item.libraryItem.id);
                    _cache.ReturnToCache(item);
                }
            }
        }

        /// <summary>
        /// Ignored while a tutorial arrow blocks input, or until the container is full.
        /// </summary>
        public void handlerPackClick()
        {
            if(Game.Facade.TutorialManager.BlockedByTutorialArrow)
                return;

            if (!canPack)
                return;

            GameFieldObject go = _gameFieldObject;
            RecipeVO recipe = _recipe;

            Vector<PriceVO> packingBags = new Vector<PriceVO>();
            // Each child of the second container is a reserved row and becomes one item id and
            // quantity pair in the request.
            foreach (Transform i in _container2.transform)
            {
                PackagingWindowItem witem = i.GetComponent<PackagingWindowItem>();
                packingBags.push(new PriceVO(witem.libraryItem.id, witem.reserved));
            }

            BigFarmSounds.instance.playClick();
            Game.Facade.WindowsManager.CloseWindow();
            GameController.instance.onStartPackaging(go, recipe, packingBags);
        }
    }
}
