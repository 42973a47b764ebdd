/*
 * Grants in-game rewards and animates them as icons that fly from a screen point to the HUD, plus
 * floating value texts. Each `GenerateBonusFor*` method builds a list of `PriceVO` rewards from
 * fixed amounts, library data and mission generators, converts the source's field position to
 * screen space, and passes the list to `GenerateBonuses`. `GenerateBonuses` splits each reward
 * into pooled `BonusObject` parts, picks their targets and queues a delayed resource change.
 * `Update` steps every active object each frame until its `OnFlyComplete` callback commits the
 * value or just recycles it. `Initialize` must run before any bonus is added, because it creates
 * the pool and the active list.
 */
using System;
using System.Collections.Generic;
using EcoFarm.Core;
using UnityEngine;
using flash.display;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.field;
using com.evvidor.bigfarm.transport;
using com.evvidor.bigfarm.library;
using com.evvidor.bigfarm.missions;

namespace EcoFarm
{
    /// <summary>
    /// Singleton that owns the pool of flying `BonusObject` instances and drives them from its own
    /// `Update`.
    /// </summary>
    public class BonusManager : Singleton<BonusManager>
    {
        /// <summary>
        /// Inactive child object that parks pooled `BonusObject` instances while they are unused.
        /// </summary>
        private Transform _cacheContainer;
        private Cache<BonusObject> _cache;
        /// <summary>
        /// Bonuses currently in flight; each one is stepped in `Update` and removed by its
        /// completion callback.
        /// </summary>
        private List<BonusObject> _bonuses;
        /// <summary>
        /// Running total of preferred heights for the value texts stacked so far; it is reset
        /// whenever a text with index 0 starts a new stack.
        /// </summary>
        private float _cumulativeOffset;

        public void Initialize()
        {
            // Repeated calls do nothing, so the pool and the list are created only once.
            if (_cache != null) return;

            var go = new GameObject("Cache");
            _cacheContainer = go.AddComponent<RectTransform>();
            go.transform.SetParent(transform);
            // The container is deactivated, so instances parked in the pool are not shown.
            go.SetActive(false);

            _cache = new Cache<BonusObject>(Singleton<PrefabsList>.Instance.BonusObject, _cacheContainer, false, false);
            _bonuses = new List<BonusObject>();
        }

        /// <summary>
        /// Flies an item from the vehicle's screen position to a field object. It uses
        /// `CompleteResourceFly`, so arrival only recycles the icon and no resource value is
        /// committed here.
        /// </summary>
        public void AddSpecialVehicleBonus(GameFieldObject gameFieldObject, string itemId, int cnt, VehicleVO vehicle)
        {
            var bonusObject = _cache.GetFromCache();

            bonusObject.Initialize(itemId, cnt, true, BonusObject.TargetTypeEnum.GameFieldObject);

            // A vehicle without a sprite or sprite target falls back to the screen origin (0,0) as
            // the start point.
            var from = vehicle.vehicleSprite == null || vehicle.vehicleSprite.target == null
                ? Vector2.zero
                : (Vector2) FieldToGui(vehicle.vehicleSprite);

            // With the `GameFieldObject` target type, `BonusObject.OnUpdate` converts this world
            // transform to screen space every frame, so the target follows camera moves.
            bonusObject.TargetObject = gameFieldObject.target.transform;
            bonusObject.TargetOffset = Vector2.zero;

            AddFlyingResource(bonusObject, from);
            AddFlyingValueText(itemId, cnt, from);
        }

        /// <summary>
        /// The reverse of a drop: the icon starts at the HUD inventory button and flies into the
        /// building. The value text shows `-cnt` at the button.
        /// </summary>
        public void AddRefillBuildingBonus(GameFieldObject gameFieldObject, string itemId, int cnt)
        {
            var bonusObject = _cache.GetFromCache();

            bonusObject.Initialize(itemId, cnt, true, BonusObject.TargetTypeEnum.GameFieldObject);

            bonusObject.TargetObject = gameFieldObject.target.transform;
            bonusObject.TargetOffset = Vector2.zero;

            var buttonTransform = (Game.Facade.UserInterface.HomeHud as HomeHud).InventoryButton.GetComponent<RectTransform>();

            var to = buttonTransform.position;

            AddFlyingResource(bonusObject, to);
            AddFlyingValueText(itemId, -cnt, to);
        }

        /// <summary>
        /// The `dropOnField` and `fromGUI` parameters are not passed on. Only the list inside the
        /// `Vector` is forwarded to the list overload.
        /// </summary>
        public void GenerateBonuses(Vector<PriceVO> bonuses, Vector2 point, bool dropOnField = true, bool fromGUI = true, int maxNumOfParts = 3, bool flyingText = true)
        {
            GenerateBonuses(bonuses.args, point, maxNumOfParts, flyingText);
        }

        /// <summary>
        /// Plays each sound kind at most once per call, shows one stacked value text per reward,
        /// and splits each reward into up to `maxNumOfParts` flying objects. An empty or null list
        /// does nothing.
        /// </summary>
        public void GenerateBonuses(List<PriceVO> bonuses, Vector2 point, int maxNumOfParts = 3, bool flyingText = true)
        {
            if (bonuses == null || bonuses.Count <= 0)
                return;

            var isCoinSoundPlayed = false;
            var isBonusSoundPlayed = false;

            // Counts rewards, so each value text is offset below the previous one; index 0 resets
            // the stack offset.
            var bonusTextIdx = 0;
            foreach (var bonus in bonuses)
            {
                if (bonus.item == "item_coin")
                {
                    if (!isCoinSoundPlayed)
                    {
                        BigFarmSounds.instance.playCoinOut();

                        isCoinSoundPlayed = true;
                    }
                }
                else
                {
                    if (!isBonusSoundPlayed)
                    {
                        BigFarmSounds.instance.playBonusOut();

                        isBonusSoundPlayed = true;
                    }                    
                }

                if (flyingText)
                {
                    AddFlyingValueText(bonus.item, (int)bonus.cnt, point, bonusTextIdx);
                }
                
                var value = (int)bonus.cnt;

                // The part count is `min(maxNumOfParts, value)`, or 1 when `maxNumOfParts` is zero
                // or less. A reward with count 0 therefore creates no flying object at all.
                var numOfParts = maxNumOfParts > 0 ? (maxNumOfParts <= value ? maxNumOfParts : value) : 1;
                // Each pass takes `floor(remaining / partsLeft)`, so the parts add up exactly to
                // the count. For example, 10 split into 3 parts gives 3 (10/3), then 3 (7/2), then
                // 4 (4/1).
                for (var i = numOfParts - 1; i >= 0; i--)
                {
                    var splitValue = (int)Mathf.Floor((float)value / (i + 1));
                    value -= splitValue;

                    var bonusObject = CreateBonusObject(bonus.item, splitValue, flyingText);
                    AddFlyingBonus(bonusObject, point);
                }

                // The game's resource value is changed through the delayed path for the full
                // count. Each part's arrival later calls `finishModify` with its own share in
                // `CompleteBonusFly`.
                GameController.instance.modifyResourceValueDelayed(bonus.item, (int)bonus.cnt);

                ++bonusTextIdx;
            }
        }

        /// <summary>
        /// Takes an instance from the pool with the target type detected automatically, then
        /// chooses where it flies.
        /// </summary>
        private BonusObject CreateBonusObject(string itemId, int cnt, bool flyingText = false)
        {
            var bonusObject = _cache.GetFromCache();

            bonusObject.Initialize(itemId, cnt, flyingText);
            SetBonusTargetPoint(bonusObject);

            return bonusObject;
        }

        /// <summary>
        /// Arrival calls `CompleteResourceFly`, which only returns the object to the pool and
        /// commits no value.
        /// </summary>
        public void AddFlyingResource(BonusObject bonusObject, Vector2 point)
        {
            //so we no need to calculate local position for bonus object
            bonusObject.transform.SetParent(Game.Facade.UserInterface.BonusesLayer, false);
            bonusObject.transform.position = point;

            bonusObject.OnFlyComplete = CompleteResourceFly;
            _bonuses.Add(bonusObject);
        }

        /// <summary>
        /// Arrival calls `CompleteBonusFly`, which commits the part's value, raises collection
        /// events and plays an arrival effect before recycling.
        /// </summary>
        public void AddFlyingBonus(BonusObject bonus, Vector2 point)
        {
            bonus.transform.SetParent(Game.Facade.UserInterface.BonusesLayer, false);
            bonus.transform.position = point;
            bonus.OnFlyComplete = CompleteBonusFly;
            _bonuses.Add(bonus);
        }

        /// <summary>
        /// Picks the HUD target by target type. The home HUD is used on the player's own farm, and
        /// the friend HUD when visiting a friend. Currency targets get an x offset of 32 from their
        /// icon.
        /// </summary>
        void SetBonusTargetPoint(BonusObject bonus)
        {
            if (!GameController.instance.isVisitingFriend())
            {
                if (bonus.TargetType == BonusObject.TargetTypeEnum.Experience)
                {
                    var targetObject =
                        (Game.Facade.UserInterface.HomeHud as HomeHud).XpIcon.GetComponent<RectTransform>();
                    
                    bonus.TargetOffset = Vector3.zero;
                    bonus.TargetObject = targetObject;
                    // `TargetOffset` is a public `Vector3` field, so its `x` can be changed in
                    // place after the reset.
                    bonus.TargetOffset.x += 32;
                }
                else if (bonus.TargetType == BonusObject.TargetTypeEnum.Coins)
                {
                    Transform targetObject = null;

                    // When the shop window is on top, coins fly to the shop's coin icon instead of
                    // the HUD icon.
                    if (Game.Facade.WindowsManager.WindowOnTop is ShopWindow)
                        targetObject = (Game.Facade.WindowsManager.WindowOnTop as ShopWindow).CoinIcon;
                    else
                        targetObject = (Game.Facade.UserInterface.HomeHud as HomeHud).CoinIcon;

                    bonus.TargetOffset = Vector3.zero;
                    bonus.TargetObject = targetObject;
                    bonus.TargetOffset.x += 32;
                }
                else if (bonus.TargetType == BonusObject.TargetTypeEnum.Money)
                {
                    Transform targetObject = null;

                    if (Game.Facade.WindowsManager.WindowOnTop is ShopWindow)
                        targetObject = (Game.Facade.WindowsManager.WindowOnTop as ShopWindow).RealIcon;
                    else
                        targetObject = (Game.Facade.UserInterface.HomeHud as HomeHud).RealIcon;

                    bonus.TargetOffset = Vector3.zero;
                    bonus.TargetObject = targetObject;
                    bonus.TargetOffset.x += 32;
                }
                else if (bonus.TargetType == BonusObject.TargetTypeEnum.Oil)
                {
                    Transform targetObject = null;

                    if (Game.Facade.WindowsManager.WindowOnTop is ShopWindow)
                    {
                        (Game.Facade.WindowsManager.WindowOnTop as ShopWindow).ShowIconOilTemporarly();

                        targetObject = (Game.Facade.WindowsManager.WindowOnTop as ShopWindow).OilIcon;
                    }
                    else if (Game.Facade.WindowsManager.WindowOnTop is BuyOilWindow)
                        targetObject = (Game.Facade.WindowsManager.WindowOnTop as BuyOilWindow).IconTransform;
                    else
                        targetObject = (Game.Facade.UserInterface.HomeHud as HomeHud).OilIcon;

                    bonus.TargetOffset = Vector3.zero;
                    bonus.TargetObject = targetObject;
                    bonus.TargetOffset.x += 32;
                }
                else if (bonus.TargetType == BonusObject.TargetTypeEnum.Collection)
                {
                    // Collection items get no target transform, so `OnUpdate` steers them toward
                    // the screen center. They are handed to the collection tray, and because their
                    // target type is `Collection` they start with `IsWaiting` set.
                    var collectionTray = Game.Facade.UserInterface.CommonHud.CollectionTray;

                    bonus.TargetOffset = Vector3.zero;
                    bonus.TargetObject = null;

                    collectionTray.AddElement(bonus);
                }
                else
                {
                    // Every other item type flies to the inventory button, with no offset.
                    var targetObject = (Game.Facade.UserInterface.HomeHud as HomeHud).InventoryButton.GetComponent<RectTransform>();

                    bonus.TargetObject = targetObject;
                    bonus.TargetOffset = Vector3.zero;
                }
            }
            else
            {
                // When visiting, only reputation and collection items have their own targets;
                // experience, coins and all others fly to the friend HUD's home button.
                if (bonus.TargetType == BonusObject.TargetTypeEnum.Reputation)
                {
                    var targetObject =
                        (Game.Facade.UserInterface.FriendHud as FriendHud).ReputationIcon.GetComponent<RectTransform>();

                    bonus.TargetOffset = Vector3.zero;

                    bonus.TargetOffset.x += 32;
                    bonus.TargetObject = targetObject;
                }
                else if (bonus.TargetType == BonusObject.TargetTypeEnum.Collection)
                {
                    var collectionTray = Game.Facade.UserInterface.CommonHud.CollectionTray;

                    bonus.TargetOffset = Vector3.zero;
                    // When visiting, the tray supplies the target element that matches the item's
                    // library entry.
                    bonus.TargetObject =
                        collectionTray.GetTargetElement(Library.instance.getItemById(bonus.LibraryItemId));

                    collectionTray.AddElement(bonus);
                }
                else
                {
                    var targetObject = (Game.Facade.UserInterface.FriendHud as FriendHud).HomeButton.GetComponent<RectTransform>();
                    bonus.TargetOffset = Vector3.zero;
                    
                    bonus.TargetObject = targetObject;
                    
                }
            }
        }

        /// <summary>
        /// Wraps one item in a `Vector` and animates it as a single part, without splitting. The
        /// wrapper is returned so the caller sees the exact reward list.
        /// </summary>
        public Vector<PriceVO> GenerateBonusFromGUI(string itemId, uint count, Vector2 point, bool flyingText = false)
        {
            var bonuses = new Vector<PriceVO>(new PriceVO(itemId, count));
            GenerateBonuses(bonuses, point, false, maxNumOfParts: 1, flyingText: flyingText);
            return bonuses;
        }

        /// <summary>
        /// Harvest rewards combine the item's grow-data bonus with the results of the `onHarvest`
        /// mission generators. The list is animated from the object's center and returned.
        /// </summary>
        public List<PriceVO> GenerateBonusForGrowingObject(GameFieldObject gameFieldObject)
        {
            var result = new List<PriceVO>();
            result.AddRange(gameFieldObject.libraryItem.growData.bonus);

            var generatedBonuses = MissionManager.instance.processGeneratorsByType("onHarvest",
                gameFieldObject.libraryItem.id);

            result.AddRange(generatedBonuses);

            var point = FieldToGui(gameFieldObject);
            GenerateBonuses(result, point: point);

            return result;
        }

        public List<PriceVO> GenerateBonusForGuestVehicle(VehicleVO vehicle)
        {
            var result = new List<PriceVO>();
            // The coin count is the multiplier truncated to `uint`; for example, a multiplier of
            // 2.5 gives 2 coins.
            result.Add(new PriceVO("item_coin", (uint)(1 * BigFarmGlobals.BOOST_MULTIPLIER_BONUS_COINS)));
            result.Add(new PriceVO("item_experience", 1));

            var generatedBonuses = MissionManager.instance.processGeneratorsByType("onGuestVehicleCollect",
                    vehicle.libraryItem.id);

            result.AddRange(generatedBonuses);

            var point = FieldToGui(vehicle.vehicleSprite);
            GenerateBonuses(result, point: point);

            return result;
        }

        /// <summary>
        /// Returns an empty list, with no animation, when the vehicle has no cargo or is special.
        /// </summary>
        public List<PriceVO> GenerateBonusForVehicle(VehicleVO vehicle)
        {
            var result = new List<PriceVO>();

            var cargo = vehicle.Cargo;
            if (cargo == null)
                return result;

            if (vehicle.IsSpecial)
                return result;

            result.AddRange(cargo.price);

            var itemId = cargo.id;
            var generatedBonuses = MissionManager.instance.processGeneratorsByType("onVehicleCollect", itemId);
            result.AddRange(generatedBonuses);

            // Coin scaling is skipped when the multiplier is within 0.001 of 1. Because it runs
            // after the generators, generated coins are scaled too. For example, 10 coins at 1.5
            // become 15.
            if (Math.Abs(BigFarmGlobals.BOOST_MULTIPLIER_BONUS_COINS - 1d) > 1e-3f)
            {
                for(int iResult = 0; iResult < result.Count; iResult++) {
                    if (result[iResult].item == "item_coin") {
                        // The list entry is replaced with a new `PriceVO`, so the objects taken
                        // from `cargo.price` are not modified by this loop.
                        result[iResult] = new PriceVO(result[iResult].item, (uint)(result[iResult].cnt * BigFarmGlobals.BOOST_MULTIPLIER_BONUS_COINS));
                    }
                }
            }

            var pos = FieldToGui(vehicle.vehicleSprite);
            GenerateBonuses(result, pos);

            return result;
        }

        public List<PriceVO> GenerateBonusForBuilding(GameFieldObject gameFieldObject)
        {
            var result = new List<PriceVO>();

            var buildingType = gameFieldObject.buildingData.buildingType;
            // Building type 4 uses the library bonus list, with the coin multiplier applied; types
            // 3 and 10 use the recipe outputs. Any other type gets only the mission generator
            // results.
            if (buildingType == 4)
            {
                if (gameFieldObject.libraryItem.buildingData.bonus != null)
                {
                    foreach (var item in gameFieldObject.libraryItem.buildingData.bonus.args)
                    {
                        if(Math.Abs(BigFarmGlobals.BOOST_MULTIPLIER_BONUS_COINS - 1d) > 1e-3f && item.item == "item_coin") {
                            result.Add(new PriceVO(item.item, (uint)(item.cnt * BigFarmGlobals.BOOST_MULTIPLIER_BONUS_COINS)));
                        } else {
                            result.Add(item);
                        }
                    }
                }
            }
            else if (buildingType == 3 || buildingType == 10)
            {
                var recipe = gameFieldObject.buildingData.recipe;

                if (recipe.product != null)
                    result.Add(recipe.product);

                if (recipe.product2 != null)
                    result.Add(recipe.product2);

                if (recipe.experience != null)
                    result.Add(recipe.experience);
            }

            var generatedBonuses = MissionManager.instance.processGeneratorsByType("onBuildingCollect",
                    gameFieldObject.libraryItem.id);
            result.AddRange(generatedBonuses);

            // The animation is skipped when nothing was collected, but the empty list is still
            // returned.
            if (result.Count > 0)
            {
                var point = FieldToGui(gameFieldObject);

                GenerateBonuses(result, point);
            }

            return result;
        }

        public List<PriceVO> GenerateBonusForFriendAction(GameFieldObject gameFieldObject)
        {
            var result = new List<PriceVO>();
            // The two house ids give 20 coins and one oil canister; any other object gives one
            // experience point.
            if (gameFieldObject.libraryItem.id == "house_1" ||
                gameFieldObject.libraryItem.id == "house_1_premium")
            {
                result.Add(new PriceVO("item_coin", 20));
                result.Add(new PriceVO("item_oil_canister", 1));
            }
            else
            {
                result.Add(new PriceVO("item_experience", 1));
            }

            var point = FieldToGui(gameFieldObject);
            GenerateBonuses(result, point: point);

            return result;
        }

        /// <summary>
        /// Builds the reward list without animating it. Reputation is the multiplier truncated to
        /// `uint`, and an unknown `actionType` adds no item beyond reputation and generator
        /// results.
        /// </summary>
        public List<PriceVO> GenerateBonusForFriendBuildingInternal(GameFieldObject gameFieldObject, string actionType, bool generateReputation)
        {
            var result = new List<PriceVO>();

            if (generateReputation)
                result.Add(new PriceVO("item_reputation_points", (uint) BigFarmGlobals.BOOST_MULTIPLIER_REPUTATION));

            switch (actionType)
            {
                case "take_coins":
                    result.Add(new PriceVO("item_coin", 15));
                    break;
                case "take_experience":
                    result.Add(new PriceVO("item_experience", 1));
                    break;
                case "take_oil":
                    result.Add(new PriceVO("item_oil_canister", 1));
                    break;
            }

            var generatedBonuses = MissionManager.instance.processGeneratorsByType("onNeighborBuildingCollect",
                gameFieldObject.libraryItem.id);

            result.AddRange(generatedBonuses);

            return result;
        }

        public List<PriceVO> GenerateBonusForFriendBuilding(GameFieldObject gameFieldObject, string actionType,
            bool generateReputation = false)
        {
            var result = GenerateBonusForFriendBuildingInternal(gameFieldObject, actionType, generateReputation);

            if (result.Count > 0)
            {
                var point = FieldToGui(gameFieldObject);
                GenerateBonuses(result, point: point);
            }

            return result;
        }

        public List<PriceVO> GenerateBonusForBeauty(GameFieldObject gameFieldObject, uint beautyRatio)
        {
            var result = new List<PriceVO>();

            // The coin amount comes entirely from `calcBeautyBonus`.
            result.Add(new PriceVO("item_coin", GameController.instance.calcBeautyBonus()));

            var point = FieldToGui(gameFieldObject);
            GenerateBonuses(result, point: point);

            return result;
        }

        /// <summary>
        /// Starts one value text at the sprite's screen position with index 0. It leaves
        /// `_cumulativeOffset` unchanged.
        /// </summary>
        public void addFlyingValueTextFromSprite(string libraryItemId, int value, FSprite targetObject)
        {
            var flyingBonusText = Singleton<EffectFactory>.Instance.FlyingBonusTextEffect as FlyingBonusText;
            flyingBonusText.transform.SetParent(Game.Facade.UserInterface.BonusesLayer, false);
            flyingBonusText.transform.position = FieldToGui(targetObject);
            flyingBonusText.StartFly(Library.instance.getItemById(libraryItemId), value, 0);
        }

        public void AddFlyingValueText(string libraryItemId, int value, float x, float y, int idx = 0)
        {
            var position = new Vector2(x, y);
            AddFlyingValueText(libraryItemId, value, position, idx);
        }

        public void AddFlyingValueText(string libraryItemId, int value, Vector2 position, int idx = 0)
        {
            var libraryItem = Library.instance.getItemById(libraryItemId);
            AddFlyingValueText(libraryItem, value, position, idx);
        }
        
        public void AddFlyingValueText(com.evvidor.bigfarm.library.LibraryItem libraryItem, int value, Vector2 position, int idx = 0)
        {
            // Index 0 starts a new stack of texts, so the offset carried over from earlier texts
            // is cleared.
            if (idx == 0)
            {
                _cumulativeOffset = 0;    
            }
            
            var flyingBonusText = Singleton<EffectFactory>.Instance.FlyingBonusTextEffect as FlyingBonusText;
            flyingBonusText.transform.SetParent(Game.Facade.UserInterface.BonusesLayer, false);
            // Text `n` is placed `gap*n` plus the heights of the earlier texts below the point.
            // With gap G and heights h0 and h1, the third text is lowered by 2G + h0 + h1.
            flyingBonusText.transform.position = position + Vector2.down * (BigFarmGlobals.FlyingValueGap * idx  + _cumulativeOffset);
            flyingBonusText.StartFly(libraryItem, value, idx);            

            _cumulativeOffset += flyingBonusText.PreferredHeight;
        }

        /// <summary>
        /// Completion for bonus parts: it commits this part's value, raises the collection event
        /// for collection elements, and spawns the arrival effect at the icon's final position. It
        /// then recycles the icon.
        /// </summary>
        void CompleteBonusFly(BonusObject bonus)
        {
            GameController.instance.finishModify(bonus.ItemId, bonus.Value);
            GameController.instance.onBonusFlyComplete(bonus.ItemId, (uint) bonus.Value);

            var libraryItem = Library.instance.getItemById(bonus.LibraryItemId);
            if (libraryItem != null && libraryItem.elementOfCollection != null)
            {
                var ev = new BigFarmEvent(BigFarmEvent.BONUS_COLLECTION_ELEMENT_COMPLETE_FLY, false, false);
                ev.libraryItem = libraryItem;

                BigFarmDispatcher.dispatchEvent(ev);
            }

            var bonusAddedEffect = Singleton<EffectFactory>.Instance.BonusAddedCanvasEffect;
            bonusAddedEffect.transform.SetParent(Game.Facade.UserInterface.BonusesLayer, false);

            bonusAddedEffect.transform.position = bonus.transform.position;

            CompleteResourceFly(bonus);
        }

        /// <summary>
        /// Removes the object from the active list and returns it to the pool.
        /// </summary>
        void CompleteResourceFly(BonusObject bonusObject)
        {
            _bonuses.Remove(bonusObject);
            _cache.ReturnToCache(bonusObject);
        }

        public void takeAllBonus()
        {
        }

        void Update()
        {
            if (_bonuses == null)
                return;

            // A copy is iterated because `OnUpdate` can fire `OnFlyComplete`, which removes items
            // from `_bonuses`. Changing a `List` during `foreach` would throw.
            var bonuses = _bonuses.ToArray();

            foreach (var bonus in bonuses)
            {
                bonus.OnUpdate();
            }
        }

        public bool hasBonuses
        {
            // Reads `_bonuses`, so it relies on `Initialize` having run.
            get { return _bonuses.Count > 0; }
        }

        private Vector2 FieldToGui(GameFieldObject gfo)
        {
            // Projects the object's world-space center through the main camera; the screen depth
            // is dropped.
            return (Vector2) Camera.main.WorldToScreenPoint(IsoMath.ObjectCenterWorld(gfo));
        }

        public Vector2 FieldToGui(FSprite s)
        {
            // Treats the sprite's global point as a world position with z = 0 and projects it to
            // screen pixels.
            return (Vector2)Camera.main.WorldToScreenPoint(new Vector3((float)s.globalPoint.x, (float)s.globalPoint.y));
        }

        /// <summary>
        /// Important note: this method returns rect not in local but domain (screen) space. Bugs could arise for networks of transforms with changed rotation/scale (local space can be rotated)
        /// </summary>
        public static Rect RectTransformToScreenSpace(RectTransform transform)
        {
            // The size is scaled by `lossyScale`, and the rect is centered on
            // `transform.position`. For example, a 100x50 rect at scale 2 and position (400,300)
            // gives x=300, y=250, w=200, h=100.
            var size = Vector2.Scale(transform.rect.size, transform.lossyScale);
            return new Rect((Vector2)transform.position - (size * 0.5f), size);
        }

        /// <summary>
        /// Returns every pooled instance and clears the list without running completion callbacks,
        /// so in-flight parts never call `finishModify`. It does nothing before `Initialize`.
        /// </summary>
        void KillFlyingBonuses()
        {
            if(_bonuses == null || _cache == null) return;

            _cache.ReturnToCacheAll();
            _bonuses.Clear();
        }

        public static void Kill()
        {
            Singleton<BonusManager>.Instance.KillFlyingBonuses();
        }
    }
}
