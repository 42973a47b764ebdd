/*
 * Applies the player's gift, bonus, reward and purchase actions to local state and reports each
 * one to the server. Most methods follow one sequence: check resources or per-friend flags, change
 * balances with modifyResourceValue or start a bonus animation through the bonus manager, then
 * send a BigFarmNetworkPacket stamped with TimeManager.UnixTimeRound. Social actions are split
 * into a request and a follow-up. sendGiftPaid and sendGiftFree end in onSendGift, takeFriendBonus
 * is paired with onTakeFriendBonus, and wakeFriend is paired with wakeFriendCallback. onSendGift
 * reads and advances the lastSendingTime field, which spaces out the operation times of gift
 * packets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using flash.geom;

using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.gui;
using com.evvidor.social;
using com.evvidor.bigfarm.network;
using com.evvidor.bigfarm.library;
using com.evvidor.bigfarm.transport;
using com.evvidor.bigfarm.missions;
using flash.net;

using EcoFarm;
using EcoFarm.Data;

using com.evvidor.bigfarm.field;

using com.evvidor.utils;

namespace com.evvidor.bigfarm
{
	using static EcoFarm.Game.Facade;
    public partial class GameController : com.evvidor.runtime.IRuntime, IGameController
    {
        /// <summary>
        /// Refuses the refill when item_money is below price: it closes every window, opens the
        /// bank on item_money and returns false. For example, a balance of 5 against a price of 10
        /// opens the bank. Otherwise it deducts the price locally and sends only the quantity cnt.
        /// </summary>
        public bool OilRefill(int price, int cnt)
        {
            if (getResourceValue("item_money") < price)
            {
                WindowsManager.CloseAllWindows();
                UserInterface.ShowBankWindow("item_money", null);
                return false;
            }
            BigFarmSounds.instance.playBuyOil();
            // The local deduction happens before the packet is sent. The packet does not carry the
            // price, so the client and the server must agree on the cost.
            modifyResourceValue("item_money", -price);

            BigFarmNetworkPacket packet = new BigFarmNetworkPacket(BigFarmNetworkPacket.METHOD_OIL_REFILL);
            packet.addField(BigFarmNetworkPacket.FIELD_QTY, cnt);
            packet.addField(BigFarmNetworkPacket.FIELD_OPERATION_TIME, TimeManager.UnixTimeRound);
            BigFarmNetwork.instance.sendPacket(packet);
            return true;
        }

        /// <summary>
        /// Follows one of two paths. A special vehicle with a positive RecipeId yields recipe
        /// products and returns early, so OnRaceFinished is not reached. A vehicle with cargo
        /// yields a cargo bonus. A vehicle with neither only triggers OnRaceFinished.
        /// </summary>
        public void collectRevenueFromVehicle(VehicleVO vehicle)
        {
            if (vehicle.IsSpecial && vehicle.RecipeId > 0)
            {
                RecipeNew recipe = vehicle.libraryItem.carData.GetRecipe(vehicle.RecipeId);
                // The product list depends on the vehicle's DynamicType and DynamicCount, so the
                // same recipe can give different results.
                List<PriceVO> results = recipe.GetProducts(vehicle.DynamicType, vehicle.DynamicCount);
                // The garage may be missing. Delivered items are recorded only when the building
                // and its buildingData exist, but a bonus is still added for each product, with
                // building possibly null.
                var building = field.getObjectByObjectId(vehicle.GarageId);
                if (building != null && building.buildingData != null)
                {
                    building.buildingData.AddDeliveredItems(results);
                }

                foreach (var product in results)
                {
                    // Adds one special-vehicle bonus per product, with the count truncated to int.
                    BonusManager.Instance.AddSpecialVehicleBonus(building, product.item, (int)product.cnt, vehicle);
                }

                // This path uses its own method name and a literal "oid" field instead of the
                // METHOD_VEHICLE_COLLECT constants.
                BigFarmNetworkPacket packet = new BigFarmNetworkPacket("transport_collect");
                packet.addField("oid", vehicle.vehicleId);
                packet.addField(BigFarmNetworkPacket.FIELD_OPERATION_TIME, TimeManager.UnixTimeRound);
                BigFarmNetwork.instance.sendPacket(packet);

                TransportManager.OnRewardCollected(vehicle);
                return;
            }

            if (vehicle.Cargo != null)
            {
                // The cargo is read into a local before bonus generation, and that local is what
                // the mission manager receives afterwards.
                CargoVO cargo = vehicle.Cargo;
                bonusManager.GenerateBonusForVehicle(vehicle);

                BigFarmNetworkPacket packet = new BigFarmNetworkPacket(BigFarmNetworkPacket.METHOD_VEHICLE_COLLECT);
                packet.addField(BigFarmNetworkPacket.FIELD_OID, vehicle.vehicleId);
                // The server receives a one-based cargo number, so CargoIndex 0 is sent as 1.
                packet.addField(BigFarmNetworkPacket.FIELD_CARGO, vehicle.CargoIndex + 1);
                packet.addField(BigFarmNetworkPacket.FIELD_OPERATION_TIME, TimeManager.UnixTimeRound);
                BigFarmNetwork.instance.sendPacket(packet);

                TransportManager.OnRewardCollected(vehicle);

                MissionManager.instance.onCollectRevenue(vehicle, cargo);
            }
            // Reached after the cargo path and also for a vehicle with no cargo at all.
            MarketingManager.Instance.OnRaceFinished();
        }

        /// <summary>
        /// Generates the guest bonuses locally and sends a packet with no vehicle id. It then
        /// raises one mission event for each product, so three products mean three
        /// onCollectRevenueGuest calls.
        /// </summary>
        public void collectRevenueFromGuestVehicle(VehicleVO vehicle)
        {
            List<PriceVO> results =  bonusManager.GenerateBonusForGuestVehicle(vehicle);

            BigFarmNetworkPacket packet = new BigFarmNetworkPacket(BigFarmNetworkPacket.METHOD_VEHICLE_COLLECT_GUEST);
            packet.addField(BigFarmNetworkPacket.FIELD_OPERATION_TIME, TimeManager.UnixTimeRound);
            BigFarmNetwork.instance.sendPacket(packet);

            foreach (var product in results)
            {
                MissionManager.instance.onCollectRevenueGuest(vehicle, product);
            }
        }

        /// <summary>
        /// Does nothing unless both the player and the item resolve and the player's can_ask flag
        /// is set. The flag is cleared before sending, so further calls are ignored until something
        /// sets it again.
        /// </summary>
        public void onAskItem(string playerId, string itemId)
        {
            Player player = PlayerList.getInstance().getPlayerById(playerId);
            LibraryItem libraryItem = Library.instance.getItemById(itemId);
            if (player == null || libraryItem == null) return;

            if (!player.can_ask) return;

            player.can_ask = false;

            BigFarmNetworkPacket packet = new BigFarmNetworkPacket(BigFarmNetworkPacket.METHOD_ASK_FOR_ITEM);
            packet.addField(BigFarmNetworkPacket.FIELD_OTYPE, itemId);
            packet.addField(BigFarmNetworkPacket.FIELD_OPERATION_TIME, TimeManager.UnixTimeRound);
            packet.addField(BigFarmNetworkPacket.FIELD_FRIEND, playerId);
            BigFarmNetwork.instance.sendPacket(packet);
        }

        /// <summary>
        /// Clears canSendResponseForRequest and sends the response. It then dispatches
        /// ON_SEND_RESPONCE_FOR_ASK, carrying the player and the item, for any listeners.
        /// </summary>
        public void onSendResponseForAsk(Player player, LibraryItem item)
        {
            player.canSendResponseForRequest = false;

            BigFarmNetworkPacket packet = new BigFarmNetworkPacket(BigFarmNetworkPacket.METHOD_SEND_RESPONSE);
            packet.addField(BigFarmNetworkPacket.FIELD_OTYPE, item.id);
            packet.addField(BigFarmNetworkPacket.FIELD_OPERATION_TIME, TimeManager.UnixTimeRound);
            packet.addField(BigFarmNetworkPacket.FIELD_FRIEND, player.userId);
            BigFarmNetwork.instance.sendPacket(packet);

            BigFarmEvent onSendResponceForAsk = new BigFarmEvent(BigFarmEvent.ON_SEND_RESPONCE_FOR_ASK, false);
            onSendResponceForAsk.player = player;
            onSendResponceForAsk.libraryItem = item;
            BigFarmDispatcher.dispatchEvent(onSendResponceForAsk);
        }

        /// <summary>
        /// Returns false without spending anything if the item has can_gift_paid 0, has no
        /// shopData, or has any price line the player cannot cover. When paid gifts are disabled it
        /// only logs and continues.
        /// </summary>
        public bool sendGiftPaid(Player player, LibraryItem libraryItem)
        {
			if (!BigFarmGlobals.PAID_GIFTS_ENABLED)
			{
				UnityEngine.Debug.LogError("Paid gifts disabled");
			}

            if (libraryItem.can_gift_paid == 0 || libraryItem.shopData == null)
            {
                return false;
            }
            UnityEngine.Debug.LogFormat("Sending paid gift to user {0}, item {1}", player.userId, libraryItem.id);

            Vector<PriceVO> prices = libraryItem.shopData.price;

            // Checks every price line before any deduction and stops at the first line the player
            // cannot afford. Money and coins open the bank on that currency. Any other item opens
            // the insufficient-resources window with the shortfall: a cost of 30 with 12 held
            // shows 18.
            foreach (PriceVO price in prices.args)
            {
                if (getResourceValue(price.item) < (long)price.cnt)
                {
                    if (price.item == "item_money")
                    {
                        BigFarmGUI.instance.openBankWindow(true, "item_money");
                    }
                    else if (price.item == "item_coin")
                    {
                        BigFarmGUI.instance.openBankWindow(true, "item_coin");
                    }
                    else
                    {
                        BigFarmGUI.instance.openInsufficientResourcesWindow(price.item, (int)price.cnt - getResourceValue(price.item));
                    }
                    return false;
                }
            }

            string notification;
            // On Facebook the deduction and onSendGift run inside the AppRequest callback, so this
            // method returns true before anything is spent.
            if (SocialManager.instance.socialNetwork is SocialNetworkFB)
            {
                // Fills placeholder {1} of the notification template with the item title and
                // replaces {2} with an empty string.
                notification = BigFarmTexts.TXT_SHARE_GIFT_NOTIFICATION.Replace("{1}", libraryItem.title);
                notification = notification.Replace("{2}", String.Empty);

                // When the SDK is not initialized, no request is made, nothing is deducted and
                // onSendGift is not called, but the method still returns true.
                if (Facebook.Unity.FB.IsInitialized)
                {
                    Facebook.Unity.FB.AppRequest(notification, new[] { player.userId }, null, null, null, String.Empty, String.Empty, (result) =>
                    {
                        foreach (PriceVO price in prices.args)
                        {
                            modifyResourceValue(price.item, -(int)price.cnt);
                        }
                        onSendGift(player, libraryItem, true);
                    });
                }
            }

            // On this network the price lines are deducted and onSendGift is called immediately
            // and synchronously.
            if (SocialManager.instance.socialNetwork is SocialNetworkOk)
            { 
                foreach (PriceVO price in prices.args)
                {
                    modifyResourceValue(price.item, -(int)price.cnt);
                }
                onSendGift(player, libraryItem, true);
            }

            return true;
        }

        /// <summary>
        /// A free gift has no cost check. On Facebook, onSendGift runs from the AppRequest callback
        /// after logging the raw result. On the other network it runs immediately.
        /// </summary>
        public void sendGiftFree(Player player, LibraryItem libraryItem)
        {
            UnityEngine.Debug.LogFormat("Sending free gift to user {0}, item {1}", player.userId, libraryItem.id);

            string notification;
            if (SocialManager.instance.socialNetwork is SocialNetworkFB)
            {
                notification = BigFarmTexts.TXT_SHARE_GIFT_NOTIFICATION.Replace("{1}", libraryItem.title);
                notification = notification.Replace("{2}", String.Empty);
                Facebook.Unity.FB.AppRequest(notification, new[] { player.userId }, null, null, null, String.Empty, String.Empty, (result) =>
                {
                    UnityEngine.Debug.Log("Free gift fb result: " + result.RawResult);
                    onSendGift(player, libraryItem);
                });
            }

            if (SocialManager.instance.socialNetwork is SocialNetworkOk)
            {
                onSendGift(player, libraryItem);
            }
        }

        /// <summary>
        /// Chooses the paid or free packet method. Only a free gift clears canSendGift, so paid
        /// gifts do not use up the free-gift allowance.
        /// </summary>
        public void onSendGift(Player player, LibraryItem libraryItem, bool paid = false)
        {
            string method;
            if (paid)
            {
                method = BigFarmNetworkPacket.METHOD_SEND_GIFT_PAID;
                if (!BigFarmGlobals.PAID_GIFTS_ENABLED)
                {
                    UnityEngine.Debug.LogError("Paid gifts disabled");
                }
            }
            else
            {
                method = BigFarmNetworkPacket.METHOD_SEND_GIFT;
                player.canSendGift = false;
            }
            
            BigFarmNetworkPacket packet = new BigFarmNetworkPacket(method);
            packet.addField(BigFarmNetworkPacket.FIELD_OTYPE, libraryItem.id);
            
            // Keeps the operation times of consecutive gift packets at least 25 apart, even when
            // that puts them ahead of the clock. With lastSendingTime 1000 and now 1010, the
            // packet gets 1025. A second call at 1012 gets 1050. A call at 1060 uses 1060 itself.
            if(TimeManager.UnixTimeRound > lastSendingTime + 25)
            {
                packet.addField(BigFarmNetworkPacket.FIELD_OPERATION_TIME, TimeManager.UnixTimeRound);
                lastSendingTime = TimeManager.UnixTimeRound;
            }
            else
            {
                packet.addField(BigFarmNetworkPacket.FIELD_OPERATION_TIME, lastSendingTime + 25);
                lastSendingTime = lastSendingTime + 25;
            }

            packet.addField(BigFarmNetworkPacket.FIELD_FRIEND, player.userId);
            BigFarmNetwork.instance.sendPacket(packet);

            // Runs only after the packet is sent: the mission progress update, the social-network
            // gift notification and the ON_GIFT_SEND event, in that order.
            MissionManager.instance.onSendGift(libraryItem);
            SocialManager.instance.socialNetwork.sendNotificationAboutGift(player.userId, libraryItem);

            BigFarmEvent onGiftSend = new BigFarmEvent(BigFarmEvent.ON_GIFT_SEND, false);
            onGiftSend.player = player;
            onGiftSend.libraryItem = libraryItem;
            BigFarmDispatcher.dispatchEvent(onGiftSend);
        }

        /// <summary>
        /// Only opens the interactive container for item_bulb_fertilizer on the object. The actual
        /// speed-up is applied in onGrowSpeedUp.
        /// </summary>
        public void growSpeedUp(GameFieldObject gameFieldObject)
        {
            UserInterface.ShowInteractiveContainer(Library.instance.getItemById("item_bulb_fertilizer"), gameFieldObject);
        }

        public void onGrowSpeedUp(GameFieldObject gameFieldObject)
        {
            BigFarmSounds.instance.playSpeedUp();

            // The explicit cast throws InvalidCastException if growData is not a
            // GameFieldObjectGrowData.
            GameFieldObjectGrowData gameFieldObjectGrowData = (GameFieldObjectGrowData)gameFieldObject.growData;
            // Forces grow state 3 and redraws the object at once. The server learns of the change
            // only through the object id in the packet.
            gameFieldObjectGrowData.state = 3;
            gameFieldObjectGrowData.updateVisualState();

            BigFarmNetworkPacket packet = new BigFarmNetworkPacket(BigFarmNetworkPacket.METHOD_GROW_SPEEDUP);
            packet.addField(BigFarmNetworkPacket.FIELD_OID, gameFieldObject.objectId);
            packet.addField(BigFarmNetworkPacket.FIELD_OPERATION_TIME, TimeManager.UnixTimeRound);
            BigFarmNetwork.instance.sendPacket(packet);
        }

        /// <summary>
        /// Removes qty of the item and shows a -qty text 20 units above point. It then grants
        /// recyclePrice times qty coins from point: a recyclePrice of 5 and a qty of 3 give 15
        /// coins. point is read without a null check.
        /// </summary>
        public void recycleObject(LibraryItem libraryItem, int qty = 1, Point point = null)
        {
            modifyResourceValue(libraryItem.id, -qty);

            BonusManager.Instance.AddFlyingValueText(libraryItem.id, -qty, (float)point.x, (float)point.y - 20);
            BonusManager.Instance.GenerateBonusFromGUI("item_coin", libraryItem.recyclePrice*(uint)qty, new Vector2((float)point.x, (float)point.y));

            BigFarmNetworkPacket packet = new BigFarmNetworkPacket(BigFarmNetworkPacket.METHOD_RECYCLE_OBJECT);
            packet.addField(BigFarmNetworkPacket.FIELD_OTYPE, libraryItem.id);
            packet.addField(BigFarmNetworkPacket.FIELD_QTY, qty);
            packet.addField(BigFarmNetworkPacket.FIELD_OPERATION_TIME, TimeManager.UnixTimeRound);
            BigFarmNetwork.instance.sendPacket(packet);
        }

        /// <summary>
        /// Checks everything before changing anything. collectionData must exist, every element id
        /// must resolve and be held at least once, and every reward id must resolve. Only then does
        /// it spend the elements and grant the rewards.
        /// </summary>
        public bool exchangeCollection(LibraryItem collection, Vector<Point> elementsPoints, Vector<Point> rewardsPoints, Point specialRewardPoint)
        {
            if (collection.collectionData == null)
            {
                // Unknown data is reported through trackEvent before returning false.
                com.evvidor.utils.Debug.instance.trackEvent("error", "exchangeCollection", "collectionData is null in " + collection.id, 1);
                return false;
            }
            LibraryItemCollectionData collectionData = collection.collectionData;

            LibraryItem libraryItem;
            // elementsPoints and rewardsPoints are indexed in step with elements and rewards, so
            // they must be at least as long.
            for (int i = collectionData.elements.length - 1; i >= 0; i--)
            {
                libraryItem = Library.instance.getItemById(collectionData.elements.args[i]);
                if (libraryItem == null)
                {
                    com.evvidor.utils.Debug.instance.trackEvent("error", "exchangeCollection", "wrong collection element id in " + collection.id, 1);
                    return false;
                }

                // A missing element returns false without tracking, because that case is ordinary
                // player state rather than bad data.
                if (getResourceValue(libraryItem.id) <= 0)
                {
                    return false;
                }
            }

            foreach (PriceVO priceVO in collectionData.rewards.args)
            {
                libraryItem = Library.instance.getItemById(priceVO.item);
                if (libraryItem == null)
                {
                    com.evvidor.utils.Debug.instance.trackEvent("error", "exchangeCollection", "wrong reward element id in " + collection.id, 1);
                    return false;
                }
            }

            // moveTime grows by one per element, which staggers the flying texts. The last element
            // gets delay 0, the one before it 1, and so on.
            int moveTime = 0;
            for (int i = collectionData.elements.length - 1; i >= 0; i--)
            {
                modifyResourceValue(collectionData.elements.args[i], -1);
                bonusManager.AddFlyingValueText(null, -1, (int)elementsPoints.args[i].x, (int)elementsPoints.args[i].y, moveTime);
                moveTime++;
            }

            for (int i = collectionData.rewards.length - 1; i >= 0; i--)
            {
                bonusManager.GenerateBonusFromGUI(collectionData.rewards.args[i].item, collectionData.rewards.args[i].cnt, new Vector2((float)rewardsPoints.args[i].x, (float)rewardsPoints.args[i].y));
            }

            // The special reward is granted on every successful exchange, in addition to the
            // regular rewards.
            bonusManager.GenerateBonusFromGUI(collectionData.rewardSpecial.item, collectionData.rewardSpecial.cnt, new Vector2((float)specialRewardPoint.x, (float)specialRewardPoint.y));

            BigFarmNetworkPacket packet = new BigFarmNetworkPacket(BigFarmNetworkPacket.METHOD_SELL_COLLECTION);
            packet.addField(BigFarmNetworkPacket.FIELD_OTYPE, collection.id);
            packet.addField(BigFarmNetworkPacket.FIELD_OPERATION_TIME, TimeManager.UnixTimeRound);
            BigFarmNetwork.instance.sendPacket(packet);

            MissionManager.instance.onSellCollection(collection);
            return true;
        }

        /// <summary>
        /// Adds the number of ids to invited. Each id that is a known player with can_take_bonus
        /// set has the flag cleared and grants 2 oil canisters. For example, 3 ids with 2 eligible
        /// add 3 to invited and 4 canisters.
        /// </summary>
        public void onPlayersInvited(UnityEngine.Array ar)
        {
            playerSelf.invited += (int)ar.length;

            foreach (string invitedId in ar.args)
            {
                Player player = PlayerList.getInstance().getPlayerById(invitedId);
                if (player != null && player.can_take_bonus)
                {
                    player.can_take_bonus = false;
                    modifyResourceValue("item_oil_canister", 2);
                }
            }

            BigFarmNetworkPacket packet = new BigFarmNetworkPacket(BigFarmNetworkPacket.METHOD_PLAYERS_INVITED_NEW);
            // The ids reach the server as one string joined by " , ".
            packet.addField(BigFarmNetworkPacket.FIELD_ADDITIONAL_PARAMS, ar.join(" , "));
            packet.addField(BigFarmNetworkPacket.FIELD_OPERATION_TIME, TimeManager.UnixTimeRound);
            BigFarmNetwork.instance.sendPacket(packet);
        }

        /// <summary>
        /// Marks the status as set right after asking the social network to share it, then reports
        /// this to the server.
        /// </summary>
        public void bonusMissionStatusShare()
        {
            SocialManager.instance.socialNetwork.shareBonusMissionStatus();
            playerSelf.statusIsSet = true;

            BigFarmNetworkPacket packet = new BigFarmNetworkPacket(BigFarmNetworkPacket.METHOD_BONUS_MISSION_STATUS_IS_SET);
            packet.addField(BigFarmNetworkPacket.FIELD_OPERATION_TIME, TimeManager.UnixTimeRound);
            BigFarmNetwork.instance.sendPacket(packet);
        }

        public void bonusMissionJoinToGroup()
        {
            // Acts only when the social network has a group URL.
            if (SocialManager.instance.socialNetwork.groupUrl != null)
            {
                URLRequest request = new URLRequest(SocialManager.instance.socialNetwork.groupUrl);
            }
        }

        /// <summary>
        /// Sets bonusTaked, adds 100 coins and reports this to the server. The method itself has no
        /// check against a second call.
        /// </summary>
        public void bonusMissionTakeBonus()
        {
            playerSelf.bonusTaked = true;
            modifyResourceValue("item_coin", 100);

            BigFarmNetworkPacket packet = new BigFarmNetworkPacket(BigFarmNetworkPacket.METHOD_BONUS_MISSION_TAKE_BONUS);
            packet.addField(BigFarmNetworkPacket.FIELD_OPERATION_TIME, TimeManager.UnixTimeRound);
            BigFarmNetwork.instance.sendPacket(packet);
        }

        /// <summary>
        /// Gives at most one table row per call, and only while bonusTakedDaily is below
        /// daysrunning. Rows repeat cyclically: with 5 rows and bonusTakedDaily at 7, row 2 is
        /// granted. A null table ends the method at once.
        /// </summary>
        public void takeDailyBonus(Point fromGuiPoint = null)
        {
            if (BigFarmGlobals.DAILY_BONUS_TABLE == null)
            {
                return;
            }

            if (playerSelf.bonusTakedDaily < playerSelf.daysrunning)
            {
                int levels = (int)BigFarmGlobals.DAILY_BONUS_TABLE.length;
                int level = playerSelf.bonusTakedDaily % levels;
                Vector <PriceVO > args = (Vector<PriceVO>)BigFarmGlobals.DAILY_BONUS_TABLE.args[level];
                foreach(PriceVO priceObj in args.args)
                {
                    // Without a GUI point, the resources are added directly. With one, they are
                    // launched as animated bonuses from that point.
                    if (fromGuiPoint == null)
                    {
                        modifyResourceValue(priceObj.item, (int)priceObj.cnt);
                    }
                    else
                    {
                        BonusManager.Instance.GenerateBonusFromGUI(priceObj.item, priceObj.cnt, new Vector2((float)fromGuiPoint.x, (float)fromGuiPoint.y));
                    }
                }

                // The counter moves on only after the row is granted, so the next call picks the
                // following row.
                playerSelf.bonusTakedDaily++;

                BigFarmNetworkPacket packet = new BigFarmNetworkPacket(BigFarmNetworkPacket.METHOD_TAKE_DAILY_BONUS);
                packet.addField(BigFarmNetworkPacket.FIELD_OPERATION_TIME, TimeManager.UnixTimeRound);
                BigFarmNetwork.instance.sendPacket(packet);
            }
        }

        /// <summary>
        /// Sends only the bonus id. The client does not change any local resources here.
        /// </summary>
        public void onTakeBonusLink(BonusLinkVO bonus)
        {
            BigFarmNetworkPacket packet = new BigFarmNetworkPacket(BigFarmNetworkPacket.METHOD_USE_BONUS_CODE);
            packet.addField(BigFarmNetworkPacket.FIELD_ADDITIONAL_PARAMS, bonus.bonusId);
            packet.addField(BigFarmNetworkPacket.FIELD_OPERATION_TIME, TimeManager.UnixTimeRound);
            BigFarmNetwork.instance.sendPacket(packet);
        }

        /// <summary>
        /// Like the bonus-link call, this only reports the pending bonus id to the server.
        /// </summary>
        public void onTakePendingBonus(PendingBonusVO bonus)
        {
            BigFarmNetworkPacket packet = new BigFarmNetworkPacket(BigFarmNetworkPacket.METHOD_TAKE_PENDING_BONUS);
            packet.addField(BigFarmNetworkPacket.FIELD_ADDITIONAL_PARAMS, bonus.id);
            packet.addField(BigFarmNetworkPacket.FIELD_OPERATION_TIME, TimeManager.UnixTimeRound);
            BigFarmNetwork.instance.sendPacket(packet);
        }

        /// <summary>
        /// Only asks the social network to send the notification, after the same friend and
        /// can_take_bonus checks. The reward itself is granted in onTakeFriendBonus.
        /// </summary>
        public void takeFriendBonus(string friendId)
        {
            Player friend = PlayerList.getInstance().getPlayerById(friendId);
            if (friend == null) return;
            if (!friend.can_take_bonus) return;

            SocialManager.instance.socialNetwork.sendNotificationAboutTakeBonus(friendId);
        }

        public void onTakeFriendBonus(string friendId)
        {
            Player friend = PlayerList.getInstance().getPlayerById(friendId);
            if (friend == null) return;
            if (!friend.can_take_bonus) return;

            // can_take_bonus is cleared before the coins are added, so a repeated callback for the
            // same friend grants nothing.
            friend.can_take_bonus = false;
            BigFarmSounds.instance.playCoinTake();
            
            modifyResourceValue("item_coin", BigFarmGlobals.TAKE_FRIEND_BONUS_COINS);

            BigFarmNetworkPacket packet = new BigFarmNetworkPacket(BigFarmNetworkPacket.METHOD_TAKE_FRIEND_BONUS);
            packet.addField(BigFarmNetworkPacket.FIELD_FRIEND, friendId);
            packet.addField(BigFarmNetworkPacket.FIELD_OPERATION_TIME, TimeManager.UnixTimeRound);
            BigFarmNetwork.instance.sendPacket(packet);
        }

        /// <summary>
        /// Reads the row at bonusIndex, plays the sound matching a coin or money reward, and
        /// launches the reward from the GUI point. It then records the row's friends threshold as
        /// inviteBonusTaked.
        /// </summary>
        public void takeInviteFriendsBonus(int bonusIndex, Point fromGuiPoint)
        {
            MultipleArray bonus = BigFarmGlobals.INVITE_BONUS_TABLE.getSingleStroke(bonusIndex);
            if (bonus.getObject("item") as string == "item_coin")
            {
                BigFarmSounds.instance.playCoinTake();
            }
            else if (bonus.getObject("item") as string == "item_money")
            {
                BigFarmSounds.instance.playBuyMoney();
            }
            BonusManager.Instance.GenerateBonusFromGUI(bonus.getObject("item") as string, (uint)bonus.getObject("cnt"), new Vector2((float)fromGuiPoint.x, (float)fromGuiPoint.y));
            playerSelf.inviteBonusTaked = (int)bonus.getObject("friends");

            BigFarmNetworkPacket packet = new BigFarmNetworkPacket(BigFarmNetworkPacket.METHOD_TAKE_INVITE_FRIENDS_BONUS);
            // The server receives only the row index and resolves the reward from it.
            packet.addField(BigFarmNetworkPacket.FIELD_ADDITIONAL_PARAMS, bonusIndex);
            packet.addField(BigFarmNetworkPacket.FIELD_OPERATION_TIME, TimeManager.UnixTimeRound);
            BigFarmNetwork.instance.sendPacket(packet);
        }

        /// <summary>
        /// Delegates to the social network. The server is told only later, through
        /// wakeFriendCallback.
        /// </summary>
        public void wakeFriend(string friendId)
        {
            SocialManager.instance.socialNetwork.wakeFriend(friendId);
        }
        
        public void wakeFriendCallback(string friendId)
        {
            BigFarmNetworkPacket packet = new BigFarmNetworkPacket(BigFarmNetworkPacket.METHOD_WAKE_FRIEND);
            packet.addField(BigFarmNetworkPacket.FIELD_FRIEND, friendId);
            packet.addField(BigFarmNetworkPacket.FIELD_OPERATION_TIME, TimeManager.UnixTimeRound);
            BigFarmNetwork.instance.sendPacket(packet);
        }

        /// <summary>
        /// Clamps level to the last prize row: with 4 rows, level 7 uses row 3. The price is parsed
        /// from the cell's string form.
        /// </summary>
        public bool onSpinFortuneWheel(uint level)
        {
            if (level >= BigFarmGlobals.FORTUNE_WHEEL_PRIZES.length)
            {
                level = (uint)(BigFarmGlobals.FORTUNE_WHEEL_PRIZES.length - 1);
            }
            MultipleArray row = BigFarmGlobals.FORTUNE_WHEEL_PRIZES.getSingleStroke((int)level);
            uint price = uint.Parse(row.getObject("price").ToString());

            uint moneyCnt = (uint)getResourceValue("item_money");
            // With enough money, it deducts the price, sends the spin and returns true. Otherwise
            // it returns false and shows no window, leaving that to the caller.
            if (moneyCnt >= price)
            {
                modifyResourceValue("item_money", -(int)price);

                BigFarmNetworkPacket packet = new BigFarmNetworkPacket(BigFarmNetworkPacket.METHOD_FORTUNE_WHEEL);
                packet.addField(BigFarmNetworkPacket.FIELD_OPERATION_TIME, TimeManager.UnixTimeRound);
                BigFarmNetwork.instance.sendPacket(packet);

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Launches the prize animation from the GUI point and logs the prize. No packet is sent
        /// from this method.
        /// </summary>
        public void onTakeFortuneWheelPrize(PriceVO prizeObj, Point fromGUIPoint)
        {
            BonusManager.Instance.GenerateBonusFromGUI(prizeObj.item, prizeObj.cnt, new Vector2((float)fromGUIPoint.x, (float)fromGUIPoint.y));
            com.evvidor.utils.Debug.instance.writeLog("Fortune wheel  prize " + prizeObj.item + " x " + prizeObj.cnt);
        }

        public void onBonusFlyComplete(string itemId, uint value)
        {
            // When an oil canister or barrel bonus lands, fuel is redistributed. All other items
            // are ignored.
            if (itemId == "item_oil_canister" || itemId == "item_oil_barrel")
            {
                fuelDistribution();
            }
        }
    }
}
