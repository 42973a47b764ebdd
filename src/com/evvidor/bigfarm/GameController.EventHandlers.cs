/*
 * Handles the player's field actions for a partial class of the game controller: harvesting,
 * building production and packaging, bonus collection, visits to friends, vehicle dispatch,
 * level-ups, modifiers and garages. Most handlers follow the same order. They build a
 * BigFarmNetworkPacket with the object id and the rounded Unix time as the operation time, and
 * send it. Then they change local state at once (resources, building state, GrowManager
 * registration) and notify MissionManager, without waiting for a reply. onProduceClicked validates
 * a recipe and routes it to onStartProduction or to the pack window. onStartProduction and
 * onStartPackaging both end in onProductionStarted.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.evvidor.runtime;
using com.evvidor.utils;
using com.evvidor.social;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.library;
using com.evvidor.bigfarm.@field;
using com.evvidor.bigfarm.gui;
using com.evvidor.bigfarm.missions;
using com.evvidor.bigfarm.network;
using com.evvidor.bigfarm.transport;
using EcoFarm;
using EcoFarm.Core;

namespace com.evvidor.bigfarm
{
	using static EcoFarm.Game.Facade;
	public partial class GameController : IRuntime, IGameController
	{
        // EVENT HANDLERS ///////////////////////////////////////////////////////

        private void OnHarvestField(GameFieldObject gameFieldObject)
        {
            // The coordinates are read before the object is replaced and killed, so the dirt tile
            // created below lands on the same isometric cell.
            int isoX = gameFieldObject.isoX;
            int isoY = gameFieldObject.isoY;

            // The server is told about the harvest first, and the local field is changed only
            // afterwards.
            BigFarmNetworkPacket packet = new BigFarmNetworkPacket(BigFarmNetworkPacket.METHOD_HARVEST_FIELD);
            packet.addField(BigFarmNetworkPacket.FIELD_OID, gameFieldObject.objectId);
            packet.addField(BigFarmNetworkPacket.FIELD_OPERATION_TIME, TimeManager.UnixTimeRound);
            BigFarmNetwork.instance.sendPacket(packet);

            // Missions see the harvested object while it still holds its crop data, before it
            // leaves the field.
            MissionManager.instance.onHarvest(gameFieldObject);

            // A harvested field turns back into dirt on the same cell. It is replaced with false
            // as the third argument, the removal callback then runs with true, and the old object
            // is killed last, so nothing touches it after kill.
            GameFieldObject nextObj = createDirt(isoX, isoY);
            field.replaceObjectWith(gameFieldObject, nextObj, false);
            onFieldObjectRemoved(gameFieldObject, true);
            gameFieldObject.kill();
        }

        /// <summary>
        /// Unlike a field, a harvested tree stays on the map, and only its growth data is reset.
        /// </summary>
        private void OnHarvestTree(GameFieldObject gameFieldObject)
        {
            BigFarmNetworkPacket packet = new BigFarmNetworkPacket(BigFarmNetworkPacket.METHOD_HARVEST_TREE);
            packet.addField(BigFarmNetworkPacket.FIELD_OID, gameFieldObject.objectId);
            packet.addField(BigFarmNetworkPacket.FIELD_OPERATION_TIME, TimeManager.UnixTimeRound);

            BigFarmNetwork.instance.sendPacket(packet);

            MissionManager.instance.onHarvest(gameFieldObject);

            // State 2 and a seed time of now restart the growth cycle from this moment, and
            // updateVisualState redraws the tree for that state.
            gameFieldObject.growData.state = 2;
            gameFieldObject.growData.seedTime = TimeManager.UnixTimeRound;
            gameFieldObject.growData.updateVisualState();
        }

        /// <summary>
        /// Builds a dirt object from the "dirt" library item at the given cell, with mouse input
        /// off; the caller places it on the field.
        /// </summary>
        private GameFieldObject createDirt(int x, int y)
        {
            GameFieldObject obj;

            obj = new GameFieldObject(Library.instance.getItemById("dirt"));
            obj.mouseEnabled = false;
            obj.isoX = x;
            obj.isoY = y;

            return obj;
        }

        // BUILDING LOGIC ///////////////////////////////////////////////////////

        public void onProduceClicked(GameFieldObject gameFieldObject, RecipeVO recipe)
        {
            // TargetChecker decides first; if it rejects the recipe, the click ends silently, with
            // no sound and no window.
            var result = TargetChecker.Check(recipe);
            if (!result)
            {
                return;
            }

            BigFarmSounds.instance.playClick();

            // Each ingredient is optional. The first one whose stock is below its count opens the
            // insufficient-resources window and stops. For example, needing 5 with 3 in stock
            // shows ingredient1, and ingredient2 is never checked. Nothing is deducted here.
            if(recipe.ingredient1 != null)
                if (getResourceValue(recipe.ingredient1.item) < recipe.ingredient1.cnt)
                {
                    BigFarmGUI.instance.openInsufficientResourcesWindow(recipe.ingredient1.item, (int)recipe.ingredient1.cnt);
                    return;
                }
            if (recipe.ingredient2 != null)
                if (getResourceValue(recipe.ingredient2.item) < recipe.ingredient2.cnt)
                {
                    BigFarmGUI.instance.openInsufficientResourcesWindow(recipe.ingredient2.item, (int)recipe.ingredient2.cnt);
                    return;
                }

            // The instance's building type picks the route: type 3 starts production at once, and
            // type 10 opens the pack container window with the object and recipe. Any other type
            // does nothing after the click sound.
            int buildingType = gameFieldObject.buildingData.buildingType;

            switch (buildingType)
            {
                case 3:
                    {
                        WindowsManager.CloseWindow();
                        onStartProduction(gameFieldObject, recipe);
                        break;
                    }
                case 10:
                    {
                        WindowsManager.CloseWindow();
                        BigFarmGUI.instance.openPackContainerWindow(gameFieldObject, recipe);
                        break;
                    }
            }
        }

        /// <summary>
        /// Starts a production run: plays a sound, reports it to the server, deducts the
        /// ingredients, then switches the building to working through onProductionStarted.
        /// </summary>
        public void onStartProduction(GameFieldObject gameFieldObject, RecipeVO recipe)
        {
            BigFarmSounds.instance.playStartProduction();

            // The timestamp is read once and used both in the packet and as the building's start
            // time, so the two match.
            double operationTime = TimeManager.UnixTimeRound;

            BigFarmNetworkPacket packet = new BigFarmNetworkPacket(BigFarmNetworkPacket.METHOD_BUILDING_PRODUCE);
            packet.addField(BigFarmNetworkPacket.FIELD_OID, gameFieldObject.objectId);
            packet.addField(BigFarmNetworkPacket.FIELD_OPERATION_TIME, operationTime);
            // The recipe is sent as its index in the library item's recipe list, searched from 0,
            // so the server must see the list in the same order.
            packet.addField(BigFarmNetworkPacket.FIELD_IDX, gameFieldObject.libraryItem.buildingData.recipes.indexOf(recipe, 0));
            BigFarmNetwork.instance.sendPacket(packet);

            // Costs are deducted only after sending. Affordability is checked in onProduceClicked,
            // not here.
            if (recipe.ingredient1 != null)
            {
                modifyResourceValue(recipe.ingredient1.item, -(int)recipe.ingredient1.cnt);
            }
            if (recipe.ingredient2 != null)
            {
                modifyResourceValue(recipe.ingredient2.item, -(int)recipe.ingredient2.cnt);
            }

            onProductionStarted(gameFieldObject, recipe, operationTime);
        }

        /// <summary>
        /// Packaging charges differently from production. The recipe's ingredient1 is still
        /// charged, but ingredient2 is not. Each entry of the chosen ingredients vector is charged
        /// instead, and that vector is also encoded into the packet's additional params.
        /// </summary>
        public void onStartPackaging(GameFieldObject gameFieldObject, RecipeVO recipe, UnityEngine.Vector<PriceVO> ingredients)
        {
            BigFarmSounds.instance.playStartProduction();

            double operationTime = TimeManager.UnixTimeRound;

            BigFarmNetworkPacket packet = new BigFarmNetworkPacket(BigFarmNetworkPacket.METHOD_BUILDING_PACK);
            packet.addField(BigFarmNetworkPacket.FIELD_OID, gameFieldObject.objectId);
            packet.addField(BigFarmNetworkPacket.FIELD_OPERATION_TIME, operationTime);
            packet.addField(BigFarmNetworkPacket.FIELD_IDX, gameFieldObject.libraryItem.buildingData.recipes.indexOf(recipe, 0));
            packet.addField(BigFarmNetworkPacket.FIELD_ADDITIONAL_PARAMS, PriceVO.encodePriceVectorForRedis(ingredients));
            BigFarmNetwork.instance.sendPacket(packet);

            if (recipe.ingredient1 != null)
            {
                modifyResourceValue(recipe.ingredient1.item, -(int)recipe.ingredient1.cnt);
            }
            // For example, ingredients holding 2 of one item and 3 of another lower those two
            // resources by 2 and 3.
            foreach (var ingr in ingredients.args)
            {
                modifyResourceValue(ingr.item, -(int)ingr.cnt);
            }

            onProductionStarted(gameFieldObject, recipe, operationTime);
        }

        /// <summary>
        /// Common end of onStartProduction and onStartPackaging. It sets state 4, stores the recipe
        /// and start time on the building data, refreshes the state icon, and registers the
        /// building with GrowManager.
        /// </summary>
        public void onProductionStarted(GameFieldObject gameFieldObject, RecipeVO recipe, double operationTime)
        {
            gameFieldObject.buildingData.state = 4;
            gameFieldObject.showWorkingAnimation(true);
            gameFieldObject.buildingData.recipe = recipe;
            gameFieldObject.buildingData.buildingTime = operationTime;
            gameFieldObject.buildingData.updateStateIcon();
            GrowManager.instance.registerBuilding(gameFieldObject);

            // A global flag decides whether the speed-up window opens right after a production
            // start.
            if (BigFarmGlobals.SHOW_SPEEDUP_WINDOW_AFTER_PRODUCTION_STARTED)
            {
                BigFarmGUI.instance.openBuildingSpeedUpWindow(gameFieldObject);
            }
        }

        /// <summary>
        /// Collects a finished building's output. The bonus is generated first, then the building
        /// is reset, the server informed and missions notified.
        /// </summary>
        public void onBuildingBonusCollect(GameFieldObject gameFieldObject)
        {
            // The bonus is generated before the state changes, and the list is kept for the
            // mission step at the end.
            List<PriceVO> bonus = Singleton<BonusManager>.Instance.GenerateBonusForBuilding(gameFieldObject);


            uint time = TimeManager.UnixTimeRound;

            // Only for instance type 4: the building leaves the pending-collection set, and a
            // refillable one counts one more collection. That count goes into the packet as
            // "count", so it must be raised before sending.
            if (gameFieldObject.buildingData.buildingType == 4)
            {
                unregisterGeneratorBuildingPendingCollection(gameFieldObject);
                if (gameFieldObject.libraryItem.buildingData.Refillable)
                {
                    gameFieldObject.buildingData.CollectCount += 1;
                }
            }

            // After collection the building returns to state 3, with the collect time as its new
            // operation time, and is registered with GrowManager again.
            gameFieldObject.buildingData.state = 3;
            gameFieldObject.buildingData.OperationTime = time;
            gameFieldObject.buildingData.updateStateIcon();
            GrowManager.instance.registerBuilding(gameFieldObject);
            
            BigFarmNetworkPacket packet;
            // This packet uses literal method and field names where the other handlers use
            // BigFarmNetworkPacket constants.
            packet = new BigFarmNetworkPacket("building_collect");
            packet.addField(BigFarmNetworkPacket.FIELD_OID, gameFieldObject.objectId);
            packet.addField(BigFarmNetworkPacket.FIELD_OPERATION_TIME, time);
            packet.addField("count", gameFieldObject.buildingData.CollectCount);
            BigFarmNetwork.instance.sendPacket(packet);

            MissionManager.instance.onCollectBonus(gameFieldObject);

            // Here the library item's type is tested, not the instance's. For types 3 and 10,
            // missions get the item and count that GetMainPrice picks from the generated bonus.
            if (gameFieldObject.libraryItem.buildingData.buildingType == 3 || gameFieldObject.libraryItem.buildingData.buildingType == 10)
            {
                var p = BigFarmGlobals.GetMainPrice(bonus);
                MissionManager.instance.onProductionComplete(p.item, p.cnt);
            }
        }

        /// <summary>
        /// Collects the reward a friend left on one of the player's buildings: clears the visit
        /// mark, tells the server the reward kind, and generates the bonus.
        /// </summary>
        public void onBuildingFriendBonusCollect(GameFieldObject gameFieldObject)
        {
            gameFieldObject.setFriendVisited(null);

            string type;

            // Only the "house_1" item yields "take_coins"; every other building yields
            // "take_experience".
            if (gameFieldObject.libraryItem.id == "house_1")
            {
                type = "take_coins";
            }
            else
            {
                type = "take_experience";
            }

            BigFarmNetworkPacket packet = new BigFarmNetworkPacket(BigFarmNetworkPacket.METHOD_FRIEND_ACTION_RECEIVE);
            packet.addField(BigFarmNetworkPacket.FIELD_OID, gameFieldObject.objectId);
            packet.addField(BigFarmNetworkPacket.FIELD_ADDITIONAL_PARAMS, type);
            packet.addField(BigFarmNetworkPacket.FIELD_OPERATION_TIME, TimeManager.UnixTimeRound);
            BigFarmNetwork.instance.sendPacket(packet);

            bonusManager.GenerateBonusForFriendAction(gameFieldObject);
        }

        /// <summary>
        /// Acts on a friend's building during a visit: sends the action with the friend's user id,
        /// generates a bonus, and updates the daily counters of both players.
        /// </summary>
        public void onFriendFieldBuildingBonusCollect(Player player, GameFieldObject gameFieldObject, string actionType, bool animation)
        {
            BigFarmNetworkPacket packet = new BigFarmNetworkPacket(BigFarmNetworkPacket.METHOD_FRIEND_ACTION);
            packet.addField(BigFarmNetworkPacket.FIELD_FRIEND, player.userId);
            packet.addField(BigFarmNetworkPacket.FIELD_OID, gameFieldObject.objectId);
            packet.addField(BigFarmNetworkPacket.FIELD_OPERATION_TIME, TimeManager.UnixTimeRound);
            packet.addField(BigFarmNetworkPacket.FIELD_ADDITIONAL_PARAMS, actionType);
            BigFarmNetwork.instance.sendPacket(packet);

            // True only when numOfFriendActionsToday is 4 before this action's increment, that is,
            // when 5 minus the count equals 1. The flag is passed to whichever bonus generator
            // runs.
            bool isLastAction = (5u - player.numOfFriendActionsToday) == 1u;            
            // With animation, the animated generator runs and nothing is credited here. Without
            // it, the internal generator's items are added to resources directly below.
            var generatedBonus = animation ? bonusManager.GenerateBonusForFriendBuilding(gameFieldObject, actionType, isLastAction): 
                bonusManager.GenerateBonusForFriendBuildingInternal(gameFieldObject, actionType, isLastAction);
            if (!animation)
            {
                foreach (var bonus in generatedBonus)
                {
                    modifyResourceValue(bonus.item, (int)bonus.cnt);
                }
            }

            // Missions are told about each bonus item in both modes.
            foreach (var bonus in generatedBonus)
            {
                MissionManager.instance.onNeighborCollectItem(bonus.item, (int)bonus.cnt);
            }

            // The first action on this friend today counts as a new friend visited. The check
            // comes before the increment, so later actions do not count again.
            if (player.numOfFriendActionsToday == 0)
            {
                playerSelf.numOfFriendsVisitedToday++;
            }

            player.numOfFriendActionsToday++;
        }

        /// <summary>
        /// Collects one beauty bonus: removes the object's first pending extra bonus and rewards by
        /// the beauty ratio, clamped to the range 0.01 to 0.3.
        /// </summary>
        public void onBeautyBonusCollect(GameFieldObject gameFieldObject)
        {
            gameFieldObject.removeFirstAdditionalBonus();

            // For example, 0.005 becomes 0.01 and 0.45 becomes 0.3, while 0.2 is kept.
            double beautyRatio = calcBeautyRatio();
            if (beautyRatio < 0.01)
                beautyRatio = 0.01;
            else if (beautyRatio > 0.3)
                beautyRatio = 0.3;

            // The cast truncates, so 0.257 gives 25, and the clamp keeps percent from 1 to 30.
            uint percent = (uint)(beautyRatio * 100);

            BigFarmNetworkPacket packet = new BigFarmNetworkPacket(BigFarmNetworkPacket.METHOD_COLLECT_BEAUTY_BONUS);
            packet.addField(BigFarmNetworkPacket.FIELD_OPERATION_TIME, TimeManager.UnixTimeRound);
            packet.addField(BigFarmNetworkPacket.FIELD_ADDITIONAL_PARAMS, percent);
            BigFarmNetwork.instance.sendPacket(packet);

            // The same percent that went to the server drives the local bonus.
            Singleton<BonusManager>.Instance.GenerateBonusForBeauty(gameFieldObject, percent);
        }

        /// <summary>
        /// Shows the fuel popup with empty progress; a vehicle without a sprite is left unchanged.
        /// </summary>
        public void onVehicleReadyForFueling(VehicleVO vehicle)
        {
            if (vehicle.vehicleSprite != null)
            {
                vehicle.vehicleSprite.setStatePopUp(4, 1, 3, null, null);
                vehicle.vehicleSprite.setStatePopUpProgress(0);
            }
        }

        /// <summary>
        /// Shows the loading popup with condition 1 when the inventory holds enough cargo and 2
        /// otherwise.
        /// </summary>
        public void onVehicleReadyForLoading(VehicleVO vehicle)
        {
            if (vehicle.vehicleSprite != null)
            {
                // Defaults to 2, so a vehicle with no cargo and no recipe, or a recipe without
                // main cargo data, shows condition 2.
                int condition = 2;

                if (vehicle.Cargo != null)
                {
                    // For example, cargo of 10 with 12 in stock gives 1, and with 9 in stock gives
                    // 2.
                    condition = vehicle.Cargo.cnt <= playerSelf.inventory.getItemQty(vehicle.Cargo.id) ? 1 : 2;
                }
                else if (vehicle.Recipe != null)
                {
                    if (vehicle.MainCargo != null && vehicle.MainCargoLibraryItemId != null)
                    {
                        condition = vehicle.MainCargo.cnt <= playerSelf.inventory.getItemQty(vehicle.MainCargoLibraryItemId) ? 1 : 2;
                    }
                }

                // The popup is reset with state 0 before the loading popup is set.
                vehicle.vehicleSprite.setStatePopUp(0, 0, 0, null, null);
                vehicle.vehicleSprite.setStatePopUp(6, condition, 0, null, null);
                vehicle.vehicleSprite.setStatePopUpProgress(0);
            }
        }

        public void onVehicleSend(VehicleVO vehicle)
        {
            //оплата потребления топлива
            int fuel = vehicle.Oil;
            // Sends a vehicle: pays for fuel, takes the main cargo out of reserve, reports to the
            // server in one of two packet formats, then notifies missions and TransportManager.
            var cargo = vehicle.MainCargo;
            // When free oil is inactive, the fuel is taken from a reservation, or deducted
            // directly if none was made. When free oil is active, any reservation is cancelled, so
            // the oil is not spent. The reserved flag is cleared in both reservation cases.
            if (!FreeOilManager.IsActive)
            {
                if (vehicle.IsOilReserved)
                {
                    useReserve("item_oil", fuel);
                    vehicle.IsOilReserved = false;
                }
                else
                {
                    modifyResourceValue("item_oil", -fuel);
                }
            }
            else
            {
                if (vehicle.IsOilReserved)
                {
                    cancelReserve("item_oil", fuel);
                    vehicle.IsOilReserved = false;
                }
            }
            //оплата отгрузки товара
            useReserve(cargo.item, (int)cargo.cnt);

            // Vehicles with a recipe send "transport_send" with the garage, recipe id and dynamic
            // type and count. Other vehicles send the plain vehicle packet with their cargo index.
            if (vehicle.Recipe != null)
            {
                BigFarmNetworkPacket packet;
                packet = new BigFarmNetworkPacket("transport_send");
                packet.addField("oid", vehicle.vehicleId);
                packet.addField("garage", vehicle.GarageId);
                packet.addField("recipe", vehicle.RecipeId);
                packet.addField("dyntype", vehicle.DynamicType);
                packet.addField("dyncnt", vehicle.DynamicCount);
                packet.addField(BigFarmNetworkPacket.FIELD_OPERATION_TIME, TimeManager.UnixTimeRound);
                BigFarmNetwork.instance.sendPacket(packet);
            } 
            else
            {
                BigFarmNetworkPacket packet;
                packet = new BigFarmNetworkPacket(BigFarmNetworkPacket.METHOD_VEHICLE_SEND);
                packet.addField(BigFarmNetworkPacket.FIELD_OID, vehicle.vehicleId);
                // The cargo index is sent one-based, so index 0 goes out as 1.
                packet.addField(BigFarmNetworkPacket.FIELD_CARGO, vehicle.CargoIndex + 1);
                packet.addField(BigFarmNetworkPacket.FIELD_OPERATION_TIME, TimeManager.UnixTimeRound);
                BigFarmNetwork.instance.sendPacket(packet);
            }


            // Missions and TransportManager are notified only after the packet has gone out.
            MissionManager.instance.onVehicleSend(vehicle);
            TransportManager.OnVehicleSend(vehicle);
        } 

        // OTHER HANDLERS ///////////////////////////////////////////////////////

        public void onLevelUp(int newLevel)
        {
            // Order of level-up steps: the window, the server packet, missions, the GUI, then
            // LevelUpHandler from level 5 on, social and analytics tracking, and marketing last.
            UserInterface.ShowLevelUpWindow(newLevel);

            BigFarmNetworkPacket packet = new BigFarmNetworkPacket(BigFarmNetworkPacket.METHOD_LEVEL_UP);
            packet.addField(BigFarmNetworkPacket.FIELD_ADDITIONAL_PARAMS, newLevel);
            packet.addField(BigFarmNetworkPacket.FIELD_OPERATION_TIME, TimeManager.UnixTimeRound);
            BigFarmNetwork.instance.sendPacket(packet);

            MissionManager.instance.onLevelChanged();

            BigFarmGUI.instance.onLevelUp(newLevel);

            if (newLevel >= 5)
            {
                Singleton<LevelUpHandler>.Instance.OnLevelUp(newLevel);
            }

            SocialManager.instance.socialNetwork.trackEvent("level_"+newLevel.ToString());
            SocialManager.instance.socialNetwork.trackLevel(newLevel);

            Analytics.OnLevelUp(newLevel);

            // Only on reaching exactly level 5 is tutorial completion reported to the social
            // network and analytics.
            if (newLevel == 5) {
                SocialManager.instance.socialNetwork.trackTutorialComplete();
                Analytics.OnTutorialComplete();
            }

            Singleton<MarketingManager>.Instance.OnLevelUp();
        }

	    public void onLevelUpReputation(uint newLevelRep)
	    {
	        // The entry for newLevelRep - 1, the level just left, holds the points needed to reach
	        // the new one, and those points are spent. For example, reaching 3 deducts level 2's
	        // pointsForNextLevel.
	        ReputationLevelVO nextLevel = BigFarmGlobals.getReputationObj(newLevelRep - 1);

            modifyResourceValue("item_reputation_points", -(int)nextLevel.pointsForNextLevel);

	        BigFarmNetworkPacket packet = new BigFarmNetworkPacket(BigFarmNetworkPacket.METHOD_REPUTATION_LEVEL_UP);
	        packet.addField(BigFarmNetworkPacket.FIELD_ADDITIONAL_PARAMS, newLevelRep);
	        packet.addField(BigFarmNetworkPacket.FIELD_OPERATION_TIME, TimeManager.UnixTimeRound);
	        BigFarmNetwork.instance.sendPacket(packet);

	        // The local reputation level is set only after the server packet is sent.
	        playerSelf.reputation = newLevelRep;

	        Analytics.OnReputationLevelUp((int) newLevelRep);
	    }

        /// <summary>
        /// Applies the object's modifiers to playerSelf, or undoes them when reverse is true;
        /// objects without modifiersData are skipped.
        /// </summary>
        public void processModifiers(GameFieldObject gameFieldObject, bool reverse = false)
        {
            if (gameFieldObject.modifiersData != null)
            {
                gameFieldObject.modifiersData.processAll(playerSelf, reverse);
            }
        }

		/// <summary>
		/// Adds the building to, or with reverse removes it from, the player's garage of the
		/// modifier's garage type. This happens only when modifierData exists with a positive
		/// capacity and that garage is found.
		/// </summary>
		public void processGarage(GameFieldObject gameFieldObject, bool reverse = false)
		{
			LibraryItemModifierData garageModifierData = null;

			if (gameFieldObject.isModifiersActiveFinished()) 
			{
				garageModifierData = gameFieldObject.libraryItem.modifierData;

				if (garageModifierData != null && garageModifierData.capacity > 0)
				{
					Garage garage = playerSelf.getGarageByType(garageModifierData.garageType);
					
					if (garage != null)
					{
						if (!reverse)
						{
							garage.addBuilding(gameFieldObject);
						}
						else
						{
							garage.removeBuilging(gameFieldObject);
						}
					}
				}
			}
			
			// The second pass reads the modifier data again. When a garage is found, it sorts that
			// garage's buildings by id after the change.
			garageModifierData = gameFieldObject.libraryItem.modifierData;
			if (garageModifierData != null && garageModifierData.capacity > 0)
			{
				Garage garage = playerSelf.getGarageByType(garageModifierData.garageType);
				
				if (garage != null)
				{
					if (!reverse)
					{
						if (gameFieldObject.isModifiersActiveFinished()) 
						{
							garage.addBuilding(gameFieldObject);
						}
					}
					else
					{
						garage.removeBuilging(gameFieldObject);
					}

					garage.sortBuildingsById();
				}
			}
		}

        /// <summary>
        /// Adjusts population, electricity, commerce and government for an upgrade to the child_id
        /// item. A stat gets no delta when the upgraded value is zero or more; otherwise the delta
        /// is the new value minus the current one. For example, current -3 and upgrade -5 give -2,
        /// and an upgrade of 4 gives 0. The reverse flag goes straight to addValue.
        /// </summary>
        public void processModifiresForUpgrade(GameFieldObject gameFieldObject, bool reverse = false)
        {
            string upgItemId = gameFieldObject.libraryItem.child_id;
            LibraryItem upgItem = Library.instance.getItemById(upgItemId);

			LibraryItemModifierData modifierData = gameFieldObject.libraryItem.modifierData;
			LibraryItemModifierData modifierShop = upgItem.modifierData;

			int populationDelta = modifierShop.population >= 0 ? 0 : modifierShop.population - modifierData.population;
			int electricityDelta = modifierShop.electricity >= 0 ? 0 : modifierShop.electricity - modifierData.electricity;
			int commerceDelta = modifierShop.commerce >= 0 ? 0 : modifierShop.commerce - modifierData.commerce;
			int governmentDelta = modifierShop.government >= 0 ? 0 : modifierShop.government - modifierData.government;
			
            playerSelf.population.addValue(populationDelta, reverse);
            playerSelf.electricity.addValue (electricityDelta, reverse);
            playerSelf.commerce.addValue(commerceDelta, reverse);
            playerSelf.government.addValue(governmentDelta, reverse);
        }

        /// <summary>
        /// On confirm, finds the first electricity building not in state 3, 4 or 13, closes all
        /// windows and points a help arrow at it. If every such building is in one of those states,
        /// the electricity shop tab opens instead.
        /// </summary>
        private void showNoElectricityWarning()
        {
            Action stationDialogConfirm = delegate () 
            {
                List<GameFieldObject> buildings = field.GetAllElectricityBuildings();
                foreach(GameFieldObject building in buildings)
                {
                    switch(building.buildingData.state)
                    {
                        case 3:
                        case 4:
                        case 13:
                            break;
                        default:
                            WindowsManager.CloseAllWindows();
                            BigFarmGUI.instance.showHelpArrowOnFieldObject(null, building);
                            return;
                    }
                }
               
                BigFarmGUI.instance.openShopWindowOnTab("electricity");
            };
            
            string text = BigFarmTexts.TXT_NO_ELECTRICITY;
            // Literal backslash-n sequences in the text become real line breaks.
            text = text.Replace("\\n", "\n");
            BigFarmGUI.instance.openMessageWindow(null, text, NPC.FOREMAN, true, stationDialogConfirm, true);
        }
    }
}
