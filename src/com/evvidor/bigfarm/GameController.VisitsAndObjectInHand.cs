/*
 * Handles switching between the player's own field and a friend's field, the daily limit on
 * actions on a friend's field, and the object the player holds while building: taking it, moving
 * it, placing it and returning it. It also runs the per-frame update with harvest auto-collection,
 * and holds helpers for the beauty bonus, merging fuel, the trip timer, tutorials and the missions
 * badge. A visit runs inside the transition screen's fade-in callback, which tears down any
 * existing friend controller before it builds a new one. Transport and the reminder stay paused
 * while a friend's field is shown. The held object lives in _objectInHand, which is shared by the
 * take, place, move and release methods. Taking an object conceals the other field objects, and
 * releasing it reveals them again.
 */
using System;
using System.Linq;
using System.Text;
using com.evvidor.actions;
using com.evvidor.assets;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.field;
using com.evvidor.bigfarm.gui;
using com.evvidor.bigfarm.library;
using com.evvidor.bigfarm.missions;
using com.evvidor.bigfarm.transport;
using com.evvidor.geom;
using com.evvidor.runtime;
using EcoFarm;
using EcoFarm.Field;
using EcoFarm.Tutorial;
using Facebook.Unity;
using flash.display;
using flash.events;
using UnityEngine;
using UnityEngine.UI;
using EcoFarm.Core;

namespace com.evvidor.bigfarm {
	using static EcoFarm.Game.Facade;
	using TransportManager = com.evvidor.bigfarm.transport.TransportManager;
	/// <summary>
	/// Игровой контроллер.
	/// Реализует игровую логику
	/// и описывает главный цикл.
	/// </summary>
	public partial class GameController : IRuntime, IGameController {

		/// <summary>
		/// Does nothing but play the wrong-action sound while the use-action queue still has
		/// pending actions. Otherwise the real work waits for the transition fade-in callback.
		/// Passing the player's own id makes player null inside the callback, so the callback only
		/// tears down the friend view and restores the player's sectors; returnOwnField goes home
		/// this way.
		/// </summary>
		public void visitOtherField(string playerId) {
			ActionQueue q = ActionManager.instance.getQueueByName (BigFarmGlobals.USE_ACTION_QUEUE);
			if (q != null && q.actionsInQueue() > 0) {
				BigFarmSounds.instance.playWrongAction ();
				return;
			}
			BigFarmGUI.Callback f_onTransitionFadeIn = (bool noMusicSilence) => {
				gameMode = GameController.MODE_READY_TO_WORK;
				this.viewPort.centerViewPortOn(0,0);
				// Every sector is marked locked first. On the own-field path
				// RestoreUnlockedSectors reopens the player's sectors below.
				GameGround.MarkAllSectorsLocked();

				Player player = PlayerList.getInstance().getPlayerById(playerId);
				// The player's own id and an unknown id both give null, which selects the
				// return-home path.
				player = (player != null && player.userId != this.playerSelf.userId) ? player : null; //только посещение
				BigFarmGUI.instance.setVisitFriend(player);
				GameGround.SetCanBuySectors(player == null); //На друзьях нельзя покупать землю

				// Leaving a previously shown friend's field: resumes transport and the reminder,
				// then destroys and clears the old controller before deciding whether a new one is
				// needed.
				if (isVisitingFriend()) {
					TransportManager.instance.pause = false;
					_reminder.pause = false;
					_friendFieldController.destroy();
					_friendFieldController = null;
					EcoFarm.Game.Facade.TutorialManager.TutorialArrow.UpdateSuspended();
				}

				// The previous controller was cleared just above, so isVisitingFriend is false and
				// canVisitingFriend returns true here. In practice this branch runs when player is
				// null. Only this path hides the transition screen inside this method.
				if (!canVisitingFriend(playerId) || player == null) {
					RestoreUnlockedSectors();
					BigFarmGUI.instance.hideTransitionScreen();
					return;
				}
				// Resumes the lazy asset queue that returnOwnField pauses, and cancels the
				// player's current use action before the friend's field is built.
				AssetsManager.instance.UnpauseNotLoadedLazyQueue();
				ActionManager.instance.cancelCurrActionInQueue (BigFarmGlobals.USE_ACTION_QUEUE);

				BonusManager.Instance.takeAllBonus();

				// Transport and reminders are frozen for as long as the friend's field is shown.
				// They resume when the next visit call leaves it.
				TransportManager.instance.pause = true;
				_reminder.pause = true;

				_friendFieldController = new FriendFieldController(player,viewPort,this.runtime);
			};
			BigFarmGUI.instance.showTransitionScreen (f_onTransitionFadeIn);
		}


		public void returnOwnField() {
			// The lazy asset queue is paused before going home. The visit itself finishes later,
			// when the transition callback fires.
			AssetsManager.instance.PauseNotLoadedLazyQueue();
			Debug.Log("visit self begin");
			visitOtherField(playerSelf.userId);
			Debug.Log("visit self end");
		}

		/// <summary>
		/// Reopens each sector that holds an "opened_territory" object on the own field. Sector
		/// indexes are integer iso coordinates divided by 8, truncated toward zero. For example,
		/// iso (17, 40) falls in sector (2, 5), and isoX -9 gives sector -1.
		/// </summary>
		private void RestoreUnlockedSectors() {
			var xx = field.getAllObjects.args;
			foreach(var item in xx) {
				if(item.libraryItem.id == "opened_territory") {
					GameGround.SetSectorUnlocked(item.isoX / 8, item.isoY / 8);
				}
			}
		}

		public FriendFieldController friendFieldController {
			get { return this._friendFieldController; }
		}

		public bool isVisitingFriend() {
			// A controller that was destroyed but is still referenced counts as not visiting.
			return _friendFieldController != null && !_friendFieldController.destroyed;
		}

		public bool canVisitingFriend(string userId) {
			// False only when the given user's field is already being shown. Any other id, or no
			// current visit, gives true.
			return (!isVisitingFriend() || (_friendFieldController.player.userId != userId));
		}

		/**
		 * количество оставшихся доступных очисток для данного юзера
		 */
		public UInt32 getNumOfActionsOnFriendField(Player friend) {
			// With actions already taken today on this friend, returns what is left of 5. For
			// example, 3 used gives 2.
			if (friend.numOfFriendActionsToday > 0) {
				return 5u-friend.numOfFriendActionsToday;
			}

			UInt32 repMy = instance.playerSelf.reputation;
			ReputationLevelVO repMyVO = BigFarmGlobals.getReputationObj(repMy);
			// The counts are unsigned, so the difference is unsigned and the <= 0 test is met only
			// by zero. In the else branch numOfFriendActionsToday is 0, so the result is 5.
			UInt32 availableFriendsCnt = repMyVO.canVisit-instance.playerSelf.numOfFriendsVisitedToday;
			if (availableFriendsCnt <= 0) {
				return 0;
			} else {
				return 5u-friend.numOfFriendActionsToday;
			}
		}

		/**
		 * по id находим друга в списке друзей, получаем его левел, и сравниваем с минимальным левелом (5)
		 * @return возвращает true если левел друга не ниже минимального
		 */
		public bool isFriendReachedMinLevel(string userId) {
			Player friend = PlayerList.getInstance().getPlayerById(userId);
			// An unknown id gives false. Level 5 itself passes.
			return (friend == null) ? false : (friend.level >= 5);
		}

		/**
		 * Отображать ли кнопку по покупке игровой валюты за реальную при покупке
		 * в случае недостатка ресурсов. А так же будет ли отображаться кнопка альтернативной
		 * покупки вместо стандартной(ходить/выращивать)
		 * 
		 * Проходим по всем ресурсам которые можно купить альтернативно
		 * Если есть ресурс,
		 * то для каждой цены у ресурса
		 * сравниваем с количеством ресурса на ферме
		 * если есть достаточно - возвращаем тру
		 * 
		 * @return возвращает true если ресурса достаточно по цене альтернативной покупки
		 */
		public bool checkCanBuyAlterPrice(string alterPriceItem) {
			// The player's stock of the alternative currency is compared with every alternative
			// price of every item registered under that currency.
			int playerCurrency = getResourceValue(alterPriceItem);

			// Получаем все ресурсы у которых есть альтернативная покупка
			var resource2 = Library.instance.itemsWithAlterPrices.args[alterPriceItem];
			var resource = resource2 as Vector<LibraryItem>;
			// A missing entry or a non-vector entry gives false. Otherwise the first price whose
			// cnt is at most the stock returns true. For example, stock 10 with prices 15 and 8
			// returns true at 8.
			if (resource != null) {
				for (int i = 0; i < resource.length; i++) {
					LibraryItem lib = resource.args[i];
					foreach (PriceVO price in lib.alterPrices.args) {
						if (price.cnt <= playerCurrency) {
							return true;
						}
					}
				}
			}

			return false;
		}

		public void interactiveEnable(bool value) {
			// Toggles the GUI and the viewport's mouse handling together, so input to the field
			// and to the HUD stays in step.
			BigFarmGUI.instance.enabled = value;
			viewPort.mouseEnabled = value;
			viewPort.mouseChildren = value;
		}

		#region property

		public BoostManager boostManager {
			get { return this._boostManager; }
		}

		public Discounts discounts {
			get { return this._discounts; }
		}

		public InformerOfNews newsInformer {
			get {
				return this._newsInformer; 
			}
		}
		#endregion
		
		public void fixedUpdate(FEvent fevent=null) {
		}

		/// <summary>
		/// Runs once per frame: it advances the oil timers, the reputation check, auto-collection,
		/// the field, the held object and the long-press countdown.
		/// </summary>
		public void update(FEvent fevent=null) {

			// The oil timers receive the rounded unix time only after the time manager has
			// initialized.
			if (TimeManager != null && TimeManager.Initialized) {
				var currentTime = TimeManager.UnixTimeRound;

				if (FreeOilManager != null) {
					FreeOilManager.UpdateTime(currentTime);
				}
				if (OilRefiller != null) {
					OilRefiller.UpdateTime(currentTime);
				}
			}

			if (this._reputationChanged) {
				checkForNewLevelReputation ();
			}
			// Запуск автосбора урожая
			if (BigFarmGlobals.BOOST_COLLECT_ALL_ENABLED && !this.isVisitingFriend ()) { // Если сбор урожая запущен (без первоначального клика)
				if (this._generatorBuildingsPendingCollection.length == 0) {
					BigFarmGlobals.BOOST_COLLECT_ALL_ENABLED = false;
				} else {
					this.AutoCollect (0);
				}
			}

			// Запуск автосбора урожая
			if (BigFarmGlobals.BOOST_COLLECT_AUTOMATIC_ENABLED && !this.isVisitingFriend ()) {
				if (this._generatorBuildingsPendingCollection.length != 0) {
					this.AutoCollect (120);
				}
			}

			if (field != null) {
				field.update();
			}
			if(_objectInHand != null) {
				_objectInHand.update();
			}
			// While an object is pressed, the countdown drops by the frame time. When it reaches
			// zero, the press ends through OnFieldPointerUp as if the pointer had been released.
			if(_pushDownCountdown > 0f && _pushDownObject != null) {
				_pushDownCountdown -= Time.deltaTime;
				if(_pushDownCountdown <= 0f) {
					OnFieldPointerUp(); //Если зажo нажатие на объект концом мыши куда-нибудь движется
				}
			}
		}

		public void onGUI(FEvent fevent=null) {}

		/// <summary>
		/// Наш метод для сбора урожая
		/// вызывается каждый кадр,
		/// на интервал в interval кадров собирается одно здание 
		/// </summary>
		private void AutoCollect(int interval = 120) {
			// Counts calls, not time. With interval 0 the check fails at once, so every call
			// collects.
			if (this._autoCollectTimer < interval) {
				this._autoCollectTimer += 1;
				return;
			}

			this._autoCollectTimer = 0;

			// The building is removed from the front of the pending list even when it is then
			// skipped for a missing road, so this method does not retry it.
			var element = this._generatorBuildingsPendingCollection.shift ();
			if (element == null || element.buildingData.roadRequiredButNotExists) {
				return;
			}

			// Interval 0 collects the bonus directly. Any other interval goes through the normal
			// click handler instead.
			if (interval == 0) {
				this.onBuildingBonusCollect (element);
			} else {
				this.OnFieldObjectClick (element);
			}
		}

		private void ConcealAllObjects() {
			EcoFarm.Game.Facade.ObjectConcealer.ConcealObjects(field.getAllObjects.args);
		}

		private void RevealAllObjects() {
			EcoFarm.Game.Facade.ObjectConcealer.RevealAll();
		}

		#region public methods

		public GameFieldObject objectInHand {
			get { return this._objectInHand; }
			set { this._objectInHand = value; }
		}

		public void takeObjectInHand(LibraryItem libraryItem, string flag=null) {
			// Works only in MODE_BUILD. In any other mode it records a tracked error event and
			// leaves the hand as it was.
			if (gameMode != MODE_BUILD) {
				com.evvidor.utils.Debug.instance.trackEvent ("error", "takeObjectInHand", "takeObjectInHand works only in MODE_BUY or MODE_PLACE_FROM_INVENTORY!",
					1);
				return;
			}
			Debug.Log("TakeObjectInHand");
			// Any object already held is released first, so only one object is ever in hand.
			releaseObjectInHand ();
			this._objectInHand = new GameFieldObject(libraryItem);
			// The flag is kept for placeObjectInHandOnFieldFromInventory, which appends it to the
			// inventory key.
			this._objectInHandFlag = flag;
			if (this._objectInHand.isRoad) {
				this._objectInHand.alpha = 0; //Временно прячем объект в инвентаре, пока не выберет клик положения на поле
			}
			// A new building starts in state 0 and a new growing object starts in state 100 before
			// it is first drawn.
			if (_objectInHand.buildingData != null) {
				_objectInHand.buildingData.state = 0; // New
				_objectInHand.buildingData.updateVisualState();
			}
			else if (_objectInHand.growData != null) { // New
				_objectInHand.growData.state = 100;
				_objectInHand.growData.updateVisualState();
			}

			this._objectInHand.setInHand(true);
			this._objectInHand.animationEnabled = this.field.animationEnabled;
			this.UpdateObjectInHandVisualState ();
			this.viewPort.tempContainer.addChild(this._objectInHand);
			// In buildMode 4 no arrows are shown; UpdateObjectInHandVisualState also keeps the
			// object invisible in that mode.
			if (buildMode != 4) {
				_objectInHand.ShowInHandArrows(true);
			}

			ConcealAllObjects();
		}

		public void placeObjectInHandOnFieldFromInventory() {
			// Reads the held object before any check, so an object must already be in hand.
			GameFieldObject go = _objectInHand;
			string extraCount = _objectInHandFlag;
			LibraryItem libraryItemPlaceObject = go.libraryItem;

			// Checks run in this order: mode, field placement, tutorial block, modifiers, type
			// limit. The first two failures keep the object in hand. The modifier and limit
			// failures drop it and leave build mode.
			if (gameMode != GameController.MODE_BUILD) {
				return;
			}

			if (!this.field.canPlaceObject(go, false)) {
				showMessageAboutCantPlaceObject();
				return;
			}

			if (BigFarmGUI.instance.blockedByTutorialArrow ()) {
				return;
			}

			if (!this.checkModifiers (libraryItemPlaceObject)) {
				this.releaseObjectInHand ();
				gameMode = GameController.MODE_READY_TO_WORK;
				return;
			}

			if (!this.canPlaceObjectOnField (libraryItemPlaceObject.id)) {
				this.releaseObjectInHand ();
				gameMode = GameController.MODE_READY_TO_WORK;
				BigFarmSounds.instance.playWrongAction ();
				BigFarmGUI.instance.openErrorMessageWindow (BigFarmTexts.TXT_LIMIT_BUIULDINGS_OF_ONE_TYPE, "ERROR");
				return;
			}

			string itemName = libraryItemPlaceObject.id;
			// The inventory key is the item id alone, or "id:flag" when a flag was given at
			// pickup.
			if (extraCount != null) {
				itemName = itemName+":"+extraCount;
			}

			//Если объекта нет в инвентаре выходим
			if ((int)getResourceValue(itemName) < 1) {
				return;
			}

			// Уменьшаем количество этих зданий, которые в инвентаре.
			this.modifyResourceValue(itemName, -1);

			// Releasing detaches the object from its current container and clears the hand, so it
			// runs before the object is given to the field.
			this.releaseObjectInHand();

			// A placed inventory item gets a fresh object id. It is reported with false for the
			// second argument and with its flag.
			go.generateObjectId();
			this.field.addObject(go, false);

			this.field.sort(true);

			this.onPlaceObject(go, false, extraCount);
			this.onFieldObjectAdded(go);
			gameMode = GameController.MODE_READY_TO_WORK;
			TutorialManager.instance.showNextTutorialArrow();
		}

		public bool isSerialPurchaseActive(LibraryItem libraryItem)
		{
			// Serial purchase is on when the shop data allows it or when a mission requests it for
			// this item.
			return libraryItem.shopData.serialPurchase || MissionManager.instance.serialPurchaseHelper(libraryItem);
		}

		public void placeObjectInHandOnField() {
			GameFieldObject go = _objectInHand;

			// Если объект можно разместить на поле.
			if (this.field.canPlaceObject(go, gameMode == GameController.MODE_BUILD)) {
				var tutorailArrow = UserInterface.TutorialArrow;
				// An active tutorial arrow blocks placement unless the arrow points at the
				// placement spot or at the build confirm button.
				if (BigFarmGUI.instance.blockedByTutorialArrow () 
					// не блокируем стрелочку по установке фабрикатора
					&& !tutorailArrow.IsTargetCorrect(EcoFarm.TutorialArrow.TargetTypeEnum.PlaceForObjectOnField,EcoFarm.TutorialArrow.TargetTypeEnum.BuildConfimButton)) {
					return;
				}


				if (!this.checkModifiers (go.libraryItem)) {

					Debug.LogWarning("Modifiers check failed, leaving buy_mode");
					this.releaseObjectInHand ();
					gameMode = GameController.MODE_READY_TO_WORK;
					return;
				}

				if (!this.canBuyMoreObjects (go.libraryItem.id)) {
					this.releaseObjectInHand ();
					gameMode = GameController.MODE_READY_TO_WORK;
					BigFarmSounds.instance.playWrongAction ();
					BigFarmGUI.instance.openErrorMessageWindow (BigFarmTexts.TXT_LIMIT_BUIULDINGS_OF_ONE_TYPE, "ERROR");
					return;
				}

				checkCanBuy(go.libraryItem, false, true);//Снимаем деньги, или ресурсы с логикой получения на критическое недостаток денег

				this.releaseObjectInHand();

				// While any started mission is a tutorial, wheat gets growTime 10. Several
				// tutorial missions set the same value.
				foreach(Mission tutorialMission in MissionManager.instance.missionStarted.args)
				{
					if(tutorialMission.tutorial)
					{
						if(go.libraryItem.id == "wheat")
						{
							go.growData.growTime = 10;
						}
					}
				}

				// Добавим объект на поле.
				go.generateObjectId();
				this.field.addObject(go, false);

				this.field.sort(true);

				this.onPlaceObject(go, true);
				this.onFieldObjectAdded(go);

				// After a successful purchase, if serial purchase applies and another copy can be
				// paid for, a new copy is picked up and build mode continues. Otherwise the game
				// returns to ready mode.
				if (this.isSerialPurchaseActive (go.libraryItem) 
					&& checkCanBuy(go.libraryItem, false, false)) { //Только независимо от логики получения на критическое недостаток денег узнаём можно ли ещё один такой объект взять
					this.takeObjectInHand (go.libraryItem);
				}	
				else {
					gameMode = GameController.MODE_READY_TO_WORK;
				}

				TutorialManager.instance.abortCurrentTutorialEvents();
				TutorialManager.instance.showNextTutorialArrow();
			}
			else{
				// On failure the reason is shown. Serial-purchase items are then dropped and build
				// mode ends, while other items stay in hand to be moved again. An active tutorial
				// arrow skips both steps.
				showMessageAboutCantPlaceObject();
				if(BigFarmGUI.instance.blockedByTutorialArrow() )
				{
					return;
				}
				com.evvidor.utils.Debug.getInstance().writeLog("Can't place intersecting objects.");
				if (go.libraryItem.shopData.serialPurchase) {
					this.releaseObjectInHand ();
					gameMode = GameController.MODE_READY_TO_WORK;
				}
			}
		}

		/// <summary>
		/// Пытается взять объект с поля.
		/// </summary>
		/// <param name="tapCell">Клетка, по которой был клик</param>
		/// <returns>true, если объект взят.</returns>
		public bool takeObjectInHandFromField(GameFieldObject gameFieldObject, Point3D tapCell, bool force = false) {
			// Refuses, with a message or sound, while the city park lock is set, for roads that
			// carry a vehicle or cannot be deleted, for system objects and for cars.
			Debug.Log("TakeObjectInHandFromField");
			if (cityParkLock) {
				BigFarmGUI.instance.openMessageWindow(string.Empty, BigFarmTexts.TXT_CITY_PARK_LOCKED, "secretary");
				return false;
			}
			if (gameFieldObject.roadData != null) {
				if (gameFieldObject.roadData.vehicle != null || gameFieldObject.roadData.canNotDelete) {
					BigFarmSounds.instance.playWrongAction();
					return false;
				}
			}
			if (isSystemObject(gameFieldObject)) {
				BigFarmSounds.instance.playWrongAction();
				return false;
			}
			//Не складывать машины в инвентарь
			if(gameFieldObject.libraryItem.carData != null)
			{
				BigFarmSounds.instance.playWrongAction();
				return false;
			}
			this._objectInHand = gameFieldObject;
			// The original iso position is saved so returnAndReleaseObjectInHand can put the
			// object back.
			this._objectInHandPosition = new Vector3Int(this._objectInHand.isoX, this._objectInHand.isoY, this._objectInHand.isoZ);
			this._objectInHand.setInHand(true);
			this._objectInHand.ShowInHandArrows(true);
			// Unlike takeObjectInHand, this neither checks the mode nor releases a previous
			// object. It removes the object from the field and its container and puts it on the
			// temporary layer.
			this.field.removeObject(this._objectInHand);
			this.onFieldObjectRemoved(this._objectInHand, false);
			if (this._objectInHand.parent != null) {
				this._objectInHand.parent.removeChild(this._objectInHand);
			}
			this.viewPort.tempContainer.addChild(this._objectInHand);
			// buildMode 1 changes how UpdateObjectInHandVisualState tests placement.
			this.buildMode = 1;
			UpdateObjectInHandVisualState();
			if (gameMode == GameController.MODE_BUILD) {
				BigFarm.instance.updateBottomBuildingPanel();
				UserInterface.HomeHud.OnObjectInHandPositionUpdated(_objectInHand);
			}
			ConcealAllObjects();
			return true;
		}

		/// <summary>
		/// Puts a moved object back without a new id and without payment, and re-adds it without
		/// animation. If it cannot be placed, it stays in hand and the reason is shown.
		/// </summary>
		public void placeObjectInHandOnFieldAfterMove() {
			GameFieldObject go = _objectInHand;
			// Если объект можно разместить на поле.
			if(this.field.canPlaceObject(go, false)) {
				releaseObjectInHand();			
				this.field.addObject(go, false);
				this.field.sort(true);
				onPlaceOldObject(go);
				onFieldObjectAddedImpl(go, false, true); //Без анимации
				onFinishObjectMove(go);
				RevealAllObjects();
			}else{
				showMessageAboutCantPlaceObject();			
			}
		}

		/// <summary>
		///  Можно ли купить Item
		/// </summary>
		public bool CanBuyItem(LibraryItem libraryItem) {
			// A limit of 0 means no limit. Otherwise the count across all holdings, children
			// included, must stay below the limit. An item hidden until a mission is finished
			// stays unbuyable until then.
			if (libraryItem.shopData == null) {
				return false;
			}
			if (libraryItem.limit > 0 && getResourceValueTotalWithChilds(libraryItem.id,false) >= libraryItem.limit) {
				return false;
			}
			if (!string.IsNullOrEmpty(libraryItem.shopData.hiddenBeforeMissionComplete) && !MissionManager.instance.isMissionCompleted (libraryItem.shopData.hiddenBeforeMissionComplete)) { // проверяем выполнена ли миссия
				return false;
			}
			return true;
		}

		/// <summary>
		/// Decides whether an item can be used from the inventory. It needs field or use data,
		/// fewer copies on the field than its limit, at least one copy in stock, and it must not be
		/// a booster or "item_money_10".
		/// </summary>
		public bool CanUseItem(LibraryItem libraryItem) {
			if ((libraryItem.fieldData == null) && (libraryItem.useData == null)) {
				return false;
			}
			if ((libraryItem.limit > 0) && (this.getResourceValueOnFieldWithChilds(libraryItem.id) >= libraryItem.limit)) {
				return false;
			}
			//Бустеры не показываем в инвентаре
			if (BoostManager.checkItemIsBooster(libraryItem.id)) {
				return false;
			}
			if (this.getResourceValueInInventory(libraryItem.id) <= 0) {
				return false;
			}
			if (libraryItem.id == "item_money_10") {
				return false;
			}
			return true;
		}

		/// <summary>
		/// Показать сообщение о том, что объект нельзя разместить на поле.
		/// </summary>
		public void showMessageAboutCantPlaceObject() {
			// Uses the reason stored by the last canPlaceObject call, so it must follow one. For
			// wrong tags, result 3 selects the object text and result 4 selects the sector text.
			if(field.lastCanPlaceResult == GameField.CAN_PLACE_WRONG_TAG) {
				var tagResult = field.taggedSectors.lastCanPlaceResult;
				var tagOfObjectOrSector = field.taggedSectors.lastCanPlaceTag;

				if (	tagResult == 3
					 && tagOfObjectOrSector != null) {
					// Only the "university" and "city_park" tags have texts. A text that is null,
					// or any other tag, shows nothing.
					switch (tagOfObjectOrSector) {
						case "university": {
							if (BigFarmTexts.TXT_TAGGED_UNIVERSITY_OBJECT != null) {
								BigFarmGUI.instance.openMessageWindow(null,
								                                      BigFarmTexts.TXT_TAGGED_UNIVERSITY_OBJECT, NPC.MAYOR, true);
							}
							break;
						}
						case "city_park": {
							if (BigFarmTexts.TXT_TAGGED_CITY_PARK_OBJECT != null) {
								BigFarmGUI.instance.openMessageWindow(null,
								                                      BigFarmTexts.TXT_TAGGED_CITY_PARK_OBJECT, NPC.MAYOR, true);
							}
							break;
						}
					}
				}

				if (	tagResult == 4
					 && tagOfObjectOrSector != null) {
					switch (tagOfObjectOrSector) {
						case "university": {
							if (BigFarmTexts.TXT_TAGGED_UNIVERSITY_SECTOR != null) {
								BigFarmGUI.instance.openMessageWindow(null,
								                                      BigFarmTexts.TXT_TAGGED_UNIVERSITY_SECTOR, NPC.MAYOR, true);
							}
							break;
						}
						case "city_park": {
							if (BigFarmTexts.TXT_TAGGED_CITY_PARK_SECTOR != null) {
								BigFarmGUI.instance.openMessageWindow(null,
								                                      BigFarmTexts.TXT_TAGGED_CITY_PARK_SECTOR, NPC.MAYOR, true);
							}
							break;
						}
					}
				}
			}

			// The occupied and no-extension reasons are checked after the tag branch and have
			// their own messages.
			if (field.lastCanPlaceResult == GameField.CAN_PLACE_FIELD_OCCUPIED) {
				BigFarmGUI.instance.openMessageWindow(string.Empty, BigFarmTexts.TXT_CANT_PLACE_OBJECT, NPC.MAYOR);
			}
			else if(field.lastCanPlaceResult == GameField.CAN_PLACE_NO_EXTENSION) {
				BigFarmGUI.instance.openMessageWindow(string.Empty, BigFarmTexts.TXT_CANT_PLACE_OBJECT_EXT, NPC.MAYOR);
			}
		}

		/// <summary>
		/// Показать сообщение о том, что объект нельзя разместить на поле.
		/// </summary>
		/// <param name="message">Текст сообщения.</param>
		[Obsolete("Не реализовано в новом интерфейсе")]
		public void showMessageAboutCantPlaceObject(GameFieldObject gfo, string message = "")
		{
		}

		/// <summary>
		/// Возвращает объект, взятый в руку на место
		/// и отменяет перенос.
		/// </summary>
		public void returnAndReleaseObjectInHand() {
			// Relies on the position saved by takeObjectInHandFromField, so it only restores
			// objects taken from the field. Empty hands are ignored.
			if (this._objectInHand == null) return;
			var finalObject = this._objectInHand;
			// The current screen position is captured before the iso position is restored, so the
			// object can be animated from where it was dropped.
			var finalObjectPosition = new Point2D(finalObject.x, -finalObject.y);
			finalObject.isoX = this._objectInHandPosition.x;
			finalObject.isoY = this._objectInHandPosition.y;
			finalObject.isoZ = this._objectInHandPosition.z;

			releaseObjectInHand();
			// Добавим объект на поле.
			this.field.addObject(finalObject, false);

			// Both points store y negated in the same way. The object is set back to the drop
			// point and then slides to its field position over 0.4.
			var initilObjectPosition = new Point2D(finalObject.x, -finalObject.y);

			finalObject.x = finalObjectPosition.x;
			finalObject.y = finalObjectPosition.y;


			var moveAction = new GameFieldObjectMoveAction(finalObject, initilObjectPosition, 0.4f);
			ActionManager.instance.startAction(moveAction, "default", false);
			this.field.sort(true);
			onPlaceOldObject(finalObject);
			this.onFieldObjectAddedImpl(finalObject, false, true);
			// The returned object is kept in tmpObject.
			tmpObject = finalObject;
		}

		/**
		 * Освободить объект взятый в руку.
		 */
		public void releaseObjectInHand() {
			Debug.Log("releaseObjectInHand " + _objectInHand);
			// Does nothing on an empty hand. The outline is removed only when the filter is empty
			// or "clear".
			if (this._objectInHand == null) return;
			if ((this._objectInHand.filter=="") || (this._objectInHand.filter=="clear")) {
				this._objectInHand.killOutline();
			}
			// In buildMode 4 the object keeps its alpha, filter and parent container. In any other
			// mode it is made visible again and detached.
			if (this.buildMode != 4) {
				this._objectInHand.alpha = 1;
				this._objectInHand.hideProgress = 0;
				this._objectInHand.filter = "clear";
			}
			this._objectInHand.setInHand(false);
			this._objectInHand.ShowInHandArrows(false);
			if (this._objectInHand.parent != null && this.buildMode != 4) {
				this._objectInHand.parent.removeChild(this._objectInHand);
			}
			// Clearing the flag too means a later pickup never reuses an old inventory key suffix.
			this._objectInHand = null;
			this._objectInHandFlag = null;
			RevealAllObjects();
		}

		/// <summary>
		/// Обновление положения объекта в руке
		/// </summary>
		public void UpdatePositionObjectInHand(Vector3 isoPosition) {
			// While a tutorial arrow blocks input, outside buildMode 4, the object does not follow
			// the pointer; the vignette is shown instead.
			if (objectInHand == null) {
				return;
			}
			if (BigFarmGUI.instance.blockedByTutorialArrow () 
				&& this.buildMode != 4) {
				UserInterface.ShowVignetteOnArrowObject();
				UpdateObjectInHandVisualState ();
				return;
			}
			// Snaps the pointer's iso position to the item's snap step before moving the object.
			Vector2Int position = IsoMath.SnapTo(isoPosition, objectInHand.libraryItem.fieldData.Snap);
			objectInHand.SetPositionIso(position);
			UpdateObjectInHandVisualState();

			// Buildings recheck road access at each new position so their road icon stays current.
			if (objectInHand.buildingData != null) {
				field.checkBuildingForRoads(objectInHand);
			}
			UserInterface.HomeHud.OnObjectInHandPositionUpdated(objectInHand);
		}

		public void UpdateObjectInHandVisualState() {
			if (this._objectInHand == null) {
				return;
			}

			if (this.buildMode != 4) {
				// buildMode 1 tests with false and then true, and buildMode 2 tests with true and
				// then false, so either rule is enough. Any other mode tests with true twice. A
				// pass shows a green outline; a failure shows red with the blocked alpha.
				if (this.field.canPlaceObject(this._objectInHand, (this.buildMode != 1)) || this.field.canPlaceObject(this._objectInHand,(this.buildMode != 2))) {
					_objectInHand.setOutline("green");
					_objectInHand.alpha = BigFarmGlobals.ALPHA_NORMAL;
				} else {
					_objectInHand.setOutline("red");
					_objectInHand.alpha = BigFarmGlobals.ALPHA_BLOCKED;
				}
			}
			else{
				// In buildMode 4 the held object stays invisible.
				this._objectInHand.alpha = 0;
			}
		}

		public void UpdateObjectInHandStateIcon() {
			if (this._objectInHand == null) {
				return;
			}

			// Only buildings currently flagged as lacking a road are rechecked and get their icon
			// refreshed.
			if (this._objectInHand.buildingData == null) {
				return;
			}

			if (!this._objectInHand.buildingData.roadRequiredButNotExists) {
				return;
			}

			field.checkBuildingForRoads(this._objectInHand);

			this._objectInHand.buildingData.updateStateIcon();
		}

		public void hideSectorCursor() {
			if (_buySectorCursor != null && _buySectorCursor.parent != null)
			{
				_buySectorCursor.parent.removeChild(_buySectorCursor);
			}
		}

		public void handlerViewPortSectorUnderCursorChanged(Vector2Int sector) {
			// Ignored until initialized. The previously highlighted ground is faded, and the
			// ground sprite now under the pointer is remembered.
			if (!_initialized) {
				return;
			}

			if (lastGround != null) {
				lastGround.fadeSelected();
			}
			if (Stage.groundSprite != null && Stage.groundSprite.length > 0 && Stage.groundSprite.args[0] != null){
				lastGround = (Stage.groundSprite.args[0] as GameFieldGroundSprite).gameFieldObject;  
			}

			//запрет постройки на месте городского парка
			if (BigFarmGlobals.CITY_PARK_ENABLED && !_cityParkUnlocked) {
				if (sector.x >= -48 && sector.x <= -24 && sector.y >= 40 && sector.y <= 64){
					cityParkLock = true;
				}else {
					cityParkLock = false;
				}
			}

			// The buy cursor is hidden on every change. It comes back only in ready mode, on the
			// player's own field, and when no tutorial arrow blocks unless that arrow points at
			// buying an extension.
			hideSectorCursor();
			if (this.gameMode != GameController.MODE_READY_TO_WORK) {
				return;
			}
			if (this.isVisitingFriend()) {
				return;
			}
			if (BigFarmGUI.instance.blockedByTutorialArrow () 
				&& BigFarmGUI.instance.tutorialArrow.TargetType != EcoFarm.TutorialArrow.TargetTypeEnum.BUY_EXTENSION) {
				return;
			}
			// The cursor is created once and reused. It is shown on a sector that is not bought
			// and can be bought, facing away from the adjacent owned sector.
			if (!this.field.isSectorBuyed(sector.x, sector.y) && this.field.canBuySector(sector.x, sector.y)) {

				if (this._buySectorCursor == null) {				
					_buySectorCursor = new BuySectorCursor();
				}

				var p = new Point3D (sector.x, sector.y, 0);
				p = GameField.isoToScreen (p);
				_buySectorCursor.x = p.x;
				_buySectorCursor.y = p.y;
				var direction = this.field.getAdjacentSector (sector.x, sector.y);
				direction = Direction.getOppositeDirection (direction);
				_buySectorCursor.direction = direction;
				this.viewPort.tempContainer.addChild(this._buySectorCursor);
				if (lastGround != null) {
					lastGround.setSelected();
				}
			}
		}


		#endregion

		/**
		 * Сброс состояния ремендера
		 */
		public void resetReminder() {
			if (this._reminder != null) {
				this._reminder.reset();
			}
		}

		public double calcBeautyRatio() {

			// The limit is 64 times the counter of "opened_territory". The ratio is clamped to 0
			// when not positive, and otherwise to between 0.01 and 0.3. For example, counter 10
			// gives 640; beauty 96 gives 0.15, and beauty 320 gives 0.3.
			var itemFlowerBed = Library.instance.getItemById("opened_territory");
			if (itemFlowerBed == null) {
				Debug.LogError("calcBeautyRatio not found item with  id opened_territory");
			}
				
			var limit = (UInt32)(itemFlowerBed.counter * 64);
			double result = (double)(playerSelf.beauty.total)/(double)(limit);
			result = (result <= 0) ? 0 : (result < 0.01) ? 0.01 : (result > 0.3) ? 0.3 : result;
			return result;
		}

		/// <summary>
		/// Вычислить размер бонуса от красоты.
		/// </summary>
		/// <returns></returns>
		public UInt32 calcBeautyBonus() {
			double ratio = this.calcBeautyRatio();
			// Clamping again turns a ratio of 0 into 0.01. The bonus is the floor of ratio times
			// earningsPrev, and at least 1. For example, 0.15 and 1000 give 150, while 0.01 and 5
			// give 1.
			ratio = (ratio < 0.01) ? 0.01 : (ratio > 0.3) ? 0.3 : ratio;
			return (UInt32) Mathf.Max(1, Mathf.Floor((float)(ratio * 100 * GameController.instance.playerSelf.earningsPrev) / 100));
		}

		/**
		 * Раздача топлива:
		 * мелкие ёмкости с топливом в инвентаре объединяются в более крупные
		 */
		private void fuelDistribution() {
			// Tiers go from small to large, and each tier's oil content comes from its "item_oil"
			// slot. For example, with 10 and 50 oil per container, 7 canisters hold 70 oil: they
			// become 1 barrel, and 5 canisters are removed while 2 remain.
			LibraryItem fuel_low = Library.instance.getItemById("item_oil_canister");
			LibraryItem fuel_middle = Library.instance.getItemById("item_oil_barrel");
			LibraryItem fuel_high = Library.instance.getItemById("item_oil_barrels");

			var canystersFuel = new Vector<LibraryItem> (new LibraryItem[] {fuel_low,fuel_middle,fuel_high});
			PriceVO previousFuelCanist = null, fuelCanistCurrent = null;
			for (var i = 0; i < canystersFuel.length; i++) {

				if (canystersFuel.args[i].useData == null || canystersFuel.args[i].useData.slots == null)
				{
					com.evvidor.utils.Debug.instance.trackEvent ("error", "fuel_distribution", "item_" + canystersFuel.args[i].id + "_has_wrong_usedata",
						1);
					// A tier without use data or slots is reported and stops the merge for the
					// remaining tiers.
					break;
				}

				var slotsList = canystersFuel.args[i].useData.slots;
				for (var j = 0; j < slotsList.length; j++) {
					if (slotsList.args [j].item == "item_oil") {
						fuelCanistCurrent = slotsList.args [j];
						break;
					}
				}

				// Barrels made in one step can merge into the largest tier in the next. A tier
				// with no oil slot leaves previousFuelCanist null, so the next pair is skipped.
				if ((fuelCanistCurrent != null) && (previousFuelCanist != null)) {
					var fuelCountInInventory = (UInt32) (this.getResourceValue (canystersFuel.args [i - 1].id) * previousFuelCanist.cnt);
					fuelCountInInventory = (UInt32)Mathf.Floor((float)((int)fuelCountInInventory / fuelCanistCurrent.cnt));
					if (fuelCountInInventory > 0) {
						this.modifyResourceValue (canystersFuel.args [i - 1].id, -(int) ((fuelCountInInventory * fuelCanistCurrent.cnt) / previousFuelCanist.cnt));
						this.modifyResourceValue (canystersFuel.args [i].id, (int) fuelCountInInventory);
					}
				}
				previousFuelCanist = fuelCanistCurrent;
				fuelCanistCurrent = null;
			}
		}

		private void handlerTripsChanged(FEvent e)
		{
			var cars = TransportManager.instance.getVehiclesOnDuty().args;
			// Chooses the vehicle on duty with the smallest positive time left that has not used a
			// speedup. The HUD timer is cleared when there is none.
			double minTimeLeft = 99999999;
			VehicleVO minTimeLeftVehicle = null;
			foreach (var car in cars)
			{
				if (car.timeLeft > 0 && car.timeLeft < minTimeLeft)
				{
					if (!car.speedupUsed)
					{
						minTimeLeft = car.timeLeft;
						minTimeLeftVehicle = car;
					}
				}
			}
			if (minTimeLeftVehicle != null)
			{
				UserInterface.HomeHud.ShowTripTimer(minTimeLeftVehicle);
			}
			else
			{
				UserInterface.HomeHud.ShowTripTimer(null);
			}
		}

		public void CheckAndShowMoveTutorial()
		{
			// Shown once per device, using PlayerPrefs, and only after the tutorial is complete.
			if (PlayerPrefs.HasKey("MoveTutorialShown") &&
			    PlayerPrefs.GetString("MoveTutorialShown") == "true")
			{
				return;
			}
			if (!MissionManager.instance.tutorialComplete)
			{
				return;
			}
			UserInterface.ShowAnimatedTutorial(AnimatedTutorialWindow.MoveObjectTutorial);
			PlayerPrefs.SetString("MoveTutorialShown", "true");
		}

		private void UpdateMissionsBadge()
		{
			var missionManager = MissionManager.instance;
			// New missions show "!". Otherwise the badge shows the count of missions ready to
			// finish, which can be "0".
			var badgeValue = (missionManager.NewMissionsCount > 0)
				? "!"
				: missionManager.ReadyToFinishCount.ToString();
			UserInterface.HomeHud.UpdateMissionsBadge(badgeValue);
		}
	}
}
