/*
 * Sets up and runs the home farm session as a single shared controller. instantinate creates it
 * once, postInstantinate builds the field, viewport, player and managers and registers them and
 * the controller itself with the shared runtime, and onGameInitialized later turns on input and
 * queues the startup actions. Two integer modes drive input: gameMode chooses the HUD state and
 * what a viewport click does, and buildMode chooses the input mode object handed to the event
 * manager. Viewport clicks, long presses on field objects and mission events are routed here and
 * become HUD changes, windows or objects picked up into the hand. Window show and close events
 * keep pointer input off while any window is open.
 */
namespace com.evvidor.bigfarm
{
   using Facebook.Unity;
   using flash.events;
   using EcoFarm;
   using EcoFarm.Analytics;
   using System;
   using System.Runtime;
   using Firebase.Analytics;
   using com.evvidor.bigfarm.actions;
   using com.evvidor.actions;
   using com.evvidor.assets;
   using com.evvidor.bigfarm.@field;
   using com.evvidor.bigfarm.data;
   using com.evvidor.bigfarm.gui;
   using com.evvidor.bigfarm.missions;
   using com.evvidor.bigfarm.network;
   using com.evvidor.bigfarm.transport;
   using com.evvidor.runtime;
   using com.evvidor.social;
   using com.evvidor.transitions;
   using com.evvidor.utils;
   using flash;
   using flash.geom;
   using UnityEngine;
   using Random = UnityEngine.Random;
   using Debug = UnityEngine.Debug;
   using Game = EcoFarm.Game;
   using Core = EcoFarm.Core;
   
   public partial class GameController : IRuntime, IGameController
   {
      public com.evvidor.bigfarm.data.PlayerSelf playerSelf;
      
      public com.evvidor.bigfarm.missions.FinishBuildingHelper finishBuildingHelper;
      
      public com.evvidor.bigfarm.@field.GameViewPort viewPort;
      
      public com.evvidor.bigfarm.@field.GameField field;
      
      public com.evvidor.runtime.Runtime runtime;
      
      public EcoFarm.BonusManager bonusManager;

      private bool cityParkLock;
      
      /// <summary>
      /// Holds the single controller. instantinate sets it with full setup. The instance setter
      /// replaces it without setup.
      /// </summary>
      private static GameController _instance;
      
      /// <summary>
      /// Set by the first postInstantinate run. A repeated run logs an error but carries on with
      /// the whole setup.
      /// </summary>
      private bool _postInstantinate;
      
      /// <summary>
      /// Stays false until onGameInitialized runs. It makes that method run its body once and gates
      /// the event manager and pointer input in UpdateInputEventManagerState.
      /// </summary>
      private bool _initialized;
      
      private bool _criticalErrorFlag;
      
      /// <summary>
      /// Starts at 0 in postInstantinate. It is compared with MODE_READY_TO_WORK and MODE_BUILD
      /// through the gameMode property.
      /// </summary>
      private int _gameMode;

      private com.evvidor.bigfarm.@field.GameFieldObject lastGround;

      private BoostManager _boostManager;
      
      private Discounts _discounts;
      
      private InformerOfNews _newsInformer;
      
      private FriendFieldController _friendFieldController;
      
      private com.evvidor.bigfarm.@field.GameFieldObject _objectInHand;
      
      private String _objectInHandFlag;
      
      private Vector3Int _objectInHandPosition;
      
      private com.evvidor.bigfarm.gui.BuySectorCursor _buySectorCursor;
      
      private Reminder _reminder;
      
      private bool _reputationChanged;
      
      private bool _cityParkUnlocked;
      
      /// <summary>
      /// Filled and emptied only through the register and unregister methods. Registering the same
      /// object twice stores two entries, and each unregister removes only the first match.
      /// </summary>
      private Vector<com.evvidor.bigfarm.@field.GameFieldObject> _generatorBuildingsPendingCollection;
      
      private int _autoCollectTimer;
      
      /// <summary>
      /// A non-null value means a long press is in progress. Further push-downs are ignored until
      /// PushDownReset clears it.
      /// </summary>
      private com.evvidor.bigfarm.@field.GameFieldObject _pushDownObject;
      
      /// <summary>
      /// Set to BigFarmGlobals.SelectionPushDownTime on push-down. OnFieldPointerUp picks the
      /// object up only once this is zero or below.
      /// </summary>
      private float _pushDownCountdown;
      
      /// <summary>
      /// Pooled effect taken from EffectFactory. PushDownReset hands it back to the cache and
      /// clears this reference.
      /// </summary>
      private EcoFarm.SelectObjectPushAndWait _waitEffect;
      
      /// <summary>
      /// Set true when pointer up finishes a long press, even if the pickup fails. It is cleared on
      /// each accepted push-down and at drag start.
      /// </summary>
      public bool CancelClick;
      
      private com.evvidor.bigfarm.@field.GameFieldObject _savedFieldObjectForRefill;
      
      /// <summary>
      /// Picks the input mode in GetInputMode. 4 selects road building, 1 to 3 moving objects and 0
      /// use; any other value gives no mode.
      /// </summary>
      private int _buildMode;

      public com.evvidor.bigfarm.@field.GameFieldObject lastGObject;

      private static double lastSendingTime;

      private com.evvidor.bigfarm.@field.GameFieldObject tmpObject;
      
      
      /// <summary>
      /// Only creates the pending-collection list. All other setup is in postInstantinate, which
      /// instantinate calls right after construction.
      /// </summary>
      public GameController()
      {
         this._postInstantinate = false;
         this._generatorBuildingsPendingCollection = new Vector<com.evvidor.bigfarm.@field.GameFieldObject>();
      }
      
      /// <summary>
      /// Only the first call creates the controller, runs postInstantinate and registers the facade
      /// listeners. Later calls return the same object unchanged.
      /// </summary>
      public static GameController instantinate()
      {
         if(_instance == null)
         {
            _instance = new GameController();
            _instance.postInstantinate();
            _instance.RegisterListeners();
         }
         return _instance;
      }
      
      /// <summary>
      /// Setting first removes the old controller's facade listeners so it stops reacting to cursor
      /// and window events. The new value gets neither postInstantinate nor RegisterListeners.
      /// </summary>
      public static GameController instance
      {
         get
         {
            return _instance;
         }
         set
         {
             if (_instance != null)
             {
                 _instance.UnregisterListeners();
             }
            _instance = value;
         }
      }

      /// <summary>
      /// Subscribes to cursor-sector changes and window show and close events. UnregisterListeners
      /// removes the same three handlers, and the instance setter calls it before replacing the
      /// controller.
      /// </summary>
      private void RegisterListeners()
      {
          Game.Facade.UserInterface.EventManager.SectorUnderCursorChanged += handlerViewPortSectorUnderCursorChanged;
          Game.Facade.WindowsManager.WindowShowStart += WindowsManagerOnWindowShowStart;
          Game.Facade.WindowsManager.AllWindowsClosed += WindowsManagerOnAllWindowsClosed;
      }

      private void UnregisterListeners()
      {
          Game.Facade.UserInterface.EventManager.SectorUnderCursorChanged -= handlerViewPortSectorUnderCursorChanged;
          Game.Facade.WindowsManager.WindowShowStart -= WindowsManagerOnWindowShowStart;
          Game.Facade.WindowsManager.AllWindowsClosed -= WindowsManagerOnAllWindowsClosed;
      }

      /// <summary>
      /// Showing a window only re-evaluates the enabled flags, which disables pointer input. The
      /// input mode itself is refreshed once all windows have closed.
      /// </summary>
      private void WindowsManagerOnWindowShowStart(WindowsManager.StackItem stackItem)
      {
          UpdateInputEventManagerState();
      }

      private void WindowsManagerOnAllWindowsClosed()
      {
          UpdateInputEventManagerState();
          UpdateInputEventMode();
      }

      /// <summary>
      /// Before onGameInitialized both flags are false. After it, the event manager is enabled and
      /// the pointer works only while no window is open.
      /// </summary>
      public void UpdateInputEventManagerState()
      {
          Game.Facade.UserInterface.EventManager.enabled = _initialized;
          Game.Facade.UserInterface.EventManager.PointerEnabled = _initialized && !Game.Facade.WindowsManager.IsAnyWindowOpened();
      }
      
      private void postInstantinate()
      {
         Debug.Log("GameController: postInstantiate()");
         if(this._postInstantinate)
         {
            Debug.LogError("Post instantinate already executed");
         }
         this._postInstantinate = true;
         this._initialized = false;
         this._criticalErrorFlag = false;
         this._reputationChanged = false;
         this._gameMode = 0;
         // The field is created before the viewport so the viewport can be linked to it right
         // away. Mouse input on the viewport stays off until onGameInitialized.
         field = new com.evvidor.bigfarm.@field.GameField();
         this.viewPort = new com.evvidor.bigfarm.@field.GameViewPort();
         this.viewPort.mouseEnabled = false;
         this.viewPort.mouseChildren = false;
         this.viewPort.field = this.field;
         TimeManager = Game.Facade.TimeManager;
         this.playerSelf = new com.evvidor.bigfarm.data.PlayerSelf();
         // FinishBuildingHelper takes the player's inventory, so the player must be created first.
         this.finishBuildingHelper = new com.evvidor.bigfarm.missions.FinishBuildingHelper(this.playerSelf.inventory);
         this.OilRefiller = new OilRefiller();
         this.FreeOilManager = new FreeOilManager();
         // Free oil start and finish only toggle the HUD flag on and off.
         this.FreeOilManager.FreeOilStart += () => { Game.Facade.UserInterface.HomeHud.FreeOilMode = true; };
         this.FreeOilManager.FreeOilFinish += () => { Game.Facade.UserInterface.HomeHud.FreeOilMode = false; };
         this.runtime = com.evvidor.runtime.Runtime.instance;
         this.bonusManager = Core.Singleton<BonusManager>.Instance;
         this._boostManager = new BoostManager();
         this._discounts = new Discounts();
         this._newsInformer = new InformerOfNews();
         BigFarmGUI.instance.playerSelf = this.playerSelf;
         BigFarmGUI.instance.gameController = this;
         TransportManager.instance.gameField = this.field;
         // Registers the managers with the shared runtime, with the controller itself registered
         // last.
         this.runtime.registerRuntime(com.evvidor.assets.AssetsManager.instance, 1001, 1);
         this.runtime.registerRuntime(com.evvidor.actions.ActionManager.instance, 1001, 1);
         this.runtime.registerRuntime(BigFarmNetwork.instance, 1001, 1);
         this.runtime.registerRuntime(BigFarmGUI.instance, 100, 1);
         this.runtime.registerRuntime(com.evvidor.transitions.TweenManager.instance, 1001, 1);
         this.runtime.registerRuntime(GrowManager.instance, 100, 1);
         this.runtime.registerRuntime(com.evvidor.bigfarm.transport.TransportManager.instance, 100, 1);
         this.runtime.registerRuntime(MissionManager.instance, 100, 1);
         this.runtime.registerRuntime(this._boostManager, 100, 1);
         this.runtime.registerRuntime(this._discounts, 100, 1);
         this.runtime.registerRuntime(this, 100, 1);
         // Mission events, the mission list updates that refresh the badge, and inventory changes
         // are wired after the runtime registrations. Oil and experience react to real value
         // changes, while reputation and the park certificate react to visual value changes.
         Core.Singleton<BonusManager>.Instance.Initialize();
         MissionManager.instance.addEventListener(MissionManagerEvent.MISSION_STARTED, new EventDispatcher.Listen(this.handlerMissionStarted), false, 0, false);
         MissionManager.instance.addEventListener(MissionManagerEvent.MISSION_PROGRESS, new EventDispatcher.Listen(this.handlerMissionProgress), false, 0, false);
         MissionManager.instance.addEventListener(MissionManagerEvent.MISSION_FINISHED, new EventDispatcher.Listen(this.handlerMissionFinished), false, 0, false);
         MissionManager.instance.addEventListener(MissionManagerEvent.MISSION_TIMEOUT, new EventDispatcher.Listen(this.handlerMissionTimeout), false, 0, false);
         MissionManager.instance.NewMissionsListUpdate += UpdateMissionsBadge;
         MissionManager.instance.MissionsListUpdate += UpdateMissionsBadge;
         this.playerSelf.inventory.addEventListener(InventoryEvent.REAL_VALUE_CHANGED, new EventDispatcher.Listen(this.handlerInventoryRealValueChanged), false, 0, false);
         this.playerSelf.inventory.addItemEventListener("item_oil", InventoryEvent.REAL_VALUE_CHANGED, new EventDispatcher.Listen(this.handlerOilRealValueChanged));
         this.playerSelf.inventory.addItemEventListener("item_experience", InventoryEvent.REAL_VALUE_CHANGED, new EventDispatcher.Listen(this.handlerExperienceRealValueChanged));
         this.playerSelf.inventory.addItemEventListener("item_reputation_points", InventoryEvent.VISUAL_VALUE_CHANGED, new EventDispatcher.Listen(this.handlerReputationVisualValueChanged));
         this.playerSelf.inventory.addItemEventListener(ObjectId.ITEM_CERTIFICATE_PARK, InventoryEvent.VISUAL_VALUE_CHANGED, new EventDispatcher.Listen(this.handlerCertificateParkChanged));
      }
      
      public void onGameInitialized()
      {
         // Any call after the first returns here, so the steps below run once per controller.
         if(this._initialized)
         {
            return;
         }
         this._initialized = true;
         // Assigning through the property runs its setter. The setter hides the sector cursor,
         // refreshes every building's state icon and puts the HUD into use mode.
         this.gameMode = MODE_READY_TO_WORK;
         this.viewPort.mouseEnabled = true;
         this.viewPort.mouseChildren = true;
         this.viewPort.onGameInitialized();
         this.field.onGameInitialized();
         this.checkForNewLevel();
         this.checkForNewLevelReputation();
         this._boostManager.startPreparedBoosters();
         this._discounts.onGameInitialized();
         // One beauty bonus is granted at level 5 or higher, when it has not been taken and total
         // beauty is positive. It goes to the first object with a positive government modifier,
         // and the break stops after that one. At level 4 this block is skipped.
         if(this.playerSelf.level >= 5 && this.playerSelf.beautyBonusTaked == 0 && this.playerSelf.beauty.total > 0)
         {
            foreach (com.evvidor.bigfarm.@field.GameFieldObject fieldObject in this.field.children.args)
            {
               if(fieldObject.modifiersData != null && fieldObject.modifiersData.government > 0)
               {
                  AdditionalBonusVO bonus = new AdditionalBonusVO(AdditionalBonusVO.TYPE_BONUS_FOR_BEAUTY);
                  fieldObject.addAdditionalBonus(bonus);
                  break;
               }
               
            }
         }
         // Marks the objects that friends visited. Each objId goes through uint.Parse, so a
         // non-numeric id throws a FormatException here.
         if(BigFarmGlobals.FRIEND_ACTIONS != null)
         {
             int i = 0;
            while (i < BigFarmGlobals.FRIEND_ACTIONS.Count)
            {
               FriendsAction item = BigFarmGlobals.FRIEND_ACTIONS[i];
               com.evvidor.bigfarm.@field.GameFieldObject object3 = this.field.getObjectByObjectId(uint.Parse(item.objId));
               if(object3 != null)
               {
                  object3.setFriendVisited(item.userId);
               }

                i++;
            }
         }
         // The bonus link check goes to the use-action queue. The other startup actions go to the
         // background tasks queue in the order shown.
         ActionManager.instance.startAction(new ActionCheckForBonusLink(),BigFarmGlobals.USE_ACTION_QUEUE);
         ActionManager.instance.startAction(new ActionCheckPendingPurchase(), BigFarmGlobals.BACKGROUND_TASKS_QUEUE);
         ActionManager.instance.startAction(new ActionShowNotifications(), BigFarmGlobals.BACKGROUND_TASKS_QUEUE);
         ActionManager.instance.startAction(new ActionCheckForBonusMission(), BigFarmGlobals.BACKGROUND_TASKS_QUEUE);
         ActionManager.instance.startAction(new ActionCheckForDailyBonus(), BigFarmGlobals.BACKGROUND_TASKS_QUEUE);
         ActionManager.instance.startAction(new ActionShowNewsAndDiscounts(), BigFarmGlobals.BACKGROUND_TASKS_QUEUE);
         ActionManager.instance.startAction(new ActionShowAnnouncements(), BigFarmGlobals.BACKGROUND_TASKS_QUEUE);
         ActionManager.instance.startAction(new ActionShowFortuneWheelWindow(), BigFarmGlobals.BACKGROUND_TASKS_QUEUE);
         ActionManager.instance.startAction(new ActionStartNewMissions(), BigFarmGlobals.BACKGROUND_TASKS_QUEUE);
         this._reminder = new Reminder();
         // The viewport click listener is added here, so clicks are handled only after
         // initialization.
         this.viewPort.addEventListener(GameViewPortEvent.VIEWPORT_CLICK,this.handlerViewPortClick,false,0,true);
         TransportManager.instance.addEventListener(TransportsEvent.VEHICLE_GO_ON_DUTY, this.handlerTripsChanged, false, 0, false);
         TransportManager.instance.addEventListener(TransportsEvent.VEHICLE_RETURNED, this.handlerTripsChanged, false, 0, false);
         TransportManager.instance.addEventListener(TransportsEvent.VEHICLE_STATE_CHANGED, this.handlerTripsChanged, false, 0, false);
         // Called once with a null event so the trip state is synced immediately, before any
         // vehicle event arrives.
         this.handlerTripsChanged(null);
         this.tryUnlockCityParkAfterInitialization();
         // Input is enabled only now, because _initialized has just become true.
         this.UpdateInputEventManagerState();
         Game.Facade.UserInterface.EventManager.StartZoom = true;
         Core.Singleton<MarketingManager>.Instance.OnGameStarted();
      }
      
      public int buildMode
      {
         get
         {
            return this._buildMode;
         }
         // Each assignment logs the value and at once re-applies the input mode to the event
         // manager.
         set
         {
            Debug.Log("build mode changed" + value.ToString());
            this._buildMode = value;
            this.UpdateInputEventMode();
         }
      }

      private IInputMode GetInputMode
      {
         get
         {
            // Returns no mode while a window is open, so field input stays inactive under windows.
            if (Game.Facade.WindowsManager.IsAnyWindowOpened())
            {
                return null;
            }

            switch (_buildMode)
            {
                case 4:
                    return InputModeBuildRoad.Instance;
                case 1:
                case 2:
                case 3:
                    return InputModeMoveObject.Instance;
                case 0:
                    return InputModeUse.Instance;
                default:
                    return null;
            }
         }
      }

      public void UpdateInputEventMode()
      {
           Game.Facade.UserInterface.EventManager.InputMode = GetInputMode;
      }
      
      public int gameMode
      {
         get
         {
            return this._gameMode;
         }
         // Whatever the value, the sector cursor is hidden and state icons are refreshed. Only the
         // two known modes change the HUD, and any other value leaves it as it was.
         set
         {
            Debug.Log("game mode changed" + value.ToString());
            this._gameMode = value;
            this.hideSectorCursor();
            foreach(com.evvidor.bigfarm.@field.GameFieldObject fieldObject in this.field.getAllObjects.args)
            {
               if(fieldObject.buildingData == null)
               {
                  continue;
               }
               fieldObject.buildingData.updateStateIcon();
            }
            switch(this._gameMode)
            {
               case MODE_READY_TO_WORK:
                  this.field.highlightEnabled = true;
                  Game.Facade.UserInterface.HomeHud.SetUseMode();
                  break;
               case MODE_BUILD:
                  Game.Facade.UserInterface.HomeHud.SetBuildSelectMode();
                  break;
            }
         }
      }

      public void OnVoidClick()
      {
         // Handles a click on empty space. A visible tutorial arrow that is not obligatory is
         // dismissed, then the sector under the cursor is offered for purchase.
         com.evvidor.utils.Debug.LogWarning("Void click");

         if (Game.Facade.TutorialManager.TutorialArrow != null 
            && Game.Facade.TutorialManager.TutorialArrow.Visible 
            && !Game.Facade.TutorialManager.TutorialArrow.Obligatory)
         {
            Game.Facade.TutorialManager.TutorialArrow.Kill();
         }

         this.TryToBuySector();
      }

      public void TryToBuySector()
      {
          Vector2Int sectorUnderCursor = Game.Facade.UserInterface.EventManager.SectorUnderCursor;
          TryToBuySector(sectorUnderCursor.x, sectorUnderCursor.y);
      }

      public void TryToBuySector(int sectorX, int sectorY)
      {
          // The guards run in order. Visiting a friend or being in build mode ends silently, and a
          // tutorial arrow aimed at something other than buying an extension shows the vignette
          // instead.
          if (this.isVisitingFriend())
          {
              return;
          }

          if (this.gameMode == MODE_BUILD)
          {
              return;
          }

          if (BigFarmGUI.instance.blockedByTutorialArrow() && 
              BigFarmGUI.instance.tutorialArrow.TargetType !=
              EcoFarm.TutorialArrow.TargetTypeEnum.BUY_EXTENSION)
          {
              Game.Facade.UserInterface.ShowVignetteOnArrowObject();
              return;
          }

          // The sector must be unbought, adjacent to a bought sector and allowed by the field.
          // Otherwise only the wrong-action sound plays.
          if (this.field.isSectorBuyed(sectorX, sectorY) ||
              !this.field.isAdjacentSectorBuyed(sectorX, sectorY) ||
              !this.field.canBuySector(sectorX, sectorY))
          {
              BigFarmSounds.instance.playWrongAction();
              return;
          }

          com.evvidor.utils.Debug.Log("Expansion click. Opening dialog...");
          // The window receives the number this purchase would reach. With 3 territories already
          // opened it gets 4.
          int territoriesBought = this.getResourceValue("opened_territory") + 1;
          BigFarmGUI.instance.openBuyExtensionWindow(territoriesBought, sectorX, sectorY);
      }
      
      public void handlerViewPortClick(FEvent e)
      {
         Debug.Log("handlerViewPortClick gameMode:" + this.gameMode + " buildMode:" + this._buildMode);
         
         Core.Singleton<MarketingManager>.Instance.TrackPlayerAction();
         // While an object is held, clicks are ignored except in road mode 4.
         if (this.objectInHand != null && this.buildMode != 4)
         {
             return;
         }

         GameViewPortEvent viewPortEvent = e as GameViewPortEvent;
         this.resetReminder();
         if(this.isVisitingFriend())
         {
            this._friendFieldController.handlerViewPortClick(viewPortEvent);
         }
         else
         {
            // In ready mode a vehicle under the pointer takes priority over a field object, and a
            // click on nothing plays the wrong-action sound. In build mode, road mode ignores the
            // click, dirt cannot be picked up, and the tutorial target is checked before the
            // object is taken into the hand.
            switch(this.gameMode)
            {
               case MODE_READY_TO_WORK:
                  if(viewPortEvent.vehicleSprite != null)
                  {
                     this.OnVehicleClick(viewPortEvent.vehicleSprite.vehicle);
                  }
                  else if(viewPortEvent.gameFieldObject != null)
                  {
                     this.OnFieldObjectClick(viewPortEvent.gameFieldObject);
                  }
                  else
                  {
                     BigFarmSounds.instance.playWrongAction();
                  }
                  break;
               case MODE_BUILD:
                  if (buildMode == 4) {
                        break;
                  }

                  if(viewPortEvent.gameFieldObject != null && this.objectInHand == null)
                  {
                     if(viewPortEvent.gameFieldObject.libraryItem.id == "dirt")
                     {
                        break;
                     }

                     if (!IsClickTargetCorrect(viewPortEvent.gameFieldObject))
                     {
                         BigFarmSounds.instance.playWrongAction();
                         break;
                     }
                     
                     if(this.takeObjectInHandFromField(viewPortEvent.gameFieldObject,viewPortEvent.cell,true))
                     {
                        BigFarm.instance.updateBottomBuildingPanel();
                        ContinueDestroyStonesTutorial();
                     }
                  }
                  break;
            }
         }
      }

      /// <summary>
      /// With no blocking tutorial arrow, any target passes. Otherwise only the exact object the
      /// arrow points at passes, compared by reference, and any other object shows the vignette and
      /// returns false.
      /// </summary>
      private bool IsClickTargetCorrect(GameFieldObject gameFieldObject)
      {
          if (!BigFarmGUI.instance.blockedByTutorialArrow())
          {
              return true;
          }

          var tutorialArrow = Game.Facade.UserInterface.TutorialArrow;
          if (tutorialArrow.TargetType == EcoFarm.TutorialArrow.TargetTypeEnum.ObjectOnField &&
              ReferenceEquals(tutorialArrow.TargetObject, gameFieldObject))
          {
              return true;
          }
          
          Game.Facade.UserInterface.ShowVignetteOnArrowObject();
          return false;
      }

      /// <summary>
      /// After an object is picked up under a blocking arrow, help is shown again for the arrow's
      /// requirement, but only when that requirement is about destroying an object.
      /// </summary>
      public void ContinueDestroyStonesTutorial()
      {
          if (!BigFarmGUI.instance.blockedByTutorialArrow())
          {
              return;
          }

          var tutorialArrow = Game.Facade.UserInterface.TutorialArrow;
          if (tutorialArrow.Requirement is MissionRequirementDestroyObject)
          {
              tutorialArrow.Requirement.showHelp();
          }
      }


      public void registerGeneratorBuildingPendingCollection(GameFieldObject gameFieldObject)
      {
         this._generatorBuildingsPendingCollection.push(gameFieldObject);
      }
      
      public void unregisterGeneratorBuildingPendingCollection(GameFieldObject gameFieldObject)
      {
         // Uses indexOf, so an object that was never registered is skipped. The log line still
         // runs in that case.
         var index = this._generatorBuildingsPendingCollection.indexOf(gameFieldObject);
         if(index >= 0)
         {
            this._generatorBuildingsPendingCollection.splice(index,1,new GameFieldObject[]{});
         }
         com.evvidor.utils.Debug.Log("Removed from queue ");
      }
      
      private void handlerMissionStarted(FEvent e)
      {
         MissionManagerEvent missionEvent = e as MissionManagerEvent;
         Mission mission = missionEvent.mission;
         // Starting the mission with id t001 triggers the social network's first-start share.
         if (mission.id == "t001")
         {
            SocialManager.instance.socialNetwork.shareFirstStart();
         }
         if(!mission.hideIcon)
         {
            BigFarmSounds.instance.playNewMission();
         }
         // The next tutorial arrow is shown only when no start messages were displayed for this
         // mission. Missions with mission_type 2 also open the exchange window.
         if(!MissionManager.instance.showMissionMessages(mission,Message.AT_START,false))
         {
            TutorialManager.instance.showNextTutorialArrow();
         }
         if(mission.mission_type == 2)
         {
            BigFarmGUI.instance.openExchangeWindow(mission,false);
         }
         Game.Facade.UserInterface.HomeHud.OnMissionStarted();
         Core.Singleton<MarketingManager>.Instance.OnMissionsUpdated();
      }
      
      private void handlerMissionProgress(FEvent e)
      {
         MissionManagerEvent missionEvent = e as MissionManagerEvent;
         
         // Only started missions update the HUD. A mission whose finish requirements are
         // already met is shown as pre-complete instead of in progress.
         if(missionEvent != null && missionEvent.mission.state == Mission.STATE_STARTED)
         {
            if (missionEvent.mission.checkFinishRequirements())
            {
                Game.Facade.UserInterface.HomeHud.OnMissionPreComplete(missionEvent.mission);
            }
            else
            {
                Game.Facade.UserInterface.HomeHud.OnMissionProgress(missionEvent.mission);
            }
         }
         Core.Singleton<MarketingManager>.Instance.OnMissionsUpdated();
      }
      
      private void handlerMissionFinished(FEvent e)
      {
         MissionManagerEvent missionEvent = e as MissionManagerEvent;
         // Forces ready mode first so the HUD and input leave build mode before the completion
         // window opens. Missions that hide the completion window are finished directly through
         // OnMissionFinished with true.
         if(this.gameMode != MODE_READY_TO_WORK)
         {
            this.gameMode = MODE_READY_TO_WORK;
         }
         Mission mission = missionEvent.mission;
         MissionManager.instance.showMissionMessages(mission,Message.AT_FINISH,false);
         if(!mission.hideMissionComplete)
         {
            BigFarmGUI.instance.openMissionCompleteWindow(mission);
         }
         else
         {
            this.OnMissionFinished(mission,true);
         }
      }
      
      private void handlerMissionTimeout(FEvent e)
      {
         MissionManagerEvent missionEvent = e as MissionManagerEvent;
         if(this.gameMode != MODE_READY_TO_WORK)
         {
            this.gameMode = MODE_READY_TO_WORK;
         }
         Mission mission = missionEvent.mission;
         // Chooses launch-timeout messages when that flag is set and regular timeout messages
         // otherwise, after forcing ready mode.
         if(mission.flagTimeoutWithoutLaunch)
         {
            MissionManager.instance.showMissionMessages(mission,Message.AT_LAUNCH_TIMEOUT,false);
         }
         else
         {
            MissionManager.instance.showMissionMessages(mission,Message.AT_TIMEOUT,false);
         }
      }

      public void OnFieldPointerPushDown(GameFieldObject gameFieldObject, Vector3 pointerPosition)
      {
          // Starts a long press. It is blocked while a tutorial arrow is not aimed at the build
          // button.
          if (BigFarmGUI.instance.blockedByTutorialArrow() &&
              !Game.Facade.UserInterface.TutorialArrow.IsTargetCorrect(EcoFarm.TutorialArrow.TargetTypeEnum.BuildButton))
          {
              return;
          }

          // CancelClick is cleared before the in-progress check, so a second push-down during a
          // long press still clears it without restarting the countdown.
          CancelClick = false;
          if (_pushDownObject != null)
         {
            return;
         }

         _pushDownCountdown = BigFarmGlobals.SelectionPushDownTime;
         _pushDownObject = gameFieldObject;

         _waitEffect = Core.Singleton<EffectFactory>.Instance.SelectObjectPushAndWait;
         _waitEffect.transform.SetParent(Game.Facade.UserInterface.transform, false);
         // The effect is parented to the UI and placed at the screen point of the pointer's world
         // position.
         _waitEffect.transform.position = Camera.main.WorldToScreenPoint(pointerPosition);
         _waitEffect.Show();
      }

      public void OnBeginDrag()
      {
         // Starting a drag cancels any long press, so dragging never picks an object up.
         CancelClick = false;
         this.PushDownReset();
      }

      private void PushDownReset()
      {
         _pushDownObject = null;
         _pushDownCountdown = 0;
         if (_waitEffect != null)
         {
             Core.Singleton<EffectFactory>.Instance.ReturnToCache(_waitEffect);
             _waitEffect = null;
         }
      }
      
      public void OnFieldPointerUp()
      {
         // A long press finished once the countdown is at or below zero. The controller enters
         // build mode and takes the object into the hand, and if that fails it returns to ready
         // mode and the use HUD.
         if (_pushDownObject != null && _pushDownCountdown <= 0)
         {
             Game.Facade.UserInterface.HomeHud.SetBuildMode();
             this.gameMode = MODE_BUILD;
             
            if(this.takeObjectInHandFromField(_pushDownObject, null, false) == false)
            {
               this.gameMode = MODE_READY_TO_WORK;
               Game.Facade.UserInterface.HomeHud.SetUseMode();
            }
            CancelClick = true;
         }

         // Runs on every pointer up, whether or not a long press completed, ending any pending
         // press.
         this.PushDownReset();
      }

      private void showOnClosestAvailableForBuyingSectorFrom(Vector2 isoPosition)
      {
          // The arrow marks the 8 by 8 area at the nearest buyable sector, and the view centres 4
          // cells in. A sector at (16, 24) centres the view on (20, 28).
          Vector2 pos = this.field.getClosestAvailableForBuyingSector(isoPosition);
          Game.Facade.UserInterface.TutorialArrow.ShowOnField(null, (int) pos.x, (int) pos.y, 8, 8);
          this.viewPort.smoothTransitionCenterViewPortOn((int) pos.x + 4, (int) pos.y + 4);
      }
   }
}
