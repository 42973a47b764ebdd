using System;
using System.Collections.Generic;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.field;
using com.evvidor.bigfarm.library;
using com.evvidor.bigfarm.missions;
using com.evvidor.bigfarm.transport;
using com.evvidor.runtime;
using EcoFarm;
using EcoFarm.Billing;
using EcoFarm.Game;
using flash.events;

namespace com.evvidor.bigfarm.gui
{
	/// <summary>
	/// The game's GUI controller: the game opens its windows, messages and help arrows through it
	/// (it hands them to UserInterface), it answers the home HUD's buttons and keeps the HUD's
	/// coins, banknotes, level and experience in step with the player's inventory. Runs every
	/// frame in the game's runtime (the transition screen and the counters).
	/// </summary>
	public class BigFarmGUI : IRuntime
	{
		public delegate void Callback(bool noMusicSilence);

		private static BigFarmGUI _instance;

		public PlayerSelf playerSelf;
		public GameController gameController;

		private bool _enabled = true;
		private HomeHud _homeHud;
		private TransitionScreen _transitionScreen;
		private readonly HashSet<string> _openMessages = new HashSet<string>();

		private bool _gameInitialized;
		private int _shownCoins = -1;
		private int _shownMoney = -1;
		private int _shownLevel = -1;
		private int _shownExperience = -1;

		/// <summary>
		/// Replacing the instance (a new session) detaches the old controller from the HUD first.
		/// </summary>
		public static BigFarmGUI instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new BigFarmGUI();
				}
				return _instance;
			}
			set
			{
				if (_instance != null)
				{
					_instance.disconnectHud();
				}
				_instance = value;
			}
		}

		public BigFarmGUI()
		{
			connectHud();
		}

		/// <summary>
		/// False while the player may not use the GUI (e.g. on a friend's farm during the switch):
		/// the HUD buttons are turned off.
		/// </summary>
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				_enabled = value;
				_homeHud.HudEnabled = value;
			}
		}

		public EcoFarm.TutorialArrow tutorialArrow
		{
			get { return Facade.UserInterface.TutorialArrow; }
		}

		#region HUD

		private void connectHud()
		{
			_homeHud = Facade.UserInterface.HomeHud as HomeHud;
			_homeHud.HudEnabled = _enabled;
			_homeHud.ShopClick += handlerShopClick;
			_homeHud.SettingsClick += handlerSettingsClick;
			_homeHud.MissionsClick += handlerMissionsClick;
			_homeHud.TripsClick += handlerTripsClick;
			_homeHud.EditClick += handlerEditClick;
			_homeHud.FriendsClick += handlerFriendsClick;
			_homeHud.BankClick += handlerBankClick;
			_homeHud.FuelClick += handlerFuelClick;
			_homeHud.RoadsClick += handlerRoadsClick;
			_homeHud.InventoryClick += handlerInventoryClick;
			_homeHud.MoveToWarehouseClick += handlerMoveToWarehouseClick;
			_homeHud.DestroyClick += handlerDestroyClick;
			_homeHud.ConfirmBuildClick += handlerConfirmBuildClick;
			_homeHud.CancelBuildClick += handlerCancelBuildClick;
			_homeHud.HomeHudBuild.ConfirmClick += handlerConfirmBuildClick;
			_homeHud.HomeHudBuild.CancelClick += handlerCancelBuildClick;
			_homeHud.HomeHudBuild.MoveToWarehouseClick += handlerMoveToWarehouseClick;
			_homeHud.HomeHudBuild.DestroyClick += handlerDestroyClick;
			_homeHud.HomeHudSelect.ConfirmClick += handlerEditDoneClick;
			_homeHud.HomeHudBuildRoad.ConfirmClick += handlerEditDoneClick;
			_homeHud.HomeHudBuildRoad.CancelClick += handlerEditDoneClick;
		}

		private void disconnectHud()
		{
			_homeHud.ShopClick -= handlerShopClick;
			_homeHud.SettingsClick -= handlerSettingsClick;
			_homeHud.MissionsClick -= handlerMissionsClick;
			_homeHud.TripsClick -= handlerTripsClick;
			_homeHud.EditClick -= handlerEditClick;
			_homeHud.FriendsClick -= handlerFriendsClick;
			_homeHud.BankClick -= handlerBankClick;
			_homeHud.FuelClick -= handlerFuelClick;
			_homeHud.RoadsClick -= handlerRoadsClick;
			_homeHud.InventoryClick -= handlerInventoryClick;
			_homeHud.MoveToWarehouseClick -= handlerMoveToWarehouseClick;
			_homeHud.DestroyClick -= handlerDestroyClick;
			_homeHud.ConfirmBuildClick -= handlerConfirmBuildClick;
			_homeHud.CancelBuildClick -= handlerCancelBuildClick;
			_homeHud.HomeHudBuild.ConfirmClick -= handlerConfirmBuildClick;
			_homeHud.HomeHudBuild.CancelClick -= handlerCancelBuildClick;
			_homeHud.HomeHudBuild.MoveToWarehouseClick -= handlerMoveToWarehouseClick;
			_homeHud.HomeHudBuild.DestroyClick -= handlerDestroyClick;
			_homeHud.HomeHudSelect.ConfirmClick -= handlerEditDoneClick;
			_homeHud.HomeHudBuildRoad.ConfirmClick -= handlerEditDoneClick;
			_homeHud.HomeHudBuildRoad.CancelClick -= handlerEditDoneClick;
		}

		/// <summary>
		/// A HUD button does something only while the GUI is enabled.
		/// </summary>
		private bool canUseHud()
		{
			if (!_enabled)
			{
				return false;
			}
			BigFarmSounds.instance.playClick();
			return true;
		}

		private void handlerShopClick()
		{
			if (canUseHud()) openShopWindow();
		}

		private void handlerSettingsClick()
		{
			if (canUseHud()) Facade.UserInterface.ShowSettingsWindow();
		}

		private void handlerMissionsClick()
		{
			if (canUseHud()) Facade.UserInterface.ShowMissionsListWindow();
		}

		private void handlerTripsClick()
		{
			if (canUseHud()) openTripsWindow();
		}

		private void handlerFriendsClick()
		{
			if (canUseHud()) Facade.UserInterface.ShowFriendsWindow();
		}

		private void handlerBankClick()
		{
			if (canUseHud()) openBankWindow(false, "item_money");
		}

		private void handlerFuelClick()
		{
			if (canUseHud()) Facade.UserInterface.ShowBuyOilWindow();
		}

		private void handlerInventoryClick()
		{
			if (canUseHud()) openInventoryWindow(null);
		}

		/// <summary>
		/// Edit: the build select mode (7), where pressing an object lifts it to be moved.
		/// </summary>
		private void handlerEditClick()
		{
			if (canUseHud()) gameController.gameMode = GameController.MODE_BUILD;
		}

		/// <summary>
		/// Roads: road building (build mode 4; each tile dragged over is bought at once) with the
		/// road panel showing the price of a tile. An object lifted to be moved goes back first.
		/// </summary>
		private void handlerRoadsClick()
		{
			if (!canUseHud()) return;
			if (gameController.buildMode == 1) gameController.returnAndReleaseObjectInHand();
			gameController.gameMode = GameController.MODE_BUILD;
			gameController.buildMode = 4;
			Facade.RoadBuilder.Reinitialize();
			LibraryItem road = Library.instance.getItemById("road_2x2");
			if (road != null && road.shopData != null && road.shopData.price.length > 0)
			{
				_homeHud.HomeHudBuildRoad.Price = (int)road.shopData.price.args[0].cnt;
			}
			_homeHud.SetBuildRoadMode();
		}

		/// <summary>
		/// Leaves the build select mode or road building (its tiles are already bought) for the use
		/// mode.
		/// </summary>
		private void handlerEditDoneClick()
		{
			if (!canUseHud()) return;
			gameController.buildMode = 0;
			gameController.gameMode = GameController.MODE_READY_TO_WORK;
		}

		/// <summary>
		/// Places the object in hand: a moved object where it is now (build mode 1), an object
		/// from the inventory (build mode 3), else a bought one.
		/// </summary>
		private void handlerConfirmBuildClick()
		{
			if (!_enabled || gameController.objectInHand == null) return;
			switch (gameController.buildMode)
			{
				case 1:
					gameController.placeObjectInHandOnFieldAfterMove();
					break;
				case 3:
					gameController.placeObjectInHandOnFieldFromInventory();
					break;
				default:
					gameController.placeObjectInHandOnField();
					break;
			}
			if (gameController.objectInHand == null) gameController.buildMode = 0;
		}

		/// <summary>
		/// Drops the object in hand: a moved object goes back where it was taken from.
		/// </summary>
		private void handlerCancelBuildClick()
		{
			if (!canUseHud()) return;
			if (gameController.buildMode == 1)
			{
				gameController.returnAndReleaseObjectInHand();
			}
			gameController.buildMode = 0;
			BigFarm.instance.BuildCancelClick();
		}

		private void handlerMoveToWarehouseClick()
		{
			if (!_enabled || gameController.objectInHand == null) return;
			BigFarmSounds.instance.playClick();
			Facade.UserInterface.ShowMoveToWarehouseConfirmWindow(gameController.objectInHand);
		}

		private void handlerDestroyClick()
		{
			if (!_enabled || gameController.objectInHand == null) return;
			BigFarmSounds.instance.playClick();
			Facade.UserInterface.ShowDestroyConfirmWindow(gameController.objectInHand);
		}

		/// <summary>
		/// Fills the HUDs once the game has started.
		/// </summary>
		public void onGameInitialized()
		{
			_gameInitialized = true;
			_homeHud.OnGameInitialized();
			Facade.UserInterface.CommonHud.OnGameInitialized();
			updateCounters();
		}

		/// <summary>
		/// Once the game has started, writes the coins, banknotes, level and experience the player
		/// sees (the visual values, which catch up when flying bonuses land) to the HUD when they
		/// have changed.
		/// </summary>
		private void updateCounters()
		{
			if (!_gameInitialized)
			{
				return;
			}
			int coins = gameController.getResourceValueVisual("item_coin");
			if (coins != _shownCoins)
			{
				_shownCoins = coins;
				_homeHud.Coins = coins;
			}
			int money = gameController.getResourceValueVisual("item_money");
			if (money != _shownMoney)
			{
				_shownMoney = money;
				_homeHud.Real = money;
			}
			int experience = gameController.getResourceValueVisual("item_experience");
			if (experience != _shownExperience || playerSelf.level != _shownLevel)
			{
				bool levelChanged = playerSelf.level != _shownLevel;
				_shownExperience = experience;
				_shownLevel = playerSelf.level;
				_homeHud.Level = playerSelf.level;
				_homeHud.UpdateExperience(experience, levelChanged);
			}
		}

		public void onLevelUp(int level)
		{
			_homeHud.Level = level;
			_homeHud.UpdateExperience(gameController.getResourceValueVisual("item_experience"), true);
			_shownLevel = level;
		}

		/// <summary>
		/// Switches the HUD for a visit: the friend HUD with that friend, or the home HUD for null.
		/// </summary>
		public void setVisitFriend(Player player)
		{
			if (player == null)
			{
				Facade.UserInterface.SetHomeHudMode();
				return;
			}
			Facade.UserInterface.SetFriendHudMode();
			(Facade.UserInterface.FriendHud as FriendHud).SetPlayer(player);
		}

		#endregion

		#region IRuntime

		public void update(FEvent e = null)
		{
			if (_transitionScreen != null)
			{
				_transitionScreen.update();
			}
			updateCounters();
		}

		public void fixedUpdate(FEvent e = null)
		{
		}

		public void onGUI(FEvent e = null)
		{
		}

		#endregion

		#region Transition screen

		public void showTransitionScreen(Callback onShowed)
		{
			if (_transitionScreen == null)
			{
				_transitionScreen = new TransitionScreen();
				main.stage.addChild(_transitionScreen);
			}
			_transitionScreen.show(onShowed);
		}

		public void hideTransitionScreen()
		{
			if (_transitionScreen != null)
			{
				_transitionScreen.hide();
			}
		}

		#endregion

		#region Tutorial arrow

		public bool blockedByTutorialArrow()
		{
			return Facade.TutorialManager.BlockedByTutorialArrow;
		}

		public void killHelpArrow()
		{
			tutorialArrow.Kill();
		}

		/// <summary>
		/// Clears the passing GUI state before a window action: the help arrow and the vignette.
		/// </summary>
		public void kill()
		{
			killHelpArrow();
			Facade.UserInterface.HideVignette();
		}

		public void showHelpArrowOnFieldObject(MissionRequirement requirement, GameFieldObject gameFieldObject, bool strictly = false)
		{
			tutorialArrow.ShowOnFieldObject(requirement, gameFieldObject, strictly);
		}

		public void showHelpArrowOnVehicle(MissionRequirement requirement, VehicleVO vehicle, bool strictly, float delay)
		{
			tutorialArrow.ShowOnVehicle(requirement, vehicle, strictly, delay);
		}

		#endregion

		#region Messages

		/// <summary>
		/// A message from an NPC. child opens it over the current window; unique skips it while a
		/// message with the same text is still open. The callback runs when it is closed.
		/// </summary>
		public MessageWindow openMessageWindow(string title, string text, string npc, bool child = false, Action closeCallback = null, bool unique = false)
		{
			if (unique && _openMessages.Contains(text))
			{
				return null;
			}
			_openMessages.Add(text);
			return Facade.UserInterface.ShowMessageWindow(title, text, npc, child, () =>
			{
				_openMessages.Remove(text);
				if (closeCallback != null)
				{
					closeCallback();
				}
			});
		}

		public void openErrorMessageWindow(string text, string title)
		{
			openMessageWindow(title, text, NPC.SECRETARY, true);
		}

		/// <summary>
		/// The game has to be started again (an update, or a session that lasted too long).
		/// </summary>
		public void openResetPopUp()
		{
			openMessageWindow(UnityEngine.LocalTexts.ForcedUpdateTitle, UnityEngine.LocalTexts.ForcedUpdateText, NPC.SECRETARY, true,
				Facade.RestartApplication, true);
		}

		public void openNewsWindow(NewsVO news)
		{
			Facade.UserInterface.ShowAnnouncementWindow(news.imageURL, news.text, news.title);
		}

		#endregion

		#region Windows

		public void openShopWindow(string itemId = null, MissionRequirement requirement = null, bool showArrow = true, bool inventory = false)
		{
			Facade.UserInterface.ShowShopWindow(itemId, requirement, showArrow, inventory);
		}

		public void openShopWindowOnTab(string tab)
		{
			Facade.UserInterface.ShowShopWindowOnTab(tab);
		}

		public void openInventoryWindow(string itemId, MissionRequirement requirement = null, string tab = null)
		{
			Facade.UserInterface.ShowInventoryWindow(itemId, requirement, tab);
		}

		public void openInventoryNotCapacityWindow(LibraryItem libraryItem)
		{
			Facade.UserInterface.ShowInsufficientStorageWindow(libraryItem);
		}

		/// <summary>
		/// Too few of an item: offers to buy what is missing, over the current window.
		/// </summary>
		public void openInsufficientResourcesWindow(string itemId, int count)
		{
			var needed = new List<PriceVO> { new PriceVO(itemId, (uint)Math.Max(count, 0)) };
			Facade.UserInterface.ShowBuyItemsWindow(needed, null, true);
		}

		public void openCollectionElementBuyWindow(LibraryItem element, Action callback)
		{
			var needed = new List<PriceVO> { new PriceVO(element.id, 1) };
			Facade.UserInterface.ShowBuyCollectionItemWindow(needed, callback, true);
		}

		/// <summary>
		/// The bank on the page of the resource; child opens it over the current window,
		/// closeOthers closes every window first.
		/// </summary>
		public void openBankWindow(bool child, string resourceId, bool closeOthers = false)
		{
			if (closeOthers)
			{
				Facade.WindowsManager.CloseAllWindows();
			}
			Facade.UserInterface.ShowBankWindow(resourceId, null, child);
		}

		[Obsolete("Used by the older currency purchase")]
		public void openPurchaseCompleteWindow(PaymentVO payment)
		{
			Facade.UserInterface.OpenPurchaseCompleteWindow(payment.itemId, payment.total, payment.total - payment.based,
				payment.coupons ?? 0, payment.gift);
		}

		public void openPurchaseCompleteWindow(IBillingProduct product, PaymentVO payment)
		{
			Facade.UserInterface.OpenPurchaseCompleteWindow(product, payment);
		}

		public void openTripsWindow(TripVO trip = null, bool showArrow = false, MissionRequirement requirement = null, string tab = "trips")
		{
			Facade.UserInterface.ShowTripsWindow(trip, showArrow, requirement, tab);
		}

		public void openTripsForVehicleWindow(VehicleVO vehicle)
		{
			Facade.UserInterface.ShowTripsForSpecificVehicle(vehicle);
		}

		public void openNewVehicleWindow(LibraryItem vehicle, bool shareButton, bool child)
		{
			Facade.UserInterface.OpenNewVehicleWindow(vehicle, shareButton, child);
		}

		public void openPackContainerWindow(GameFieldObject gameFieldObject, RecipeVO recipe)
		{
			Facade.UserInterface.ShowPackagingPlantWindow(gameFieldObject, recipe);
		}

		public void openBuildingSpeedUpWindow(GameFieldObject gameFieldObject)
		{
			Facade.UserInterface.ShowBuildingSpeedupWindow(gameFieldObject);
		}

		public void openBuyExtensionWindow(int extensionNumber, int areaX, int areaY)
		{
			Facade.UserInterface.OpenBuyExtensionWindow(extensionNumber, areaX, areaY);
		}

		public void openExchangeWindow(Mission mission, bool child)
		{
			Facade.UserInterface.OpenExchangeWindow(mission, child);
		}

		public void openMissionCompleteWindow(Mission mission)
		{
			Facade.UserInterface.ShowMissionCompleteWindow(mission);
		}

		public void openFortuneWheelWindow()
		{
			Facade.UserInterface.OpenFortuneWheelWindow();
		}

		#endregion
	}
}
