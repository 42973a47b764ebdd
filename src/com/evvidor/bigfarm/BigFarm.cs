using com.evvidor.actions;
using com.evvidor.bigfarm.actions;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.gui;
using com.evvidor.bigfarm.library;
using com.evvidor.bigfarm.missions;
using com.evvidor.bigfarm.network;
using com.evvidor.bigfarm.transport;
using EcoFarm.Game;
using flash.display;
using flash.events;
using flash.geom;
using UnityEngine;

namespace com.evvidor.bigfarm
{
	/// <summary>
	/// The game on the stage: builds the controller with its field and view port, runs the start-up
	/// chain and starts the game once the chain has finished. The root of the display list that the
	/// draw order is worked out from.
	/// </summary>
	public class BigFarm : FSprite
	{
		public static BigFarm instance;

		public bool guest;

		private GameController _controller;
		private ActionInitializeGame _actionInitializeGame;
		public com.evvidor.bigfarm.snowfall.Snowfall snowfall;

		public BigFarm(bool guest)
		{
			instance = this;
			this.guest = guest;
			name = "BigFarm";
			main.stage.addChild(this);

			BigFarmGlobals.LOADING = true;
			// The field's iso -> screen projection (16/32 px steps), the one EcoFarm.IsoMath and PlaceFinder read back.
			com.evvidor.iso.IsoMath.transformationObject = new com.evvidor.iso.transformations.CustomTransformation2();
			_controller = GameController.instantinate();
			_controller.runtime.registerRuntime(_controller.field, 100, 1);
			addChild(_controller.viewPort);
			if (_controller.field.parent == null)
			{
				_controller.viewPort.addChild(_controller.field);
			}
			// The snowfall over the field: ready once its tables are built, falling while isAnimationEnabled.
			snowfall = new com.evvidor.bigfarm.snowfall.Snowfall();
			addChild(snowfall);
			snowfall.init(Screen.width, Screen.height);

			addEventListener("complete", handlerLoadingComplete);
			_actionInitializeGame = new ActionInitializeGame(this, _controller, _controller.field);
			_actionInitializeGame.addEventListener(ActionEvent.ACTION_FINISHED, handlerGameInitialized);
			ActionManager.instance.startAction(_actionInitializeGame, "initialize_game");
		}

		/// <summary>
		/// The field is filled: from now on the draw order is kept up to date.
		/// </summary>
		private void handlerLoadingComplete(FEvent e)
		{
			removeEventListener("complete", handlerLoadingComplete);
			BigFarmGlobals.LOADING = false;
		}

		/// <summary>
		/// The whole chain has run: the game starts (controller, timers, transport, HUD) and the
		/// loading screen goes away.
		/// </summary>
		private void handlerGameInitialized(FEvent e)
		{
			_actionInitializeGame.removeEventListener(ActionEvent.ACTION_FINISHED, handlerGameInitialized);
			_actionInitializeGame = null;
			BigFarmGlobals.LOADING = false;
			Facade.TransportManager.AfterLibraryLoaded();
			_controller.onGameInitialized();
			GrowManager.instance.onGameInitialized();
			Facade.TransportManager.OnGameInitialized();
			BigFarmGUI.instance.onGameInitialized();
			Facade.UserInterface.SetHomeHudMode();
			Facade.UserInterface.LoadingScreen.HideScreen();
			Debug.Log("Game started");
		}

		public void showResetPopUp()
		{
			BigFarmGUI.instance.openResetPopUp();
		}

		/// <summary>
		/// Leaves building: the object in hand is dropped and the game goes back to use mode.
		/// </summary>
		public void BuildCancelClick()
		{
			_controller.releaseObjectInHand();
			_controller.buildMode = 0;
			_controller.gameMode = GameController.MODE_READY_TO_WORK;
		}

		public void updateBottomBuildingPanel()
		{
			if (_controller.objectInHand != null)
			{
				Facade.UserInterface.HomeHud.OnObjectInHandPositionUpdated(_controller.objectInHand);
			}
		}

		/// <summary>
		/// A purchase from the shop: a vehicle is paid and drives to its garage, an object for the field
		/// is taken in hand to be placed (and paid on placing), anything else is paid now and goes to the
		/// inventory. False when it cannot be bought.
		/// </summary>
		public bool handlerShopBuyItem(LibraryItem item, Point from, string source)
		{
			if (!_controller.CanBuyItem(item) || !_controller.checkCanBuy(item, true))
			{
				BigFarmSounds.instance.playWrongAction();
				return false;
			}
			if (item.carData != null)
			{
				_controller.checkCanBuy(item, false, true);
				buyVehicle(item);
				return true;
			}
			if (item.fieldData != null)
			{
				BigFarmGUI.instance.killHelpArrow();
				Facade.WindowsManager.CloseAllWindows();
				_controller.gameMode = GameController.MODE_BUILD;
				_controller.buildMode = 2;
				_controller.takeObjectInHand(item);
				Facade.UserInterface.HomeHud.SetBuildMode();
				return true;
			}
			_controller.checkCanBuy(item, false, true);
			_controller.onBuyIntoInventory(item, from, source);
			return true;
		}

		/// <summary>
		/// A bought vehicle drives to its garage.
		/// </summary>
		private void buyVehicle(LibraryItem item)
		{
			uint vehicleId = 0;
			foreach (VehicleVO owned in TransportManager.instance.vehicles.args)
			{
				vehicleId = System.Math.Max(vehicleId, owned.vehicleId);
			}
			VehicleVO vehicle = new VehicleVO(item, false);
			vehicle.setLoadedObjectId(vehicleId + 1);

			BigFarmNetworkPacket packet = new BigFarmNetworkPacket(BigFarmNetworkPacket.METHOD_VEHICLE_BUY);
			packet.addField(BigFarmNetworkPacket.FIELD_OID, vehicle.vehicleId);
			packet.addField(BigFarmNetworkPacket.FIELD_OTYPE, item.id);
			BigFarmNetwork.instance.sendPacket(packet);

			Facade.WindowsManager.CloseAllWindows();
			TransportManager.instance.startBuyingAnimationActionForVehicle(vehicle);
			MissionManager.instance.onBuyVehicle(item);
			Facade.Analytics.OnVehicleBuy(item.id);
		}

		/// <summary>
		/// Exchanges the price for count items, which go to the inventory.
		/// </summary>
		public void handlerExchageItem(LibraryItem item, int count, PriceVO price, Point coords)
		{
			if (!_controller.checkCanExchange(item, count, price, true))
			{
				BigFarmSounds.instance.playWrongAction();
				return;
			}
			_controller.checkCanExchange(item, count, price, false, true);
			_controller.modifyResourceValue(item.id, count);
			BigFarmNetworkPacket packet = new BigFarmNetworkPacket(BigFarmNetworkPacket.METHOD_BUY_INTO_INVENTORY_ALTER);
			packet.addField(BigFarmNetworkPacket.FIELD_OTYPE, item.id);
			packet.addField(BigFarmNetworkPacket.FIELD_QTY, count);
			packet.addField(BigFarmNetworkPacket.FIELD_PRICE, price.item);
			BigFarmNetwork.instance.sendPacket(packet);
			EcoFarm.BonusManager.Instance.AddFlyingValueText(item.id, count, (float) coords.x, (float) coords.y);
		}
	}
}
