/*
 * Shows the items a field object needs and lets the player buy each one or deliver it by special
 * vehicle, then finish or refill the building. Initialize fills the list with pooled
 * BuyItemsWindowItem rows, wires each row's click events back to this window, sets the mode and
 * calls Refresh to enable the finish or refill button. _neededItems and _deliveredItems are shared
 * by Initialize, the row handlers and the Completed check, so Initialize has to run before any
 * click. A delivery click closes the window and makes sure the building has one recipe per needed
 * item, generating missing ones and sending them to the server. It then opens the trip screen for
 * a free special vehicle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.evvidor.windows;
using EcoFarm.Core;
using EcoFarm.Data;
using EcoFarm.Transport;
using EcoFarm.Game;
using UnityEngine;
using UnityEngine.UI;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.@field;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.library;
using com.evvidor.bigfarm.missions;
using com.evvidor.bigfarm.transport;
using com.evvidor.bigfarm.network;
using com.evvidor.social;

namespace EcoFarm
{
    public class BuyItemsWindow : WindowWithCloseButton, WindowWithActions
    {
        /// <summary>
        /// The mode sets which bottom button is visible and how rows behave. FinishBuilding shows
        /// the finish button, RefillBuilding shows the refill button, and BuyItems shows neither.
        /// BuyCollectionItem closes the window after a single purchase.
        /// </summary>
        public enum ModeEnum
        {
            FinishBuilding,
            BuyItems,
            BuyCollectionItem,
            RefillBuilding
        };
        
        [SerializeField] private Transform _listContainer;
        [SerializeField] private Transform _cacheContainer = null;
        [SerializeField] private BuyItemsWindowItem _listItemPrefab = null;
        [SerializeField] private ButtonWithText _buttonFinish = null;
        [SerializeField] private ButtonWithText _buttonRefill = null;
        
        private Cache<BuyItemsWindowItem> _cache = null;
        /// <summary>
        /// Item id and count pairs the window asks for. A row's position in this list is also its
        /// index into the building's recipe list in ItemOnDeliverClick.
        /// </summary>
        private List<PriceVO> _neededItems; // Нам нужно
        /// <summary>
        /// Amounts already handed to the building. Null counts as 0 delivered for every item.
        /// </summary>
        private List<PriceVO> _deliveredItems; // У нас есть
        private ModeEnum _mode;
        private GameFieldObject _gameFieldObject;

        /// <summary>
        /// When true, a purchase that leaves every row complete closes the window.
        /// </summary>
        private bool _autoClose;
        /// <summary>
        /// Runs when the close button is clicked, through UpdateAfterClose.
        /// </summary>
        private Action _callback;
        
        /// <summary>
        /// Refill uses the library item's RefillPrice, with no delivered items and no callback.
        /// Title is set after the generic Initialize because that call overwrites Title when
        /// exactly one item is needed.
        /// </summary>
        public void InitializeAsRefillWindow(GameFieldObject gameFieldObject)
        {
            var neededItems = gameFieldObject.libraryItem.buildingData.RefillPrice;
            Initialize(neededItems, ModeEnum.RefillBuilding, null, false, null, gameFieldObject);
            Title = BigFarmTexts.TXT_REFILL_BUILDING_TITLE;
            _buttonRefill.Title = BigFarmTexts.TXT_REFILL_BUILDING_BUTTON;
        }

        /// <summary>
        /// Takes needed and delivered items from the building data. As with refill, Title is set
        /// after Initialize so the single-item title it may assign is replaced.
        /// </summary>
        public void Initialize(GameFieldObject gameFieldObject)
        {
            var neededItems = gameFieldObject.buildingData.GetItemsForFinishBuilding();
            var deliveredItems = gameFieldObject.buildingData.GetDeliveredItems();
            Initialize(neededItems, ModeEnum.FinishBuilding, null, false, deliveredItems, gameFieldObject);
            Title = BigFarmTexts.TXT_FINISH_BUILDING_TITLE;
            _buttonFinish.Title = BigFarmTexts.TXT_FINISH_BUILDING_BUTTON;
        }

        /// <summary>
        /// Rebuilds the list from scratch on each call and stores all state before Refresh reads
        /// it. autoClose, deliveredItems and gameFieldObject are optional. Delivery clicks throw if
        /// gameFieldObject was not given.
        /// </summary>
        public void Initialize(List<PriceVO> neededItems, ModeEnum mode, Action callback, bool autoClose = false, List<PriceVO> deliveredItems = null, GameFieldObject gameFieldObject = null)
        {
            _gameFieldObject = gameFieldObject;
            _neededItems = neededItems;
            _deliveredItems = deliveredItems;
            _callback = callback;
            _autoClose = autoClose;
            
            var cache = Cache;
            // Sends every row from a previous Initialize back to the pool, so re-initializing does
            // not stack rows.
            cache.ReturnToCacheAll();
            
            foreach (var pair in neededItems)
            {
                LibraryItem item = com.evvidor.bigfarm.library.Library.instance.getItemById(pair.item);
                BuyItemsWindowItem windowItem = cache.GetFromCache();
                // With no delivered list the row shows the full amount as still needed.
                int deliveredCount = _deliveredItems == null ? 0 : _deliveredItems.GetItemCount(pair.item);
                int neededCount = (int)pair.cnt;
                
                // Passing false keeps the prefab's local layout under the list container instead
                // of preserving its world position.
                windowItem.transform.SetParent(_listContainer, false);
                windowItem.Initialize(item, neededCount, deliveredCount, mode, gameFieldObject);
                
                // Each event is removed before it is added. A pooled row wired by an earlier
                // Initialize then keeps exactly one subscription, so one click calls the handler
                // once.
                windowItem.BuyClick -= ItemOnBuyClick;
                windowItem.BuyClick += ItemOnBuyClick;
                windowItem.AskClick -= ItemOnAskClick;
                windowItem.AskClick += ItemOnAskClick;
                windowItem.DeliverClick -= ItemOnDeliverClick;
                windowItem.DeliverClick += ItemOnDeliverClick;
                windowItem.DeliverDisabledClick -= ItemOnDeliverDisabledClick;
                windowItem.DeliverDisabledClick += ItemOnDeliverDisabledClick;
            }

            // Mode is set after the rows and before Refresh, because Refresh reads _mode to choose
            // which button to enable.
            Mode = mode;
            
            // Same remove-then-add pattern, so repeated Initialize calls run the callback only
            // once per close.
            CloseClick -= UpdateAfterClose;
            CloseClick += UpdateAfterClose;

            // With exactly one needed item, the title becomes that item's collection title or the
            // no-resources text. The two building-specific initializers then overwrite it.
            if (_neededItems.Count == 1)
            {
                LibraryItem item = com.evvidor.bigfarm.library.Library.instance.getItemById(_neededItems[0].item);
                if (item.elementOfCollection != null)
                {
                    Title = item.elementOfCollection.title;
                }
                else
                {
                    Title = BigFarmTexts.TXT_NO_RESOURCES;
                }
            }
            
            Refresh();
        }

        public GameFieldObject GameFieldObject { get { return _gameFieldObject; } }

        private void UpdateAfterClose()
        {
            if (_callback != null)
            {
                _callback();
            }
        }

        private ModeEnum Mode
        {
            get
            {
                return _mode;
            }
            set
            {
                _mode = value;
                _buttonFinish.gameObject.SetActive(value == ModeEnum.FinishBuilding);
                _buttonRefill.gameObject.SetActive(value == ModeEnum.RefillBuilding);
            }
        }

        /// <summary>
        /// Passes the row's item to the shop purchase handler, then refreshes the row and the
        /// window's button. A collection-item purchase always closes the window. In other modes it
        /// closes only when auto-close is on and every row is complete.
        /// </summary>
        private void ItemOnBuyClick(BuyItemsWindowItem item)
        {
            BigFarmSounds.instance.playClick();
            BigFarm.instance.handlerShopBuyItem(item.LibraryItem, null, "finish_item");
            
            item.Refresh();
            Refresh();
            
            if (_mode == ModeEnum.BuyCollectionItem)
            {
                OnCloseClick();
            }
            else if (_autoClose && AllItemsBuyed)
            {
                OnCloseClick();
            }
        }

        /// <summary>
        /// Walks the list container's children rather than _neededItems and skips children without
        /// a row component. A list with no rows counts as all bought.
        /// </summary>
        private bool AllItemsBuyed
        {
            get
            {
                for (int i = 0; i < _listContainer.childCount; i++)
                {
                    Transform child = _listContainer.GetChild(i);
                    BuyItemsWindowItem windowItem = child.GetComponent<BuyItemsWindowItem>();
                    if (windowItem == null)
                    {
                        continue;
                    }

                    if (windowItem.Completed == false)
                    {
                        return false;
                    }
                }

                return true;
            }
        }
        
        private void ItemOnAskClick(BuyItemsWindowItem item)
        {
            BigFarmSounds.instance.playClick();
            SocialManager.instance.socialNetwork.askForItem(item.LibraryItem.id);
        }

        /// <summary>
        /// Both checks throw before any side effect, so a window opened without a building cannot
        /// start a delivery.
        /// </summary>
        private void ItemOnDeliverClick(BuyItemsWindowItem item)
        {
            if (_gameFieldObject == null)
            {
                throw new Exception("GameFieldObject required but null");
            }

            if (_gameFieldObject.buildingData == null)
            {
                throw new Exception("GameFieldObject without buildingData");
            }

            BigFarmSounds.instance.playClick();

            // The window closes before the vehicle and recipe lookups, so it stays closed even
            // when no trip can be shown.
            WindowsManager.CloseWindow();
            // The row's position in _neededItems, or -1 when its item id is not in that list.
            int index = GetItemIndex(item);
            VehicleVO vehicle = Facade.TransportManager.GetFreeSpecialVehicle();
            List<int> existingRecipeIds = _gameFieldObject.buildingData.GetRecipeIds();
            // Recipes are rebuilt when the list is missing, shorter than the needed list, or
            // contains a 0. A null list or one holding a 0 is replaced entirely, while a short
            // list without zeros keeps its entries and is topped up. Example: 3 needed items with
            // recipes [5] gives [5, a, b]; with [5, 0, 7] all three are regenerated.
            if (existingRecipeIds == null || existingRecipeIds.Count < _neededItems.Count || IsRecipesContainsZeroes(existingRecipeIds))
            {
                // Серверная ошибка, нет рецепта ни для одного из требуемых для сборки ресурсов
                if (existingRecipeIds == null || IsRecipesContainsZeroes(existingRecipeIds))
                {
                    existingRecipeIds = new List<int>();
                }
                
                // The list's current count is the index of the next needed item, so each generated
                // recipe lines up with its item. GenerateRecipe returns 0 when no recipe
                // qualifies, and such a list is rebuilt again on the next delivery click.
                while (existingRecipeIds.Count < _neededItems.Count)
                {
                    existingRecipeIds.Add(GenerateRecipe(vehicle, _gameFieldObject, _neededItems[existingRecipeIds.Count].item)); 
                }
                
                // Stores the list on the building, then sends it with the object id and the
                // rounded unix time. Ids are joined by semicolons, so [5, 12, 7] becomes "5;12;7".
                _gameFieldObject.buildingData.SetRecipeIds(existingRecipeIds);

                BigFarmNetworkPacket packet = new BigFarmNetworkPacket(BigFarmNetworkPacket.MethodSetObjectRecipes);
                packet.addField(BigFarmNetworkPacket.FIELD_OID, _gameFieldObject.objectId);
                packet.addField("recipes", string.Join(";", existingRecipeIds.Select(x => x.ToString()).ToArray()));
                packet.addField(BigFarmNetworkPacket.FIELD_OPERATION_TIME, Singleton<TimeManager>.Instance.UnixTimeRound);
                BigFarmNetwork.instance.sendPacket(packet);
            }
            // Looks up the row's recipe in the vehicle's car data. If that lookup fails, an error
            // is logged and nothing opens.
            int recipeId = existingRecipeIds[index];
            RecipeNew trip = vehicle.libraryItem.carData.GetRecipe(recipeId);
            if (trip == null)
            {
                Debug.LogErrorFormat("Recipe not found for building {0} ({1})", _gameFieldObject.objectId, _gameFieldObject.libraryItem.id);
                return;
            }
            
            UserInterface.ShowTripsForSpecialVehicle(vehicle, _gameFieldObject, trip, item.LibraryItem.id);
        }

        /// <summary>
        /// 0 marks a missing recipe. A null list returns false, leaving the caller's own null test
        /// to decide.
        /// </summary>
        private bool IsRecipesContainsZeroes(List<int> recipeIds)
        {
            if (recipeIds == null)
            {
                return false;
            }

            foreach (int recipeId in recipeIds)
            {
                if (recipeId == 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Closes this window and shows a message that no special transport is free. When the
        /// message is confirmed, the callback opens the vehicles window for the building's special
        /// vehicle. It does nothing if there is no object or no such vehicle.
        /// </summary>
        private void ItemOnDeliverDisabledClick(BuyItemsWindowItem item)
        {
            WindowsManager.CloseWindow();
            UserInterface.ShowMessageWindow(string.Empty, BigFarmTexts.TXT_NO_FREE_SPECIAL_TRANSPORT, NPC.TRUCKER, false, () =>
            {
                if (_gameFieldObject == null)
                {
                    return;
                }

                VehicleVO vehicle = Facade.TransportManager.GetSpecialTransportForBuilding(_gameFieldObject);
                if (vehicle == null)
                {
                    return;
                }

                UserInterface.ShowVehiclesWindow(vehicle, true, null);
            });
        }

        /// <summary>
        /// Returns the first index whose item id matches the row's item, or -1 when there is none.
        /// </summary>
        private int GetItemIndex(BuyItemsWindowItem item)
        {
            for (int i = 0; i < _neededItems.Count; i++)
            {
                if (item.LibraryItem.id == _neededItems[i].item)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Candidates are the vehicle's recipes with a level below the building's shop minLevel,
        /// which is 10 when there is no shop data. They are sorted by level, at most the 8 highest
        /// are kept, and one is picked at random. Example: minLevel 5 with recipe levels 1, 2, 3,
        /// 4, 4, 6 leaves five candidates. Returns 0 when none qualify.
        /// </summary>
        private int GenerateRecipe(VehicleVO vehicle, GameFieldObject gameFieldObject, string neededItemId)
        {
            List<RecipeNew> allRecipes = vehicle.libraryItem.carData.Recipes;

            // Доступные рецепты
            int buildingLevel = gameFieldObject.libraryItem.shopData == null ? 10 : gameFieldObject.libraryItem.shopData.minLevel;
            List<RecipeNew> availableRecipes = new List<RecipeNew>();
            foreach (RecipeNew recipe in allRecipes)
            {
                if (recipe.Level < buildingLevel)
                {
                    availableRecipes.Add(recipe);
                }
            }
            
            availableRecipes.Sort(RecipeComparisonByLevel);
            // The list is sorted ascending, so removing from the front drops the lowest levels.
            // With 11 candidates, the first 3 are removed.
            if (availableRecipes.Count > 8)
            {
                availableRecipes.RemoveRange(0, availableRecipes.Count - 8);
            }

            if (availableRecipes.Count == 0)
            {
                return 0;
            }

            // The int overload of Random.Range excludes the maximum, so the index is always within
            // 0..Count-1.
            RecipeNew recipeNew = availableRecipes[UnityEngine.Random.Range(0, availableRecipes.Count)];
            
            return recipeNew.Id;
        }

        /// <summary>
        /// Sorts ascending by level. List.Sort is unstable, so recipes of equal level may come out
        /// in any order.
        /// </summary>
        private static int RecipeComparisonByLevel(RecipeNew x, RecipeNew y)
        {
            if (x.Level > y.Level)
            {
                return 1;
            }
            else if (x.Level < y.Level)
            {
                return -1;
            }
            else
            {
                return 0;
            }
        }
        
        /// <summary>
        /// The pool is created on first use from the row prefab, holding spare rows under the cache
        /// container.
        /// </summary>
        private Cache<BuyItemsWindowItem> Cache
        {
            get
            {
                if (_cache == null)
                {
                    _cache = new Cache<BuyItemsWindowItem>(_listItemPrefab, _cacheContainer, false);
                }

                return _cache;
            }
        }

        /// <summary>
        /// Only the current mode's button is updated. In BuyItems and BuyCollectionItem modes this
        /// does nothing.
        /// </summary>
        private void Refresh()
        {
            if (_mode == ModeEnum.FinishBuilding)
            {
                _buttonFinish.Interactable = Completed;
            }

            if (_mode == ModeEnum.RefillBuilding)
            {
                // Refill is enabled only when an object with building data exists and that data
                // reports it can refill now.
                _buttonRefill.Interactable = _gameFieldObject != null && _gameFieldObject.buildingData != null && _gameFieldObject.buildingData.CanRefillNow();
            }
        }
        
        /// <summary>
        /// For each item, subtracts the delivered amount from the need, floors the result at 0, and
        /// compares it to the player's stock. Example: need 10, delivered 4, stock 5 gives a
        /// remaining need of 6, and 5 &lt; 6 returns false. An empty needed list returns true.
        /// </summary>
        private bool Completed
        {
            get
            {
                foreach (var pair in _neededItems)
                {
                    LibraryItem item = com.evvidor.bigfarm.library.Library.instance.getItemById(pair.item);
                    int count = GameController.instance.getResourceValue(item.id);
                    
                    int deliveredCount = _deliveredItems == null ? 0 : _deliveredItems.GetItemCount(pair.item);
                    int neededCount = Math.Max(0, (int) pair.cnt - deliveredCount);
                    
                    if (count < neededCount)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Does nothing while the tutorial check rejects this button. Otherwise the window closes
        /// and the building state decides what follows. State 15 finishes an upgrade with the item
        /// named by child_id, and state 11 opens the building. Any other state only closes the
        /// window.
        /// </summary>
        public void HandlerFinishBuilding()
        {
            if (!Facade.TargetChecker.Check(TutorialArrow.TargetTypeEnum.BuildingFinishButton))
            {
                return;
            }

            BigFarmSounds.instance.playClick();
            GameFieldObject gameFieldObject = _gameFieldObject;
            WindowsManager.CloseWindow();
            if (gameFieldObject.buildingData.state == 15)
            {
                LibraryItem parentItem = com.evvidor.bigfarm.library.Library.instance.getItemById(gameFieldObject.libraryItem.child_id);
                GameController.instance.onUpgradeFinished(gameFieldObject, parentItem);
            }
            else if (gameFieldObject.buildingData.state == 11)
            {
                GameController.instance.openBuilding(gameFieldObject);
            }
        }
        
        /// <summary>
        /// Same tutorial gate as finishing. The building is read before the window closes and is
        /// then passed to the refill call.
        /// </summary>
        public void HandlerRefillClick()
        {
            if (!Facade.TargetChecker.Check(TutorialArrow.TargetTypeEnum.BuildingRefillButton))
            {
                return;
            }

            BigFarmSounds.instance.playClick();
            GameFieldObject gameFieldObject = _gameFieldObject;
            WindowsManager.CloseWindow();
            GameController.instance.RefillBuilding(gameFieldObject);
        }

        /// <summary>
        /// Closing is allowed only when the tutorial check accepts the close button.
        /// </summary>
        public override bool CanClose
        {
            get
            {
                return Facade.TargetChecker.Check(TutorialArrow.TargetTypeEnum.CloseButton);
            }
        }

        /// <summary>
        /// Points the tutorial arrow at the finish button only when every item is in stock.
        /// Otherwise it logs a warning and shows nothing.
        /// </summary>
        public void ShowHelpArrowAuto(MissionRequirement requirement, bool obligatory)
        {
            Debug.Log("Trying to show arrow on BuyItemsWindow element");

            if (Completed)
            {
                Facade.UserInterface.TutorialArrow.ShowOnGui(requirement, _buttonFinish.gameObject, TutorialArrow.TargetTypeEnum.BuildingFinishButton, obligatory, TutorialArrow.RotationEnum.Left, GameFieldObject);
            }
            else
            {
                Debug.LogWarning("Show help arrow failed");
            }
        }

        #region WindowWithActions

        public void beforeWindowShown()
        {
        }

        /// <summary>
        /// Lets the tutorial show an arrow that was waiting for this window to appear.
        /// </summary>
        public void afterWindowShown()
        {
            Facade.TutorialManager.UpdateSuspendedArrow();
        }

        public void beforeWindowHidden()
        {
        }

        public void afterWindowHidden()
        {
        }

        public void onFaderClick()
        {
        }

        #endregion
    }
}
