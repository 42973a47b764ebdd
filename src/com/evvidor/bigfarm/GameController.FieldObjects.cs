using System;
using System.Collections.Generic;
using UnityEngine;
using flash.geom;

using com.evvidor.actions;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.field;
using com.evvidor.bigfarm.gui;
using com.evvidor.bigfarm.library;
using com.evvidor.bigfarm.missions;
using com.evvidor.bigfarm.network;
using com.evvidor.bigfarm.transport;
using com.evvidor.bigfarm.transport.actions;
using EcoFarm;

namespace com.evvidor.bigfarm
{
	using Facade = EcoFarm.Game.Facade;
	using TransportManager = com.evvidor.bigfarm.transport.TransportManager;

	/// <summary>
	/// Field bookkeeping (objects added, placed, moved, removed), taps on objects and vehicles, and the
	/// inventory, oil, mission and building actions the windows call.
	/// </summary>
	public partial class GameController : com.evvidor.runtime.IRuntime, IGameController
	{
		public const int MODE_READY_TO_WORK = 1;
		public const int MODE_BUILD = 7;

		public EcoFarm.Core.TimeManager TimeManager { get; set; }

		public OilRefiller OilRefiller { get; set; }

		public FreeOilManager FreeOilManager { get; set; }

		#region field objects

		public void onFieldObjectAdded(GameFieldObject gameFieldObject)
		{
			onFieldObjectAddedImpl(gameFieldObject, true, false);
		}

		/// <summary>
		/// Registers an object that came onto the field with the road network and the timers. The
		/// modifiers (population, garages ...) count only for an object new on the field, not for one
		/// put back after a move; an object put back shows at once, with no fade-in.
		/// </summary>
		public void onFieldObjectAddedImpl(GameFieldObject gameFieldObject, bool withModifiers, bool withoutAnimation)
		{
			if (gameFieldObject.isRoad)
			{
				TransportManager.instance.addRoad(gameFieldObject, true);
				gameFieldObject.roadData.updateRoadsAround(true);
			}
			if (gameFieldObject.growData != null)
			{
				GrowManager.instance.registerGrowingObject(gameFieldObject);
			}
			if (gameFieldObject.buildingData != null)
			{
				gameFieldObject.buildingData.updateStateIcon();
				GrowManager.instance.registerBuilding(gameFieldObject);
				field.checkBuildingForRoads(gameFieldObject);
			}
			if (gameFieldObject.isConnectable)
			{
				GameFieldObjectConnectable.onObjectAdded(gameFieldObject, field);
			}
			if (withModifiers)
			{
				processModifiers(gameFieldObject);
				processGarage(gameFieldObject);
			}
			if (withoutAnimation)
			{
				gameFieldObject.hideProgress = 0d;
			}
		}

		/// <summary>
		/// The object left the field: for good (its modifiers are taken back) or to be moved.
		/// </summary>
		public void onFieldObjectRemoved(GameFieldObject gameFieldObject, bool withModifiers)
		{
			if (gameFieldObject.isRoad)
			{
				TransportManager.instance.removeRoad(gameFieldObject);
			}
			if (gameFieldObject.isConnectable)
			{
				GameFieldObjectConnectable.onObjectRemoved(gameFieldObject, field);
			}
			if (withModifiers)
			{
				processModifiers(gameFieldObject, true);
				processGarage(gameFieldObject, true);
			}
		}

		/// <summary>
		/// A new object is set on the field: bought from the shop (bought) or taken from the inventory
		/// (extraCount is the inventory's variant). Building and growing start from now.
		/// </summary>
		public void onPlaceObject(GameFieldObject gameFieldObject, bool bought, string extraCount = null)
		{
			uint time = TimeManager.UnixTimeRound;
			if (gameFieldObject.buildingData != null && gameFieldObject.buildingData.state == 0)
			{
				gameFieldObject.buildingData.buildingTime = time;
				gameFieldObject.buildingData.state = 1;
				gameFieldObject.buildingData.updateVisualState();
			}
			if (gameFieldObject.growData != null && gameFieldObject.growData.state == 100)
			{
				gameFieldObject.growData.seedTime = time;
				gameFieldObject.growData.state = 1;
				gameFieldObject.growData.updateVisualState();
			}

			BigFarmNetworkPacket packet = new BigFarmNetworkPacket(bought ? BigFarmNetworkPacket.METHOD_BUY_FIELD_OBJECT : BigFarmNetworkPacket.METHOD_PLACE_FIELD_OBJECT);
			packet.addField(BigFarmNetworkPacket.FIELD_OID, gameFieldObject.objectId);
			packet.addField(BigFarmNetworkPacket.FIELD_OTYPE, extraCount == null ? gameFieldObject.libraryItem.id : gameFieldObject.libraryItem.id + ":" + extraCount);
			packet.addField(BigFarmNetworkPacket.FIELD_X, gameFieldObject.isoX);
			packet.addField(BigFarmNetworkPacket.FIELD_Y, gameFieldObject.isoY);
			packet.addField(BigFarmNetworkPacket.FIELD_OPERATION_TIME, time);
			BigFarmNetwork.instance.sendPacket(packet);

			MissionManager.instance.onPlaceObject(gameFieldObject);
		}

		/// <summary>
		/// An object that was on the field stands on a (new) cell.
		/// </summary>
		public void onPlaceOldObject(GameFieldObject gameFieldObject)
		{
			BigFarmNetworkPacket packet = new BigFarmNetworkPacket(BigFarmNetworkPacket.METHOD_MOVE);
			packet.addField(BigFarmNetworkPacket.FIELD_OID, gameFieldObject.objectId);
			packet.addField(BigFarmNetworkPacket.FIELD_X, gameFieldObject.isoX);
			packet.addField(BigFarmNetworkPacket.FIELD_Y, gameFieldObject.isoY);
			BigFarmNetwork.instance.sendPacket(packet);
		}

		public void onFinishObjectMove(GameFieldObject gameFieldObject)
		{
			buildMode = 0;
			gameMode = MODE_READY_TO_WORK;
			TutorialManager.instance.showNextTutorialArrow();
		}

		/// <summary>
		/// Objects the game lays itself (the dirt under crops, the main roads and their decor) stay
		/// where they are.
		/// </summary>
		public bool isSystemObject(GameFieldObject gameFieldObject)
		{
			return gameFieldObject.libraryItem.id == "dirt" || gameFieldObject.libraryItem.shopData == null;
		}

		#endregion

		#region taps

		/// <summary>
		/// A tap on an object in use mode: harvest what is ripe, collect a beauty bonus or what a
		/// building made, open a building that is built, otherwise show the building's window.
		/// </summary>
		public void OnFieldObjectClick(GameFieldObject gameFieldObject)
		{
			if (!Facade.TargetChecker.Check(gameFieldObject))
			{
				BigFarmSounds.instance.playWrongAction();
				return;
			}
			if (gameFieldObject.growData != null)
			{
				if (gameFieldObject.growData.isReady() || gameFieldObject.growData.isWithered())
				{
					harvest(gameFieldObject);
				}
				else
				{
					Facade.UserInterface.ShowInteractiveContainer(Library.instance.getItemById("item_bulb_fertilizer"), gameFieldObject);
				}
				return;
			}
			if (gameFieldObject.additionalBonusState == AdditionalBonusVO.STATE_BONUS_READY_FOR_COLLECT)
			{
				onBeautyBonusCollect(gameFieldObject);
				return;
			}
			if (gameFieldObject.buildingData == null)
			{
				BigFarmSounds.instance.playWrongAction();
				return;
			}
			switch (gameFieldObject.buildingData.state)
			{
				case 1:
				case 6:
					Facade.UserInterface.ShowBuildingSpeedupWindow(gameFieldObject);
					break;
				case 11:
				case 15:
					if (gameFieldObject.buildingData.isFinishRequired())
					{
						var arrow = Facade.UserInterface.TutorialArrow;
						bool arrowOnBuilding = ReferenceEquals(arrow.TargetObject, gameFieldObject);
						Facade.UserInterface.ShowBuyItemsWindow(gameFieldObject);
						// The tutorial's arrow on this building goes on to the window's finish button.
						if (arrowOnBuilding)
							Facade.UserInterface.BuyItemsWindow.ShowHelpArrowAuto(arrow.Requirement, arrow.Obligatory);
					}
					else if (gameFieldObject.buildingData.state == 11)
						openBuilding(gameFieldObject);
					else
						onUpgradeFinished(gameFieldObject, Library.instance.getItemById(gameFieldObject.libraryItem.child_id));
					break;
				case 13:
					if (checkCanFitBonusesInInventory(gameFieldObject, true))
						onBuildingBonusCollect(gameFieldObject);
					break;
				case 17:
					Facade.UserInterface.ShowRefillBuildingWindow(gameFieldObject);
					break;
				default:
					openBuildingWindow(gameFieldObject);
					break;
			}
		}

		private void openBuildingWindow(GameFieldObject gameFieldObject)
		{
			if (gameFieldObject.libraryItem.modifierData != null && gameFieldObject.libraryItem.modifierData.capacity > 0)
				Facade.UserInterface.ShowGarageWindow(gameFieldObject);
			else if (gameFieldObject.buildingData.buildingType == 3 || gameFieldObject.buildingData.buildingType == 10)
				Facade.UserInterface.ShowProductionWindow(gameFieldObject);
			else
				Facade.UserInterface.ShowStatisticsWindow(gameFieldObject);
		}

		/// <summary>
		/// Only what is ripe pays its harvest, and only when it fits the warehouse (else the
		/// InsufficientStorageWindow opens); a crop (it can wither) leaves dirt, a tree grows again.
		/// </summary>
		private void harvest(GameFieldObject gameFieldObject)
		{
			if (gameFieldObject.growData.isReady())
			{
				if (!checkCanFitBonusesInInventory(gameFieldObject, true))
					return;
				Facade.BonusManager.GenerateBonusForGrowingObject(gameFieldObject);
			}
			if (gameFieldObject.growData.canWither())
				OnHarvestField(gameFieldObject);
			else
				OnHarvestTree(gameFieldObject);
		}

		/// <summary>
		/// A tap on a vehicle: collect its revenue, send it when it waits on the road, collect a
		/// guest, otherwise show its trips.
		/// </summary>
		public void OnVehicleClick(VehicleVO vehicle)
		{
			TransportManager transportManager = TransportManager.instance;
			if (vehicle.activeAction is ActionGuestVehicleWaiting)
			{
				collectGuestVehicle(vehicle);
			}
			else if (transportManager.getVehiclesWithReward().indexOf(vehicle) >= 0)
			{
				collectRevenueFromVehicle(vehicle);
			}
			else if (transportManager.getVehiclesWaitingForActions().indexOf(vehicle) >= 0)
			{
				ActionManager.instance.startAction(new ActionUseVehicle(vehicle, false), BigFarmGlobals.USE_ACTION_QUEUE, false);
			}
			else
			{
				Facade.UserInterface.ShowTripsWindowOnVehicle(vehicle);
			}
		}

		public void collectGuestVehicle(VehicleVO vehicle)
		{
			collectRevenueFromGuestVehicle(vehicle);
			if (vehicle.activeAction != null)
			{
				vehicle.activeAction.finishAction();
			}
		}

		#endregion

		#region buildings

		public void onBuildingComplete(GameFieldObject gameFieldObject)
		{
			BigFarmNetworkPacket packet = new BigFarmNetworkPacket(BigFarmNetworkPacket.METHOD_BUILDING_OPEN);
			packet.addField(BigFarmNetworkPacket.FIELD_OID, gameFieldObject.objectId);
			packet.addField(BigFarmNetworkPacket.FIELD_OPERATION_TIME, TimeManager.UnixTimeRound);
			BigFarmNetwork.instance.sendPacket(packet);
			processModifiers(gameFieldObject);
			processGarage(gameFieldObject);
			GrowManager.instance.registerBuilding(gameFieldObject);
			MissionManager.instance.onFinishBuilding(gameFieldObject);
		}

		public void openBuilding(GameFieldObject gameFieldObject)
		{
			gameFieldObject.buildingData.openBuilding();
		}

		public void onGrowComplete(GameFieldObject gameFieldObject)
		{
			gameFieldObject.growData.updateVisualState();
			MissionManager.instance.onGrowComplete(gameFieldObject);
		}

		public void onUpgradeBuildingClicked(GameFieldObject gameFieldObject)
		{
			Facade.WindowsManager.CloseAllWindows();
			Facade.UserInterface.ShowUpgradeWindow(gameFieldObject);
		}

		/// <summary>
		/// The upgrade is built: the object becomes its child item; the old item's modifiers are taken off and
		/// the child's applied.
		/// </summary>
		public void onUpgradeFinished(GameFieldObject gameFieldObject, LibraryItem childItem)
		{
			if (gameFieldObject.buildingData.isFinishRequired())
			{
				gameFieldObject.buildingData.withdrawItemsForFinishBuilding();
			}
			processModifiresForUpgrade(gameFieldObject, true);
			GameFieldObject upgraded = new GameFieldObject(childItem);
			upgraded.isoX = gameFieldObject.isoX;
			upgraded.isoY = gameFieldObject.isoY;
			upgraded.setUpgradedObjectId(gameFieldObject.objectId);
			field.replaceObjectWith(gameFieldObject, upgraded, false);
			onFieldObjectRemoved(gameFieldObject, true);
			gameFieldObject.kill();
			upgraded.buildingData.buildingTime = TimeManager.UnixTimeRound;
			upgraded.buildingData.state = 3;
			onFieldObjectAddedImpl(upgraded, true, false);

			BigFarmNetworkPacket packet = new BigFarmNetworkPacket(BigFarmNetworkPacket.METHOD_UPGRADE_FINISHED);
			packet.addField(BigFarmNetworkPacket.FIELD_OID, upgraded.objectId);
			packet.addField(BigFarmNetworkPacket.FIELD_OPERATION_TIME, TimeManager.UnixTimeRound);
			BigFarmNetwork.instance.sendPacket(packet);
		}

		public void RefillBuilding(GameFieldObject gameFieldObject)
		{
			foreach (PriceVO price in gameFieldObject.libraryItem.buildingData.RefillPrice)
			{
				modifyResourceValue(price.item, -(int)price.cnt);
			}
			gameFieldObject.buildingData.CollectCount = 0;
			gameFieldObject.buildingData.buildingTime = TimeManager.UnixTimeRound;
			gameFieldObject.buildingData.state = 3;
			gameFieldObject.buildingData.updateVisualState();
			GrowManager.instance.registerBuilding(gameFieldObject);

			BigFarmNetworkPacket packet = new BigFarmNetworkPacket("building_refill");
			packet.addField(BigFarmNetworkPacket.FIELD_OID, gameFieldObject.objectId);
			packet.addField(BigFarmNetworkPacket.FIELD_OPERATION_TIME, TimeManager.UnixTimeRound);
			BigFarmNetwork.instance.sendPacket(packet);
		}

		public void destroyObject(GameFieldObject gameFieldObject)
		{
			leaveHand(gameFieldObject);
			field.removeObject(gameFieldObject);
			onFieldObjectRemoved(gameFieldObject, true);

			BigFarmNetworkPacket packet = new BigFarmNetworkPacket(BigFarmNetworkPacket.METHOD_DESTROY_FIELD_OBJECT);
			packet.addField(BigFarmNetworkPacket.FIELD_OID, gameFieldObject.objectId);
			BigFarmNetwork.instance.sendPacket(packet);

			MissionManager.instance.onDestroyObject(gameFieldObject);
			gameFieldObject.kill();
		}

		public void moveObjectToWarehouseFromField(GameFieldObject gameFieldObject)
		{
			leaveHand(gameFieldObject);
			field.removeObject(gameFieldObject);
			onFieldObjectRemoved(gameFieldObject, true);
			modifyResourceValue(gameFieldObject.libraryItem.id, 1);

			BigFarmNetworkPacket packet = new BigFarmNetworkPacket(BigFarmNetworkPacket.METHOD_MOVE_TO_WAREHOUSE);
			packet.addField(BigFarmNetworkPacket.FIELD_OID, gameFieldObject.objectId);
			BigFarmNetwork.instance.sendPacket(packet);
			gameFieldObject.kill();
		}

		/// <summary>
		/// The object lifted in the build mode (the one the HUD's destroy / to-warehouse buttons act on)
		/// leaves the hand, and taps pick objects again.
		/// </summary>
		private void leaveHand(GameFieldObject gameFieldObject)
		{
			if (objectInHand != gameFieldObject) return;
			releaseObjectInHand();
			buildMode = 0;
		}

		#endregion

		#region inventory and oil

		/// <summary>
		/// The item, already paid, goes into the inventory.
		/// </summary>
		public void onBuyIntoInventory(LibraryItem libraryItem, Point from, string source)
		{
			modifyResourceValue(libraryItem.id, 1);

			BigFarmNetworkPacket packet = new BigFarmNetworkPacket(BigFarmNetworkPacket.METHOD_BUY_INTO_INVENTORY);
			packet.addField(BigFarmNetworkPacket.FIELD_OTYPE, libraryItem.id);
			packet.addField(BigFarmNetworkPacket.FIELD_QTY, 1);
			packet.addField("source", source);
			BigFarmNetwork.instance.sendPacket(packet);

			if (from != null)
			{
				Facade.BonusManager.AddFlyingValueText(libraryItem.id, 1, (float) from.x, (float) from.y);
			}
		}

		/// <summary>
		/// Uses one item of the inventory: an object for the field goes into the hand to be placed
		/// (build mode 3), a booster runs for the time its use data holds, anything else gives what its
		/// use data holds.
		/// </summary>
		public void UseInventoryObject(LibraryItem libraryItem, Vector2 position)
		{
			if (getResourceValue(libraryItem.id) < 1)
			{
				BigFarmSounds.instance.playWrongAction();
				return;
			}
			if (libraryItem.fieldData != null)
			{
				Facade.WindowsManager.CloseAllWindows();
				gameMode = MODE_BUILD;
				buildMode = 3;
				takeObjectInHand(libraryItem);
				Facade.UserInterface.HomeHud.SetBuildMode();
				return;
			}
			modifyResourceValue(libraryItem.id, -1);
			if (libraryItem.useData != null && libraryItem.useData.slots != null)
			{
				bool isBooster = BoostManager.checkItemIsBooster(libraryItem.id);
				foreach (PriceVO slot in libraryItem.useData.slots.args)
				{
					if (isBooster)
					{
						_boostManager.startBooster(libraryItem.id, TimeManager.UnixTime + slot.cnt);
						continue;
					}
					modifyResourceValue(slot.item, (int) slot.cnt);
					Facade.BonusManager.AddFlyingValueText(slot.item, (int) slot.cnt, position);
				}
			}

			BigFarmNetworkPacket packet = new BigFarmNetworkPacket(BigFarmNetworkPacket.METHOD_USE_OBJECT);
			packet.addField(BigFarmNetworkPacket.FIELD_OTYPE, libraryItem.id);
			packet.addField(BigFarmNetworkPacket.FIELD_OPERATION_TIME, TimeManager.UnixTimeRound);
			BigFarmNetwork.instance.sendPacket(packet);

			if (libraryItem.id.StartsWith("item_oil"))
			{
				fuelDistribution();
			}
		}

		/// <summary>
		/// Buys the oil pack of the bank row index for its price and pours it into the tank.
		/// </summary>
		public bool BuyOil(int index, Vector3 position)
		{
			string[] packs = { "item_oil_canister", "item_oil_barrel", "item_oil_barrels" };
			LibraryItem libraryItem = Library.instance.getItemById(packs[Mathf.Clamp(index, 0, packs.Length - 1)]);
			if (!checkCanBuy(libraryItem, true))
			{
				return false;
			}
			checkCanBuy(libraryItem, false, true);
			BigFarmSounds.instance.playBuyOil();
			modifyResourceValue(libraryItem.id, 1);

			BigFarmNetworkPacket packet = new BigFarmNetworkPacket(BigFarmNetworkPacket.METHOD_BUY_OIL_FOR_MONEY);
			packet.addField(BigFarmNetworkPacket.FIELD_IDX, index);
			packet.addField(BigFarmNetworkPacket.FIELD_OPERATION_TIME, TimeManager.UnixTimeRound);
			BigFarmNetwork.instance.sendPacket(packet);

			UseInventoryObject(libraryItem, position);
			return true;
		}

		/// <summary>
		/// Buys the fertilizer pack of the given row of BigFarmGlobals.BuyFertilizersTable (how many, for
		/// how much money).
		/// </summary>
		public void buyBoosters(int index)
		{
			KeyValuePair<int, int> pack = BigFarmGlobals.BuyFertilizersTable[index];
			if (getResourceValue(ObjectId.ITEM_MONEY) < pack.Value)
			{
				BigFarmGUI.instance.openBankWindow(true, ObjectId.ITEM_MONEY, false);
				return;
			}
			modifyResourceValue(ObjectId.ITEM_MONEY, -pack.Value);
			modifyResourceValue("item_bulb_fertilizer", pack.Key);

			BigFarmNetworkPacket packet = new BigFarmNetworkPacket(BigFarmNetworkPacket.METHOD_BUY_BOOSTERS_FOR_MONEY);
			packet.addField(BigFarmNetworkPacket.FIELD_IDX, index);
			packet.addField(BigFarmNetworkPacket.FIELD_OPERATION_TIME, TimeManager.UnixTimeRound);
			BigFarmNetwork.instance.sendPacket(packet);
		}

		#endregion

		#region trips

		/// <summary>
		/// Sends the trip with the given vehicle, or with the first free vehicle that makes it.
		/// </summary>
		public void TrySendItemWithoutDialog(TripVO trip, VehicleVO vehicle)
		{
			if (trip == null)
			{
				BigFarmSounds.instance.playWrongAction();
				return;
			}
			TransportManager transportManager = TransportManager.instance;
			if (vehicle == null)
			{
				foreach (VehicleVO freeVehicle in transportManager.freeVehicles.args)
				{
					if (freeVehicle.libraryItem.id == trip.vehicleId)
					{
						vehicle = freeVehicle;
						break;
					}
				}
			}
			if (vehicle == null)
			{
				BigFarmGUI.instance.openMessageWindow(string.Empty, BigFarmTexts.TXT_NO_FREE_SPECIAL_TRANSPORT, NPC.TRUCKER, true);
				return;
			}
			if (transportManager.sendVehicle(vehicle, trip, true))
			{
				Facade.WindowsManager.CloseAllWindows();
				ActionManager.instance.startAction(new ActionUseVehicle(vehicle, true), BigFarmGlobals.USE_ACTION_QUEUE, false);
			}
		}

		/// <summary>
		/// Calls back the vehicle waiting to carry the given cargo.
		/// </summary>
		public void TryCancelTripByCargoId(string cargoId)
		{
			TransportManager transportManager = TransportManager.instance;
			foreach (VehicleVO vehicle in transportManager.getVehiclesWaitingForActions().args.ToArray())
			{
				if (vehicle.Cargo != null && vehicle.Cargo.id == cargoId)
				{
					if (vehicle.IsOilReserved)
					{
						cancelReserve("item_oil", vehicle.Oil);
						vehicle.IsOilReserved = false;
					}
					transportManager.CancelTrip(vehicle);
					return;
				}
			}
		}

		#endregion

		#region missions

		public void onMissionIconClick(Mission mission)
		{
			Facade.UserInterface.ShowMissionBriefingWindow(mission);
		}

		/// <summary>
		/// The mission is done: its reward is credited here when no window flew it to the HUD.
		/// </summary>
		public void OnMissionFinished(Mission mission, bool creditReward)
		{
			if (creditReward && mission.bonus != null)
			{
				foreach (PriceVO price in mission.bonus.args)
				{
					modifyResourceValue(price.item, (int) price.cnt);
				}
			}

			BigFarmNetworkPacket packet = new BigFarmNetworkPacket(BigFarmNetworkPacket.METHOD_MISSION_COMPLETED);
			packet.addField(BigFarmNetworkPacket.FIELD_MISSION_ID, mission.id);
			packet.addField(BigFarmNetworkPacket.FIELD_OPERATION_TIME, TimeManager.UnixTimeRound);
			BigFarmNetwork.instance.sendPacket(packet);

			Facade.Analytics.OnMissionComplete(mission.id);
			TutorialManager.instance.showNextTutorialArrow();
			CheckAndShowMoveTutorial();
		}

		#endregion
	}
}
