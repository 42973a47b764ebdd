/*
 * Implements the GameController resource layer. It checks whether the player can build, buy,
 * exchange, store or remove library items against population, electricity, commerce, government,
 * garage, warehouse and item limits. It reads and changes item quantities through
 * playerSelf.inventory and the library's per-item field counters, including totals over
 * parent-to-child item chains. It reacts to inventory events to raise player and reputation
 * levels, unlock the city park and notify missions and marketing. Payment completion and vehicle
 * speed-ups spend or credit resources, play sounds and, for speed-ups, send a network packet after
 * the local state has changed.
 */
using System;
using EcoFarm.Billing;
using EcoFarm.Core;
using flash;
using flash.display;
using flash.events;
using EcoFarm;
using UnityEngine;
using Random = System.Random;

namespace com.evvidor.bigfarm
{
	using static EcoFarm.Game.Facade;
    using com.evvidor.bigfarm.data;
    using com.evvidor.bigfarm.library;
    using com.evvidor.bigfarm.missions;
    using com.evvidor.bigfarm.network;
    using com.evvidor.bigfarm.transport;
    using com.evvidor.bigfarm.gui;
    using com.evvidor.runtime;


    public partial class GameController : IRuntime, IGameController
    {
        /// <summary>
        /// With reverse false, checks that placing the item keeps every negative modifier covered
        /// by the player's current totals; with reverse true, checks that removing it leaves them
        /// covered. Returns true when the item has no modifierData. Interactive only controls
        /// whether message windows open, although the commerce and government shortfall windows
        /// open either way.
        /// </summary>
        public bool checkModifiers(library.LibraryItem libraryItem, bool reverse = false, bool interactive = false, bool moveToWarehouse = false)
        {
            var modifier = libraryItem.modifierData;
            if (reverse == false)
            {
                if (modifier == null)
                {
                    return true;
                }

                // A negative capacity with a real garage type means the item occupies that many
                // garage slots. Example: freeSpace 1 and capacity -2 gives -1, so the check fails.
                // Having no garage building at all also fails.
                if (modifier.capacity < 0 && modifier.garageType != TransportFieldObject.TYPE_NONE)
                {
                    var garage = playerSelf.getGarageByType(modifier.garageType);
                    if (garage.buildingFieldObjects.length == 0 || garage.freeSpace + modifier.capacity < 0)
                    {
                        if (interactive)
                        {
                            // noNpc picks between a "building required" text and a "no capacity"
                            // text for most garage types.
                            var noNpc = garage.buildingFieldObjects.length == 0;
                            string message = null;
                            var npcName = GarageType.getNPCbyGarageType(modifier.garageType);
                            string garageItemId = null;
                            switch (modifier.garageType)
                            {
                                case TransportFieldObject.TYPE_AMBULANCE:
                                    message = noNpc
                                        ? BigFarmTexts.TXT_FOR_BUY_CAR_NEED_AMBULANCE_BUILDING
                                        : BigFarmTexts.TXT_NO_AMBULANCE_CAPACITY;
                                    garageItemId = garage.libraryItemId;
                                    break;
                                case TransportFieldObject.TYPE_FIRESERVICE:
                                    message = noNpc
                                        ? BigFarmTexts.TXT_FOR_BUY_CAR_NEED_FIRE_DEPT_BUILDING
                                        : BigFarmTexts.TXT_NO_FIRE_CAPACITY;
                                    garageItemId = garage.libraryItemId;
                                    break;
                                case TransportFieldObject.TYPE_GARAGE:
                                    message = noNpc
                                        ? BigFarmTexts.TXT_FOR_BUY_CAR_NEED_GARAGE_BUILDING
                                        : BigFarmTexts.TXT_NO_GARAGE_CAPACITY;
                                    garageItemId = garage.libraryItemId;
                                    break;
                                case TransportFieldObject.TYPE_POLICE:
                                    message = noNpc
                                        ? BigFarmTexts.TXT_FOR_BUY_CAR_NEED_POLICE_BUILDING
                                        : BigFarmTexts.TXT_NO_POLICE_CAPACITY;
                                    garageItemId = garage.libraryItemId;
                                    break;
                                case TransportFieldObject.TYPE_TAXI:
                                    message = noNpc
                                        ? BigFarmTexts.TXT_FOR_BUY_CAR_NEED_TAXI_BUILDING
                                        : BigFarmTexts.TXT_NO_TAXI_CAPACITY;
                                    garageItemId = garage.libraryItemId;
                                    break;
                                case TransportFieldObject.TYPE_TERMINAL:
                                    message = noNpc
                                        ? BigFarmTexts.TXT_FOR_BUY_CAR_NEED_TERMINAL_BUILDING
                                        : BigFarmTexts.TXT_NO_TERMINAL_CAPACITY;
                                    garageItemId = garage.libraryItemId;
                                    break;
                                // The school bus ignores noNpc and scans field objects with
                                // schoolCapacity > 0. The first such object found decides the
                                // outcome: a kindergarten keeps the school message, while a school
                                // switches the message and the shop target to the kindergarten.
                                case TransportFieldObject.TYPE_SCHOOLBUS:
                                    message = BigFarmTexts.TXT_FOR_BUY_CAR_NEED_SCHOOL_BUILDING;
                                    garageItemId = "school";
                                    foreach (var fieldObject in field.children.args)
                                    {
                                        if (fieldObject.buildingData == null || fieldObject.libraryItem == null ||
                                            fieldObject.libraryItem.modifierData == null)
                                            continue;

                                        if (fieldObject.libraryItem.modifierData.schoolCapacity > 0)
                                        {
                                            if (fieldObject.libraryItem.id == "kindergarten")
                                                break;
                                            else if (fieldObject.libraryItem.id == "school")
                                            {
                                                message = BigFarmTexts.TXT_FOR_BUY_CAR_NEED_KINDERGARDEN_BUILDING;
                                                garageItemId = "kindergarten";
                                                break;
                                            }
                                        }
                                    }
                                    break;
                                case TransportFieldObject.TYPE_SHIP:
                                    message = noNpc
                                        ? BigFarmTexts.TXT_FOR_BUY_SHIP_PORT_REQUIRED
                                        : BigFarmTexts.TXT_NO_PORT_CAPACITY;
                                    garageItemId = garage.libraryItemId;
                                    break;
                                case TransportFieldObject.TYPE_RECYCLE:
                                    message = noNpc
                                        ? BigFarmTexts.TXT_FOR_BUY_CAR_NEED_RECYCLE_BUILDING
                                        : BigFarmTexts.TXT_NO_RECYCLE_CAPACITY;
                                    garageItemId = garage.libraryItemId;
                                    break;
                            }

                            // The window opens only when a text was chosen and GarageType maps the
                            // type to an NPC, so garage types not listed in the switch fail
                            // silently.
                            if (message != null && npcName != null)
                            {
                                // Runs when the message closes. It points a help arrow at the
                                // first garage of the same type whose state is not BUILDING_BUILD.
                                // If none exists, it opens the shop on garageItemId instead.
                                System.Action closeHandlerr = () =>
                                {
                                    var garages = field.getAllGarageBuildings();
                                    for (int i = 0; i < garages.length; i++)
                                    {
                                        if (garages.args[i].libraryItem.modifierData.garageType == modifier.garageType &&
                                            garages.args[i].buildingData.state != BuildingData.BUILDING_BUILD)
                                        {
                                            WindowsManager.CloseAllWindows();
                                            BigFarmGUI.instance.showHelpArrowOnFieldObject(null, garages.args[i], false);
                                            return;
                                        }
                                    }

                                    BigFarmGUI.instance.openShopWindow(garageItemId, null, true, false);
                                };
                                BigFarmGUI.instance.openMessageWindow(null, message, npcName, true, closeHandlerr, true);
                            }
                        }
                        return false;
                    }
                }
                // Population example: total 10 and modifier -12 gives -2, so the check fails. This
                // case also cancels the build in progress whether or not the call is interactive.
                if (modifier.population < 0)
                {
                    if (playerSelf.population.total + modifier.population < 0)
                    {
                        if (interactive)
                        {
                            BigFarmGUI.instance.openMessageWindow(null, BigFarmTexts.TXT_NO_POPULATION, NPC.FOREMAN, true,
                                () => { BigFarmGUI.instance.openShopWindowOnTab("houses"); }, true);
                        }
                        BigFarm.instance.BuildCancelClick();
                        return false;
                    }
                }
                if (modifier.electricity < 0)
                {
                    if (playerSelf.electricity.total + modifier.electricity < 0)
                    {
                        if (interactive)
                        {
                            showNoElectricityWarning();
                        }
                        
                        return false;
                    }
                }
                if (modifier.commerce < 0)
                {
                    if (playerSelf.commerce.total + modifier.commerce < 0)
                    {
                        BigFarmGUI.instance.openMessageWindow(null, BigFarmTexts.TXT_NO_COMMERCE, NPC.FOREMAN, true,
                            () => { BigFarmGUI.instance.openShopWindowOnTab("commerce"); }, true);
                        return false;
                    }
                }
                if (modifier.government < 0)
                {
                    if (playerSelf.government.total + modifier.government < 0)
                    {
                        BigFarmGUI.instance.openMessageWindow(null, BigFarmTexts.TXT_NO_GOVERNMENT, NPC.FOREMAN, true,
                            () => { BigFarmGUI.instance.openShopWindowOnTab("municipal"); }, true);
                        return false;
                    }
                }
            }
            else
            {
                // In reverse mode a null modifier allows removal. Moving a warehouse2-occupying
                // item to the warehouse skips all removal checks.
                if (modifier != null)
                {
                    if (moveToWarehouse && modifier.warehouse2Capacity < 0)
                    {
                    }
                    else
                    {
                        // Any object that supplies electricity, government, commerce, warehouse
                        // capacity or garage capacity is refused outright, whatever the current
                        // totals are.
                        if (modifier.electricity > 0 || modifier.government > 0 || modifier.commerce > 0 ||
                            modifier.warehouseCapacity > 0 || modifier.warehouse2Capacity > 0 ||
                            (modifier.capacity > 0 && modifier.garageType != TransportFieldObject.TYPE_NONE))
                        {
                            if (interactive)
                            {
                                BigFarmGUI.instance.openMessageWindow(null, BigFarmTexts.TXT_CANT_DESTROY_SYSTEM_OBJECT,
                                    NPC.FOREMAN, true);
                            }
                            return false;
                        }
                        else if (modifier.population > 0)
                        {
                            // Houses are refused when removing their population would drive the
                            // total below zero. Example: total 5 and a house giving 8 gives -3, so
                            // removal is refused.
                            if (playerSelf.population.total - modifier.population < 0)
                            {
                                if (interactive)
                                {
                                    BigFarmGUI.instance.openMessageWindow(null, BigFarmTexts.TXT_CANT_DESTROY_HOUSE,
                                        NPC.FOREMAN, true);
                                }
                                return false;
                            }
                        }
                        else if (modifier.commerce > 0)
                        {
                            if (playerSelf.commerce.total - modifier.commerce < 0)
                            {
                                if (interactive)
                                {
                                    BigFarmGUI.instance.openMessageWindow(null, BigFarmTexts.TXT_CANT_DESTROY_COMMERCE,
                                        NPC.FOREMAN, true);
                                }
                                return false;
                            }
                        }
                        else if (modifier.electricity > 0)
                        {
                            if (playerSelf.electricity.total - modifier.electricity < 0)
                            {
                                if (interactive)
                                {
                                    BigFarmGUI.instance.openMessageWindow(null, BigFarmTexts.TXT_CANT_DESTROY_SYSTEM_OBJECT,
                                        NPC.FOREMAN, true);
                                }
                                return false;
                            }
                        }
                    }
                }
            }
            return true;
        }
        
        //загрузка
        public void setResourceValueOnLoad(string itemId, uint value)
        {
            // Used during loading. It sets the stored quantity directly instead of applying a
            // delta through modifyResourceValue.
            playerSelf.inventory.setItemQtyOnLoad(itemId, value);
        }

        /// <summary>
        /// Covers a park certificate that is already owned when the game starts, since the change
        /// handler below fires only on later inventory changes. Does nothing while the city park
        /// feature is disabled.
        /// </summary>
        public void tryUnlockCityParkAfterInitialization()
        {
            if (!BigFarmGlobals.CITY_PARK_ENABLED)
            {
                return;
            }

            int certificateParkQty = getResourceValue(ObjectId.ITEM_CERTIFICATE_PARK);
            if (certificateParkQty > 0)
            {
                unlockCityPark();
            }
        }
        
        /// <summary>
        /// Unlocks the park as soon as the certificate quantity becomes positive. The feature flag
        /// is checked before newValue is read.
        /// </summary>
        private void handlerCertificateParkChanged(FEvent e)
        {
            InventoryEvent inventoryEvent = e as InventoryEvent;

            if (!BigFarmGlobals.CITY_PARK_ENABLED)
            {
                return;
            }
            
            if (inventoryEvent.newValue > 0)
            {
                unlockCityPark();
            }
        }

        /// <summary>
        /// Idempotent: _cityParkUnlocked makes repeated calls from the start-up path and the event
        /// path do nothing after the first.
        /// </summary>
        private void unlockCityPark()
        {
            if (_cityParkUnlocked == true)
            {
                return;
            }
            
            _cityParkUnlocked = true;
            
            Debug.Log("CITY_PARK UNLOCKED");
            
            // The object id range is inclusive at both ends. Ids with no matching field object are
            // skipped.
            for (uint objectId = BigFarmConst.CITY_PARK_OBJECT_FIRST; objectId <= BigFarmConst.CITY_PARK_OBJECT_LAST; objectId++)
            {
                var gameFieldObject = field.getObjectByObjectId(objectId);
                if (gameFieldObject != null)
                {
                    gameFieldObject.mouseEnabled = true;
                }
            }
            
            var sector = field.taggedSectors.getSectorByTag(BigFarmConst.TAG_BLOCKED) as com.evvidor.bigfarm.field.checkers.TagCheckerMask;
            if (sector == null)
            {
                Debug.Log("STRANGE SITUATION");
                return;
            }
            
            // Converts width and height into inclusive end coordinates. Example: X 10 and width 4
            // remove columns 10 through 13.
            sector.removeRectangleArea(BigFarmConst.CITY_PARK_BLOCK_X, BigFarmConst.CITY_PARK_BLOCK_Y,
                                       BigFarmConst.CITY_PARK_BLOCK_X + BigFarmConst.CITY_PARK_BLOCK_WIDTH - 1,
                                       BigFarmConst.CITY_PARK_BLOCK_Y + BigFarmConst.CITY_PARK_BLOCK_HEIGHT - 1);            
        }
        
        [Obsolete("Вызывается из старого окна покупки валюты")]
        public void OnPaymentComplete(PaymentVO payment)
        {
            // Only coin and money payments are handled. Any other itemId returns before anything
            // is credited, so neither the bonus flag nor an event is touched.
            switch (payment.itemId)
            {
                case ObjectId.ITEM_COIN:
                    BigFarmSounds.instance.playBuyCoins();
                    break;
                case ObjectId.ITEM_MONEY:
                    BigFarmSounds.instance.playBuyMoney();
                    break;
                default:
                    return;
            }
            
            // Credits the paid total and any coupons locally. The purchase-complete window opens
            // only when coupons are present.
            playerSelf.firstPaymentBonusEnabled = false;
            modifyResourceValue(payment.itemId, (int)payment.total);
            if (payment.coupons != null)
            {
                modifyResourceValue(ObjectId.ITEM_COUPON, (int)payment.coupons);
                BigFarmGUI.instance.openPurchaseCompleteWindow(payment);
            }
            BigFarm.instance.dispatchEvent(new BigFarmEvent(BigFarmEvent.PAYMENT_COMPLETE));
        }

        /// <summary>
        /// Unlike the overload above, this one credits no resources; it only plays the sound,
        /// clears the first-payment bonus, replaces all open windows with the purchase-complete
        /// window and dispatches PAYMENT_COMPLETE. Non-coin, non-money resource ids return early
        /// with no effect.
        /// </summary>
        public void OnPaymentComplete(IBillingProduct product, PaymentVO payment)
        {
            var productConfig = product.ProductConfig;
            
            switch (productConfig.ResourceId)
            {
                case ObjectId.ITEM_COIN:
                    BigFarmSounds.instance.playBuyCoins();
                    break;
                case ObjectId.ITEM_MONEY:
                    BigFarmSounds.instance.playBuyMoney();
                    break;
                default:
                    return;
            }
            
            playerSelf.firstPaymentBonusEnabled = false;
            WindowsManager.CloseAllWindows();
            BigFarmGUI.instance.openPurchaseCompleteWindow(product, payment);
            BigFarm.instance.dispatchEvent(new BigFarmEvent(BigFarmEvent.PAYMENT_COMPLETE));
        }

        //resources methods --------------->
        public int getResourceValueOnField(string libraryItemId)
        {
            // Returns the library item's counter, which is used here as the count placed on the
            // field. The inventory is not included.
            var item = Library.instance.getItemById(libraryItemId);

            return item.counter;
        }

        /// <summary>
        /// Starts at the topmost parent and follows child_id links to the end of the chain. It sums
        /// each item's field counter, so every item in the chain is counted whichever member is
        /// passed.
        /// </summary>
        public int getResourceValueOnFieldWithChilds(string libraryItemId)
        {
            int total = 0;

            var item = Library.instance.getMostParentObject(libraryItemId);
            while (item != null)
            {
                total += item.counter;
                item = item.child_id == null
                    ? null
                    : Library.instance.getItemById(item.child_id);
            }

            return total;
        }

        /// <summary>
        /// Field counter plus the inventory total for one item id.
        /// </summary>
        public int getResourceValueTotal(string libraryItemId)
        {
            var item = Library.instance.getItemById(libraryItemId);
            var total = (int)playerSelf.inventory.getItemQtyTotal(libraryItemId);

            return total + item.counter;
        }

        /// <summary>
        /// With fromMostParent false the walk starts at the given item, so only it and its
        /// descendants are counted. With true the whole chain from the top parent is counted. Each
        /// step adds inventory plus field quantity.
        /// </summary>
        public int getResourceValueTotalWithChilds(string libraryItemId, bool fromMostParent = false)
        {
            var library = Library.instance;
            int total = 0;

            var item = !fromMostParent
                ? library.getItemById(libraryItemId)
                : library.getMostParentObject(libraryItemId);
            LibraryItem childItem;
            while (item != null)
            {
                total += getResourceValueTotal(item.id);
                childItem = item.child_id == null
                    ? null
                    : library.getItemById(item.child_id);
                item = childItem;
            }
            return total;
        }

        public int getResourceValueInInventory(string libraryItemId)
        {
            return (int)playerSelf.inventory.getItemQtyTotal(libraryItemId);
        }

        /// <summary>
        /// Same chain walk as getResourceValueTotalWithChilds, but it sums only inventory totals.
        /// </summary>
        public int getResourceValueInInventoryWithChilds(string libraryItemId, bool fromMostParent = false)
        {
            var library = Library.instance;
            int total = 0;

            var item = !fromMostParent
                ? library.getItemById(libraryItemId)
                : library.getMostParentObject(libraryItemId);

            LibraryItem childItem;
            while (item != null)
            {
                total += (int)playerSelf.inventory.getItemQtyTotal(item.id);
                childItem = item.child_id == null
                    ? null
                    : library.getItemById(item.child_id);

                item = childItem;
            }
            return total;
        }
        
        /// <summary>
        /// A negative limit forbids buying and zero means unlimited. Otherwise owned copies across
        /// the item and its children, in inventory and on the field, plus count must not exceed the
        /// limit. Example: limit 3 and total 2 allows count 1, since 3 &lt;= 3, but refuses count
        /// 2. An unknown id returns false.
        /// </summary>
        public bool canBuyMoreObjects(string libraryItemId, int count = 1)
        {
            LibraryItem libraryItem = Library.instance.getItemById(libraryItemId);
            if (libraryItem == null)
            {
                return false;
            }
            
            int limit = libraryItem.limit;
            if (limit < 0)
            {
                return false;
            }
            
            if (limit == 0)
            {
                return true;
            }
            
            int total = getResourceValueTotalWithChilds(libraryItemId, false);
            return total + count <= limit;            
        }
        
        /// <summary>
        /// Same limit rules as canBuyMoreObjects, but it counts only field copies, summed over the
        /// whole chain starting from the topmost parent.
        /// </summary>
        public bool canPlaceObjectOnField(string libraryItemId, int count = 1)
        {
            LibraryItem libraryItem = Library.instance.getItemById(libraryItemId);
            if (libraryItem == null)
            {
                return false;
            }
            
            int limit = libraryItem.limit;
            if (limit < 0)
            {
                return false;
            }
            
            if (limit == 0)
            {
                return true;
            }
            
            int total = getResourceValueOnFieldWithChilds(libraryItemId);
            return total + count <= limit;            
        }
        
        /// <summary>
        /// getItemQty is the spendable figure the affordability checks compare against, while the
        /// Visual variant feeds the reputation level check.
        /// </summary>
        public int getResourceValue(string itemId)
        {
            return (int)playerSelf.inventory.getItemQty(itemId);
        }

        public int getResourceValueVisual(string itemId)
        {
            return playerSelf.inventory.getItemQtyVisual(itemId);
        }

        /// <summary>
        /// Counts items stored in the second warehouse, the kind that checkCanAddMoreToInventory
        /// limits by warehouse2 capacity.
        /// </summary>
        public int getFieldObjectsInInventoryValue()
        {
            return (int)playerSelf.inventory.numOfWarehouse2Items;
        }

        public int getFieldObjectsInInventoryValueVisual()
        {
            return (int)playerSelf.inventory.numOfWarehouse2ItemsVisual;
        }

        /// <summary>
        /// After changing the quantity it refreshes the state icons of every building that produces
        /// this item. Those icons may depend on the producer's stock.
        /// </summary>
        public void modifyResourceValue(string itemId, int value)
        {
            playerSelf.inventory.modifyItem(itemId, value);
            var buildings = field.getBuildingsProduced(itemId);
            foreach (var building in buildings)
            {
                building.buildingData.updateStateIcon();
            }
        }

        /// <summary>
        /// Passes false to modifyItem and skips the producer icon refresh. finishModify then
        /// completes such a change for the given delta.
        /// </summary>
        public void modifyResourceValueDelayed(string itemId, int value)
        {
            playerSelf.inventory.modifyItem(itemId, value, false);
        }
        
        public void finishModify(string itemId, int delta)
        {
            playerSelf.inventory.finishModify(itemId, delta);
        }

        /// <summary>
        /// Reservation calls delegate straight to the inventory with the same item and amount.
        /// </summary>
        public void reserveValue(string itemId, int value)
        {
            playerSelf.inventory.reserve(itemId, value);
        }

        public void useReserve(string itemId, int value)
        {
            playerSelf.inventory.useReserve(itemId, value);
        }

        public void cancelReserve(string itemId, int value)
        {
            playerSelf.inventory.cancelReserve(itemId, value);
        }

        /// <summary>
        /// The delta is derived from the event. Example: old 5 and new 8 give +3, and new 2 gives
        /// -3. Missions receive the signed delta, and marketing receives the new value as uint
        /// together with the delta. Non-inventory events are ignored.
        /// </summary>
        private void handlerInventoryRealValueChanged(FEvent e)
        {
            InventoryEvent inventoryEvent = e as InventoryEvent;
	        if (inventoryEvent == null)
		        return;
            
            string itemID = inventoryEvent.itemId;
            int delta = inventoryEvent.newValue - inventoryEvent.oldValue;

            MissionManager.instance.onItemsChangedDelta(itemID, delta);
            
            MarketingManager.Instance.OnResourceChanged(itemID, (uint) inventoryEvent.newValue, delta);
        }

        /// <summary>
        /// Forwards the new oil quantity to OilRefiller.
        /// </summary>
        private void handlerOilRealValueChanged(FEvent e)
        {
            InventoryEvent inventoryEvent = e as InventoryEvent;
            OilRefiller.OnOilModified((uint)inventoryEvent.newValue);
        }

        private void handlerExperienceRealValueChanged(FEvent e)
        {
            checkForNewLevel();
        }

        /// <summary>
        /// Only sets a flag. checkForNewLevelReputation clears it and performs the actual level
        /// check.
        /// </summary>
        private void handlerReputationVisualValueChanged(FEvent e)
        {
            _reputationChanged = true;
        }

        /// <summary>
        /// Raises at most one reputation level per call. It compares the visual reputation points
        /// against the threshold of the current level's object.
        /// </summary>
        private void checkForNewLevelReputation()
        {
            _reputationChanged = false;
            ReputationLevelVO reputationObj = BigFarmGlobals.getReputationObj(playerSelf.reputation);
            if (getResourceValueVisual(ObjectId.ITEM_REPUTATION_POINTS) >= reputationObj.pointsForNextLevel)
            {
                onLevelUpReputation(playerSelf.reputation + 1);
            }
        }

        /// <summary>
        /// Loops so that a large experience gain triggers every skipped level in order. Example:
        /// level 3 reaching the experience of level 5 calls onLevelUp(4) and then onLevelUp(5).
        /// playerSelf.level is incremented before each call.
        /// </summary>
        private void checkForNewLevel()
        {
            var newLevel = BigFarmGlobals.getLevelByExperience(playerSelf.experience);
            while (playerSelf.level < newLevel)
            {
                playerSelf.level += 1;
                onLevelUp(playerSelf.level);
            }
        }

        public void resourceModified(string itemId)
        {
            //so far nothing to do
        }
        //resources methods +++++++++++++++>
        //public methods ---------------->
        public bool checkCanBuy(LibraryItem libraryItem, bool interactive = false, bool withdraw = false)
        {
            // Items without shopData cannot be bought. The limit check runs before the level
            // check, so a limit message wins over a level message.
            if (libraryItem.shopData == null)
            {
                return false;
            }
            if (!checkCanAddMore(libraryItem, 1, interactive))
            {
                return false;
            }
            if (libraryItem.shopData.minLevel > playerSelf.level)
            {
                if (interactive)
                {
                    // The {1} placeholder in the text is replaced with the required level.
                    BigFarmGUI.instance.openMessageWindow(string.Empty, BigFarmTexts.TXT_NO_LEVEL.Replace("{1}", libraryItem.shopData.minLevel.ToString()), NPC.SECRETARY, true);
                }
                return false;
            }
            //deduction price
            if (libraryItem.shopData.price != null)
            {
                var prices = libraryItem.shopData.price;
                // A discount applies to every price entry of the item. With withdraw true, each
                // entry is deducted as soon as it passes its own check, in price-list order.
                var discount = _discounts.getDiscount(libraryItem.id, true);
                foreach (var val in prices.args)
                {
                    PriceVO price;
                    if (discount != null)
                    {
                        // Reduces by a percentage and truncates to uint. Example: cnt 200 at 25
                        // gives 150, and cnt 99 at 10 gives 89.1, which becomes 89.
                        uint finalPrice = (uint) (val.cnt - val.cnt/100f*discount.value);
                        price = new PriceVO(val.item, finalPrice);
                        if (getResourceValue(price.item) < price.cnt)
                        {
                            if (interactive)
                            {
                                // The shortage reaction depends on the currency. Money opens the
                                // bank, coins report the shortfall to marketing, and anything else
                                // opens the insufficient-resources window. Example: needing 150
                                // coins with 100 reports 50.
                                if (price.item == ObjectId.ITEM_MONEY)
                                    BigFarmGUI.instance.openBankWindow(true, price.item, false);
                                else if (price.item == ObjectId.ITEM_COIN)
                                    MarketingManager.Instance.OnCoinsLow((int) price.cnt - getResourceValue(val.item));
                                else
                                    BigFarmGUI.instance.openInsufficientResourcesWindow(price.item, (int)price.cnt);
                            }
                            if (withdraw)
                            {
                                UnityEngine.Debug.LogError("checkCanBuy Недостаточно средств при списании!!!");
                            }
                            return false;
                        }
                        if (withdraw)
                        {
                            modifyResourceValue(price.item, -(int)price.cnt);
                        }
                    }
                    else
                    {
                        if (getResourceValue(val.item) < val.cnt)
                        {
                            if (interactive)
                            {
                                if (val.item == ObjectId.ITEM_MONEY)
                                    BigFarmGUI.instance.openBankWindow(true, val.item, false);
                                else if (val.item == ObjectId.ITEM_COIN)
                                    MarketingManager.Instance.OnCoinsLow((int) val.cnt - getResourceValue(val.item));
                                else
                                    BigFarmGUI.instance.openInsufficientResourcesWindow(val.item, (int)val.cnt);
                            }
                            if (withdraw)
                            {
                                UnityEngine.Debug.LogError("checkCanBuy Недостаточно средств при списании!!!");
                            }
                            return false;
                        }
                        if (withdraw)
                        {
                            modifyResourceValue(val.item, -(int)val.cnt);
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Checks the purchase limit, then warehouse room for cnt units, then the exchange price.
        /// Only when all pass and withdraw is set is the price deducted. No message is shown for a
        /// missing price.
        /// </summary>
        public bool checkCanExchange(LibraryItem libraryItem, int cnt, PriceVO exchangePrice, bool interactive = false, bool withdraw = false)
        {
            if (!checkCanAddMore(libraryItem, cnt, interactive))
            {
                return false;
            }
            if (!checkCanAddMoreToInventory(libraryItem, cnt, interactive))
            {
                return false;
            }
            //deduction
            if (getResourceValue(exchangePrice.item) < exchangePrice.cnt)
            {
                if (withdraw)
                {
                    UnityEngine.Debug.LogError("checkCanExchange Недостаточно средств при списании!!!");
                }
                return false;
            }
            if (withdraw)
            {
                modifyResourceValue(exchangePrice.item, -(int)exchangePrice.cnt);
            }
            return true;
        }

        /// <summary>
        /// Refuses when canBuyMoreObjects fails. When interactive, the message and speaker depend
        /// on the item: buildings get the mayor, cars get the foreman or trucker depending on
        /// garage type, and other item kinds fail without a message.
        /// </summary>
        public bool checkCanAddMore(LibraryItem libraryItem, int cnt = 1, bool interactive = false)
        {
            if (!canBuyMoreObjects(libraryItem.id, cnt))
            {
                if (interactive)
                {
                    if (libraryItem.buildingData != null)
                    {
                        BigFarmGUI.instance.openMessageWindow(null, BigFarmTexts.TXT_LIMIT_BUIULDINGS_OF_ONE_TYPE, NPC.MAYOR, true);
                    }
                    else if (libraryItem.carData != null)
                    {
                        // Cars are expected to carry modifierData here, since its garageType
                        // selects the message.
                        switch (libraryItem.modifierData.garageType)
                        {
                            case TransportFieldObject.TYPE_AMBULANCE:
                            case TransportFieldObject.TYPE_FIRESERVICE:
                            case TransportFieldObject.TYPE_POLICE:
                            case TransportFieldObject.TYPE_TAXI:
                                BigFarmGUI.instance.openMessageWindow(null, BigFarmTexts.TXT_LIMIT_VEHICLES_OF_ONE_TYPE, NPC.FOREMAN, true);
                                break;
                            case TransportFieldObject.TYPE_GARAGE:
                            case TransportFieldObject.TYPE_TERMINAL:
                            case TransportFieldObject.TYPE_SCHOOLBUS:
                            case TransportFieldObject.TYPE_RECYCLE:
                                BigFarmGUI.instance.openMessageWindow(null, BigFarmTexts.TXT_LIMIT_VEHICLES_OF_ONE_TYPE, NPC.TRUCKER, true);
                                break;
                            case TransportFieldObject.TYPE_SHIP:
                                BigFarmGUI.instance.openMessageWindow(null, BigFarmTexts.TXT_LIMIT_SHIPS_OF_ONE_TYPE, NPC.TRUCKER, true);
                                break;
                        }
                    }
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Collects what the object will yield and checks that each yield fits the inventory.
        /// Growing objects use their library growth bonus. Select-product factories use the library
        /// building bonus. Factory types use the current recipe's product and product2. Other
        /// building types produce an empty list and pass.
        /// </summary>
        public bool checkCanFitBonusesInInventory(field.GameFieldObject gameFieldObject, bool interactive = false)
        {
            int i;
            Vector<data.PriceVO> buildingBonuses = null;
            if (gameFieldObject.growData != null)
            {
                buildingBonuses = gameFieldObject.libraryItem.growData.bonus;
            }
            else if (gameFieldObject.buildingData != null)
            {
                buildingBonuses = new Vector<data.PriceVO>();
                if (gameFieldObject.buildingData.buildingType == BuildingData.TYPE_FOR_SELECT_PRODUCT_FACTORY)
                {
                    buildingBonuses = gameFieldObject.libraryItem.buildingData.bonus;
                }
                else if (gameFieldObject.buildingData.buildingType == BuildingData.TYPE_FACTORY || gameFieldObject.buildingData.buildingType == BuildingData.TYPE_FACTORY_SIMPLEST)
                {
                    RecipeVO recipe = gameFieldObject.buildingData.recipe;
                    if (recipe.product != null)
                    {
                        buildingBonuses.push(recipe.product);
                    }
                    if (recipe.product2 != null)
                    {
                        buildingBonuses.push(recipe.product2);
                    }
                }
            }
            if (buildingBonuses != null)
            {
                // Stops at the first yield that does not fit, so at most one capacity window is
                // shown.
                for (i = 0; i < buildingBonuses.length; i++)
                {
                    LibraryItem bonusLibraryItem = Library.instance.getItemById(buildingBonuses.args[i].item);
                    if (!checkCanAddMoreToInventory(bonusLibraryItem, (int)buildingBonuses.args[i].cnt, interactive))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Coins, money, oil and experience are never capacity-limited, and neither are items
        /// without modifierData.
        /// </summary>
        public bool checkCanAddMoreToInventory(LibraryItem libraryItem, int quantity, bool interactive = false)
        {
            var id = libraryItem.id;
            if (id == ObjectId.ITEM_COIN || id == ObjectId.ITEM_MONEY || id == ObjectId.ITEM_OIL || id == ObjectId.ITEM_EXPERIENCE)
            {
                return true;
            }
            LibraryItemModifierData modifierData = libraryItem.modifierData;
            if (modifierData == null)
            {
                return true;
            }
            // A negative warehouseCapacity is the room each unit takes. Example: capacity -2, 10
            // held, adding 3 computes 10 + 3*2 = 16 and compares it with the multiplied warehouse
            // capacity.
            if (modifierData.warehouseCapacity < 0)
            {
                int warehouseCapacityForItem = -modifierData.warehouseCapacity;
                if (getResourceValueInInventory(id) + quantity * warehouseCapacityForItem > playerSelf.warehouseCapacityWithMultiplier)
                {
                    if (interactive)
                    {
                        BigFarmGUI.instance.openInventoryNotCapacityWindow(libraryItem);
                    }
                    return false;
                }
            }
            else if (modifierData.warehouse2Capacity < 0)
            {
                // Warehouse2 items are counted as one slot per item id. The capacity check runs
                // only when none of this id is held yet, so adding more of an id already present
                // always passes.
                if (getResourceValueInInventory(id) == 0)
                {
                    int warehouseCapacityForItem = 1;
                    if (getFieldObjectsInInventoryValue() + quantity * warehouseCapacityForItem > playerSelf.warehouse2CapacityWithMultiplier)
                    {
                        if (interactive)
                        {
                            BigFarmGUI.instance.openInventoryNotCapacityWindow(libraryItem);
                        }
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Validates that the vehicle can speed up and that money covers the price; a shortage
        /// opens the bank. After that it closes the window, deducts locally, marks the state and
        /// then sends the packet with the vehicle id, price and rounded time. The server therefore
        /// learns of the spend after the local state has changed.
        /// </summary>
        public bool vehicleSpeedUpForMoney(VehicleVO vehicle)
        {
            Debug.LogFormat("Vehicle speedup for money {0}", vehicle);
            if (!vehicle.CanSpeedup)
            {
                return false;
            }
            uint price = (uint)vehicle.speedUpPriceMoney;
            if (getResourceValue(ObjectId.ITEM_MONEY) < price)
            {
                BigFarmGUI.instance.openBankWindow(true, ObjectId.ITEM_MONEY, false);
                return false;
            }

            WindowsManager.CloseWindow();

            BigFarmSounds.instance.playSpeedUp();
            MissionManager.instance.onSpeedUpTrip(vehicle.MainCargoLibraryItemId);
            modifyResourceValue(ObjectId.ITEM_MONEY, -(int)price);
            vehicle.state = VehicleVO.SPEEDING_UP_MONEY;
            BigFarmNetworkPacket packet = new BigFarmNetworkPacket(BigFarmNetworkPacket.METHOD_VEHICLE_SPEEDUP_FOR_REAL);
            packet.addField(BigFarmNetworkPacket.FIELD_OID, vehicle.vehicleId);
            packet.addField(BigFarmNetworkPacket.FIELD_ADDITIONAL_PARAMS, price);
            packet.addField(BigFarmNetworkPacket.FIELD_OPERATION_TIME, TimeManager.UnixTimeRound);
            BigFarmNetwork.instance.sendPacket(packet);
            return true;
        }

        /// <summary>
        /// Unlike the money version, this performs no balance check and opens no bank window. Oil
        /// is deducted only while FreeOilManager is inactive, and the packet carries the computed
        /// price in both cases.
        /// </summary>
        public bool vehicleSpeedUpForOil(VehicleVO vehicle)
        {
            Debug.LogFormat("Vehicle speedup for oil {0}", vehicle);
            if (!vehicle.CanSpeedup)
            {
                return false;
            }
            uint price = (uint)vehicle.speedUpPriceOil;
 
            BigFarmSounds.instance.playSpeedUp();
            MissionManager.instance.onSpeedUpTrip(vehicle.MainCargoLibraryItemId);
            if (!FreeOilManager.IsActive)
            {
                modifyResourceValue(ObjectId.ITEM_OIL, -(int) price);
            }

            vehicle.state = VehicleVO.SPEEDING_UP_OIL;

            WindowsManager.CloseWindow();

            BigFarmNetworkPacket packet = new BigFarmNetworkPacket(BigFarmNetworkPacket.METHOD_VEHICLE_SPEEDUP_FOR_OIL);
            packet.addField(BigFarmNetworkPacket.FIELD_OID, vehicle.vehicleId);
            packet.addField(BigFarmNetworkPacket.FIELD_ADDITIONAL_PARAMS, price);
            packet.addField(BigFarmNetworkPacket.FIELD_OPERATION_TIME, TimeManager.UnixTimeRound);
            BigFarmNetwork.instance.sendPacket(packet);
            return true;
        }
    }
}
