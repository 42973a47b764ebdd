/*
 * Leads the player through tutorial missions by pointing help arrows at whatever can yield a
 * needed item. showNextTutorialArrow takes the first tutorial mission and asks its first
 * unfulfilled requirement to show help. showHelpHowToGetItem tries a plant first, then a
 * production building, looking on the field, then in the inventory, then in the shop. Listeners
 * that tutorial steps attach go into one list, so abortCurrentTutorialEvents can detach all of
 * them and drop the arrow before the next step. Building lookups consider only production and
 * fabric buildings and follow parent and child upgrade links in the library.
 */
using System;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.field;
using com.evvidor.bigfarm.gui;
using com.evvidor.bigfarm.library;
using com.evvidor.bigfarm.missions;
using com.evvidor.bigfarm.transport;
using com.evvidor.utils;
using flash.events;
using UnityEngine;

namespace com.evvidor.bigfarm {
    public class TutorialManager {
        /// <summary>
        /// Set by the constructor itself, so the instance getter only has to call new.
        /// </summary>
        private static TutorialManager _instance;
        public static string COMPLETE = "complete";
        public static string DO_NOTHING = "do_nothing";
        public static string TO_PRODUCE_WINDOW = "to_produce_window";
        public static string TO_SHOP_WINDOW = "to_shop_window";
        /// <summary>
        /// Every listener attached through addTutorialEventListener, in the order it was added;
        /// abortCurrentTutorialEvents detaches them all.
        /// </summary>
        private Vector<EventListenerVO> _listeners;
        public bool showNextVehicle = true;

        /// <summary>
        /// A second construction logs an error but still replaces the shared instance.
        /// </summary>
        public TutorialManager() {
            if (_instance != null) {
                UnityEngine.Debug.LogError("TutorialManager is singleton");
            }
            _instance = this;
            _listeners = new Vector<EventListenerVO>(new EventListenerVO[0]);
        }
        /// <summary>
        /// Only the first tutorial mission is considered. An empty list returns false without
        /// clearing the current arrow or listeners.
        /// </summary>
        public bool showNextTutorialArrow() {
            if (MissionManager.instance.missionsTutorial.length > 0) {
                Mission mission = MissionManager.instance.missionsTutorial.args[0];
                return showNextTutorialArrowForMission(mission);
            }
            return false;
        }
        
        private bool showNextTutorialArrowForMission(Mission mission) {
            // The previous arrow and listeners are cleared before the checks, so even a false
            // result leaves no tutorial help showing.
            this.abortCurrentTutorialEvents();
            if (!mission.tutorial || mission.messagesQueueLength > 0) {
                return false;
            }
            // Shows help for the first requirement not yet done. Fulfilled ones are skipped.
            foreach (MissionRequirement req in mission.finishRequirements.args) {
                if (req.isFulfilled()) {
                    continue;
                }
                req.showHelp();
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// The listener is attached and recorded only when no entry with all six identical
        /// arguments is already recorded; a duplicate returns false and attaches nothing.
        /// </summary>
        public bool addTutorialEventListener(EventDispatcher target, string eventType, EventDispatcher.Listen listener, bool useCapture = false, int priority = 0, bool useWeakReference = false) {
            if (target == null) {
                UnityEngine.Debug.LogError("addTutorialEventListener target is null");
            }
            // The scan runs from the newest entry down, but the result only depends on whether any
            // match exists.
            for (int i = _listeners.length - 1; i >= 0; i--) {
                EventListenerVO vo = _listeners.args[i];
                if (vo.compareTotal(target, eventType, listener, useCapture, priority, useWeakReference)) {
                    return false;
                }
            }
            EventListenerVO newVo = new EventListenerVO(target, eventType, listener, useCapture, priority, useWeakReference);
            _listeners.push(newVo);
            target.addEventListener(eventType, listener, useCapture, priority, useWeakReference);
            return true;
        }
        
        /// <summary>
        /// Matching uses target, event type, listener and capture flag only. Just the most recently
        /// recorded match is detached and spliced out; unrecorded listeners are left alone.
        /// </summary>
        public void removeTutorialEventListener(EventDispatcher target, string eventType, EventDispatcher.Listen listener, bool useCapture = false) {
            if (target == null) {
                return;
            }
            for (int i = _listeners.length - 1; i >= 0; i--) {
                EventListenerVO vo = _listeners.args[i];
                if (vo.compare(target, eventType, listener, useCapture)) {
                    target.removeEventListener(eventType, listener, useCapture);
                    _listeners.splice(i, 1);
                    return;
                }
            }
        }
        
        /// <summary>
        /// Listeners are detached newest first, and the list is then replaced rather than cleared
        /// one entry at a time.
        /// </summary>
        public void abortCurrentTutorialEvents() {
            BigFarmGUI.instance.killHelpArrow();
            if (_listeners.length == 0) {
                return;
            }
            for (int i = _listeners.length - 1; i >= 0; i--) {
                EventListenerVO vo = _listeners.args[i];
                vo.target.removeEventListener(vo.eventType, vo.listener, vo.useCapture);
            }
            _listeners = new Vector<EventListenerVO>(new EventListenerVO[0]);
        }
        
        /// <summary>
        /// Obligation is read from whether the GUI is currently blocked by a tutorial arrow, not
        /// from any state kept here.
        /// </summary>
        public bool isCurrTutorialObligatory() {
            return BigFarmGUI.instance.blockedByTutorialArrow();
        }
        
        /// <summary>
        /// An id that is missing from the library logs an error and shows nothing.
        /// </summary>
        public void showHelpHowToGetItem(string id, MissionRequirement req = null) {
            LibraryItem libItem = Library.instance.getItemById(id);
            if (libItem == null) {
                UnityEngine.Debug.LogError("Предмета " + id + " нет в библиотеке");
                return;
            }
            string res;
                // Plants take priority: buildings are tried only when no plant yields the item.
                res = this.showPlantWhichCanProducingItem(id, req);
                if (res != COMPLETE) {
                    res = this.showBuildingWhichCanProducingItem(id, req);
                    if (res == TO_SHOP_WINDOW) {
                        BigFarmGUI.instance.openShopWindowOnTab("farm");
                    }
                }
        }
        
        
        /// <summary>
        /// Returns COMPLETE whenever some plant lists the item in its growth bonus, even if it only
        /// opened a window, and DO_NOTHING otherwise. strictly is true only for a requirement of a
        /// tutorial mission.
        /// </summary>
        public string showPlantWhichCanProducingItem(string itemId, MissionRequirement req = null) {
            //if there is the same plant in the shop
            bool strictly = (req != null && req.mission.tutorial);
            
            Vector<LibraryItem> plants = Library.instance.plants;
            LibraryItem suitablePlant = null;
            // The inner break only leaves the bonus scan, so the outer loop continues; the chosen
            // plant is the matching one with the lowest index. For example, if plants 2 and 5 both
            // yield the item, 5 is found first and 2 then replaces it.
            for (int i = plants.length - 1; i >= 0; i--) {
                Vector<PriceVO> bonus = plants.args[i].growData.bonus;
                for (int j = bonus.length - 1; j >= 0; j--) {
                    if (bonus.args[j].item == itemId) {
                        suitablePlant = plants.args[i];
                        break;
                    }
                }
            }
            
            if (suitablePlant != null) {
                GameFieldObject plantOnField = null;
                Vector<object> linkedObjects = suitablePlant.linkedObjects;
                // A field instance whose crop is ready stops the search. Otherwise plantOnField
                // keeps the last field instance seen, so any planted copy gets the arrow before
                // the inventory or shop is tried.
                foreach (object obj in linkedObjects.args) {
                    if (obj is GameFieldObject) {
                        plantOnField = obj as GameFieldObject;
                        if (plantOnField.growData.isReady()) {
                            break;
                        }
                    }
                }
                if (plantOnField != null) {
                    BigFarmGUI.instance.showHelpArrowOnFieldObject(req, plantOnField, strictly);
                }
                else if (GameController.instance.getResourceValue(suitablePlant.id) > 0) {
                    BigFarmGUI.instance.openInventoryWindow(suitablePlant.id, req, null);
                }
                else {
                    BigFarmGUI.instance.openShopWindow(suitablePlant.id, req, true, false);
                }
                return COMPLETE;
            }
            return DO_NOTHING;
        }
        
        /// <summary>
        /// Looks on the field first, then checks whether the item itself is held in the inventory
        /// and has use data, then looks for a building to buy. Returns TO_PRODUCE_WINDOW when the
        /// field building can produce or needs an upgrade, COMPLETE when a window was opened, and
        /// DO_NOTHING otherwise.
        /// </summary>
        public string showBuildingWhichCanProducingItem(string itemId, MissionRequirement req = null) {
            bool strictly = (req != null && req.mission.tutorial);
            //if there is production building on the field
            Vector<GameFieldObject> buildings = GameController.instance.field.getBuildingObjectsByTypes(new int[] { Constants.BUILDING_PRODUCTION, Constants.BUILDING_FABRIC });
            // strictly is left at its default of false here, so a building that is busy or needs
            // an upgrade can still be chosen.
            GameFieldObject building = getBuildingFieldObjectForProduceItem(itemId, buildings);
            if (building != null) {
                BigFarmGUI.instance.showHelpArrowOnFieldObject(req, building, strictly);
                // The arrow is already shown at this point; the return value only tells the caller
                // whether a production window is the next step.
                if (isBuildingReadyForProduce(building) || isBuildingNeedUpgradeForProduceItem(building, itemId)) {
                    return TO_PRODUCE_WINDOW;
                }
                else {
                    BigFarmGUI.instance.showHelpArrowOnFieldObject(req, building, strictly);
                    return DO_NOTHING;
                }
            }
            else {
                //if there is production building in the inventory
                LibraryItem lib = Library.instance.getItemById(itemId);
                if (lib != null) {
                    if (GameController.instance.getResourceValue(lib.id) > 0 && lib.useData != null) {
                        BigFarmGUI.instance.openInventoryWindow(lib.id, req, null);
                        return COMPLETE;
                    }
                    else {
                        //if there is production building in the shop
                        LibraryItem building2 = this.findSuitableProductionBuildingInShop(itemId);
                        if (building2 != null) {
                            if (GameController.instance.getResourceValue(building2.id) > 0) {
                                BigFarmGUI.instance.openInventoryWindow(building2.id, req, null);
                            }
                            else {
                                BigFarmGUI.instance.openShopWindow(building2.id, req, true, false);
                            }
                            return COMPLETE;
                        }
                    }
                }
            }
            return DO_NOTHING;
        }
        
        
        /// <summary>
        /// Picks the purchasable production or fabric building with the lowest shop minimum level
        /// whose recipes list the product. Returns null when none qualify.
        /// </summary>
        public LibraryItem findSuitableProductionBuildingInShop(string productId) {
            int minLevel = int.MaxValue;
            LibraryItem building = null;
            Vector<LibraryItem> buildings = Library.instance.buildings;
            for (int i = buildings.length - 1; i >= 0; i--) {
                LibraryItem aux = buildings.args[i];
                if (aux.buildingData.buildingType != Constants.BUILDING_PRODUCTION && aux.buildingData.buildingType != Constants.BUILDING_FABRIC) {
                    continue;
                }
                if (!GameController.instance.canBuyMoreObjects(aux.id, 1)) {
                    continue;
                }
                // Skips buildings that unlock above the best level found so far. Equal levels are
                // not skipped, so among ties the one with the lowest index wins, because the scan
                // runs backwards. For example, two matches at level 3, at indices 4 and 1, end on
                // index 1.
                if (aux.shopData == null || aux.shopData.minLevel > minLevel) {
                    continue;
                }
                Vector<RecipeVO> recipes = aux.buildingData.recipes;
                if (recipes == null) {
                    continue;
                }
                foreach (RecipeVO recipe in recipes.args) {
                    if (recipe == null) {
                        com.evvidor.utils.Debug.instance.trackEvent("catch", "produce_null", aux.id, 1);
                        continue;
                    }
                    // Null recipes are reported through trackEvent and skipped; the first matching
                    // recipe records this building and stops its recipe scan.
                    if (recipe.hasProduct(productId) > 0) {
                        minLevel = aux.shopData.minLevel;
                        building = aux;
                        break;
                    }
                }
            }
            return building;
        }
        
        /// <summary>
        /// Checks the building and then each ancestor reached through parent_id, so an upgraded
        /// building also counts recipes from its earlier levels. Requires a non-null building; a
        /// missing buildingData on the first item returns false.
        /// </summary>
        public bool checkCanBuildingProduceItem(LibraryItem building, string itemId) {
            if (building.buildingData == null) {
                return false;
            }
            while (building != null) {
                Vector<RecipeVO> recipes = building.buildingData.recipes;
                if (recipes != null) {
                    foreach (RecipeVO recipe in recipes.args) {
                        if (recipe == null) {
                            com.evvidor.utils.Debug.instance.trackEvent("catch", "recipe_null", building.id, 1);
                            continue;
                        }
                        if (recipe.hasProduct(itemId) > 0) {
                            return true;
                        }
                    }
                }
                // A parent id that is not in the library yields null and ends the walk.
                if (building.parent_id != null) {
                    building = Library.instance.getItemById(building.parent_id);
                }
                else {
                    building = null;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Priority: a matching building that is ready to produce is returned at once; otherwise
        /// the first busy matching building, then the first that an upgrade would enable, then any
        /// other matching building. With strictly true only a ready building can be returned, else
        /// null. Without a list, all field children are scanned.
        /// </summary>
        public GameFieldObject getBuildingFieldObjectForProduceItem(string itemId, Vector<GameFieldObject> buildings = null, Boolean strictly = false) {
            GameFieldObject onProduction = null;
            GameFieldObject needUpgrade = null;
            GameFieldObject anyBuilding = null;
            Vector<GameFieldObject> aBuildings = buildings != null ? buildings : GameController.instance.field.children;
            for (int i = aBuildings.length - 1; i >= 0; i--) {
                if (aBuildings.args[i].buildingData == null) {
                    continue;
                }
                GameFieldObject building = aBuildings.args[i] as GameFieldObject;
                if (building.buildingData.buildingType != Constants.BUILDING_PRODUCTION && building.buildingData.buildingType != Constants.BUILDING_FABRIC) {
                    continue;
                }
                LibraryItem libraryItem = building.libraryItem;
                if (checkCanBuildingProduceItem(libraryItem, itemId)) {
                    if (isBuildingReadyForProduce(building)) {
                        return building;
                    }
                    else {
                        // The onProduction and anyBuilding slots each keep the first candidate
                        // met; the backwards scan means this is the last one in the list.
                        if (!strictly) {
                            if (onProduction == null && isBuildingOnProduction(building)) {
                                onProduction = building;
                            }
                            else if (anyBuilding == null) {
                                anyBuilding = building;
                            }
                        }
                    }
                }
                else if (!strictly && needUpgrade == null && isBuildingNeedUpgradeForProduceItem(building, itemId)) {
                    needUpgrade = building;
                }
            }
            // Reached only when no ready building matched; the fallbacks are returned in their
            // priority order.
            if (onProduction != null) {
                return onProduction;
            }
            if (needUpgrade != null) {
                return needUpgrade;
            }
            return anyBuilding;
        }
        
        /// <summary>
        /// Ready covers the plain ready state, ready with product, and ready but not enough, for
        /// production and fabric buildings only.
        /// </summary>
        private bool isBuildingReadyForProduce(GameFieldObject building) {
            GameFieldObjectBuildingData bdata = building.buildingData;
            return (bdata.buildingType == Constants.BUILDING_PRODUCTION || bdata.buildingType == Constants.BUILDING_FABRIC) && (bdata.state == Constants.FIELD_OBJECT_STATE_READY || bdata.state == Constants.FIELD_OBJECT_STATE_READY_HAS_PRODUCT || bdata.state == Constants.FIELD_OBJECT_STATE_READY_NOT_ENOUGH);
        }
        
        /// <summary>
        /// Busy means either of the two active states.
        /// </summary>
        private bool isBuildingOnProduction(GameFieldObject building) {
            GameFieldObjectBuildingData bdata = building.buildingData;
            return (bdata.buildingType == Constants.BUILDING_PRODUCTION || bdata.buildingType == Constants.BUILDING_FABRIC) && (bdata.state == Constants.FIELD_OBJECT_STATE_ACTIVE || bdata.state == Constants.FIELD_OBJECT_STATE_ACTIVE_NOT_ENOUGH);
        }
        
        /// <summary>
        /// Any production building that is neither ready nor busy counts as under construction, and
        /// so does any building of another type, since both checks are false for it.
        /// </summary>
        private bool isBuildingUnderConstruct(GameFieldObject building) {
            return !this.isBuildingReadyForProduce(building) && !this.isBuildingOnProduction(building);
        }
        
        /// <summary>
        /// True only when the building cannot make the item now but the building named by its
        /// child_id, or one of that building's parents, can. Only one upgrade step is looked at.
        /// </summary>
        private bool isBuildingNeedUpgradeForProduceItem(GameFieldObject building, string itemId) {
            if (building.buildingData.buildingType != Constants.BUILDING_PRODUCTION && building.buildingData.buildingType != Constants.BUILDING_FABRIC) {
                return false;
            }
            if (this.checkCanBuildingProduceItem(building.libraryItem, itemId)) {
                return false;
            }
            if (building.libraryItem.child_id != null) {
                LibraryItem newBuilding = Library.instance.getItemById(building.libraryItem.child_id);
                return this.checkCanBuildingProduceItem(newBuilding, itemId);
            }
            return false;
        }
        
        /// <summary>
        /// An empty or all-unsuitable vehicle list returns false without opening anything. The
        /// trips window opens on the chosen vehicle.
        /// </summary>
        public bool showVehicleOnDuty(Vector<VehicleVO> vehicles, MissionRequirement req = null) {
            VehicleVO vehicle = null;
            Vector<VehicleVO> vehiclesOnDuty = TransportManager.instance.getVehiclesOnDuty();
            // A waiting vehicle is chosen at once. Otherwise the on-duty vehicle with the least
            // time left is preferred, falling back to the first vehicle in the list.
            for (int i = 0; i < vehicles.length; i++) {
                if (vehicles.args[i].state == Constants.VEHICLE_WAITING_ON_PARKING || vehicles.args[i].state == Constants.VEHICLE_WAITING_FOR_ITEMS) {
                    vehicle = vehicles.args[i];
                    break;
                } else if (vehicle == null || (vehiclesOnDuty.indexOf(vehicles.args[i], 0) > -1 && (vehiclesOnDuty.indexOf(vehicle, 0) == -1 || vehicles.args[i].timeLeft < vehicle.timeLeft))) {
                    vehicle = vehicles.args[i];
                }
            }
            if (vehicle != null) {
                EcoFarm.Game.Facade.UserInterface.ShowTripsWindowOnVehicle(vehicle, true, req);
                return true;
            } 
                return false;
        }
        
        /// <summary>
        /// The arrow goes to the vehicle standing on the garage's nearest road piece that connects
        /// to the main road. It returns false when there is no such road or vehicle.
        /// </summary>
        public bool showVehicleNearGarage(GameFieldObject garage, MissionRequirement req = null) {
            if (garage == null || garage.buildingData == null) {
                com.evvidor.utils.Debug.instance.writeLog("garage is not building");
                return false;
            }
            GameFieldObjectRoadData roadData = garage.buildingData.nearestRoadConnectedToMain;
            if (roadData == null || roadData.gameFieldObject == null) {
                return false;
            }
            GameFieldObject vehiclePlace = roadData.gameFieldObject;
            // No arrow is shown while any window is open, so it never sits over a dialog.
            if (vehiclePlace != null && vehiclePlace.roadData.vehicle != null && !EcoFarm.Game.Facade.WindowsManager.IsAnyWindowOpened()) {
                BigFarmGUI.instance.showHelpArrowOnVehicle(req, vehiclePlace.roadData.vehicle, false, 4f);
                return true;
            } 
                return false;
        }
        
        /// <summary>
        /// Looks the button up by its scene path and does nothing if it is absent. The arrow's
        /// obligation follows whether the requirement's mission is a tutorial.
        /// </summary>
        public void showReturnFromFriendButton(MissionRequirement req) {
            GameObject button = GameObject.Find("DefaultVisitMode/HomeButton");
            if(button != null)
                EcoFarm.Game.Facade.UserInterface.TutorialArrow.ShowOnGui(req, button, EcoFarm.TutorialArrow.TargetTypeEnum.ReturnHomeButton, req.mission.tutorial, EcoFarm.TutorialArrow.RotationEnum.Top, null, 0);
        }
        
        /// <summary>
        /// The setter can replace or clear the shared instance; after it is cleared, the next read
        /// creates a new manager.
        /// </summary>
        public static TutorialManager instance {
            get {
                if (_instance == null) {
                    new TutorialManager();
                }
                return _instance;
            }
            set {
                _instance = value;
            }
        }
    }
}
