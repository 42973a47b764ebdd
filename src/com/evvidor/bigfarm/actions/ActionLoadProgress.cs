/*
 * Restores a saved farm from the server when the game starts. The constructor takes the game field
 * and the library. onActionStart sends one load request, and its callback stores the response and
 * sets the phase index to 0. Until then each update returns at once. onActionUpdate then runs
 * numbered phases, each reading one section of the response into player, inventory, vehicle,
 * mission, object and other game state. After a phase it yields if the update has used 0.1 seconds
 * or more, so a large save is spread over several frames. When the phases are done, a second
 * request may fetch progress for global missions before the action finishes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using flash.events;
using com.evvidor.actions;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.@field;
using com.evvidor.bigfarm.library;
using com.evvidor.bigfarm.transport;
using com.evvidor.bigfarm.missions;
using com.evvidor.bigfarm.network;
using Array = UnityEngine.Array;

namespace com.evvidor.bigfarm.actions
{
	public class ActionLoadProgress : com.evvidor.actions.Action
	{
		/// <summary>
		/// Receives the restored field objects and is sorted once they are all added; cleared to
		/// null by onActionKilled.
		/// </summary>
		private GameField _gameField;
		private Library _library;
		/// <summary>
		/// Read in onActionStart, not in the constructor, so it refers to the player that exists
		/// when the action starts.
		/// </summary>
		private PlayerSelf _playerSelf;
		private EcoFarm.FreeOilManager _freeOilManager;
        /// <summary>
        /// Kept beyond phase 1 because phase 2 reads oil settings from it and phase 7 reads
        /// discounts, boosters and the bonus link from it; it stays null if the response had no
        /// profile.
        /// </summary>
        private JSONObject _jsonProfile;
		private JSONObject _response;
		/// <summary>
		/// Phase index: -1 means idle (waiting for the load response, or finished). Values 0 to 7
		/// name the next phase to run in onActionUpdate.
		/// </summary>
		private int _phaseIdx;

		public ActionLoadProgress(GameField gameField)
		{
			_gameField = gameField;
			_library = Library.instance;
			_response = null;
			_playerSelf = null;
            _jsonProfile = null;
            _phaseIdx = -1;
		}

		public override void onActionStart()
		{
            Debug.Log("Trying to get progress");

            // Only the request is sent here; parsing waits for onResponseLoadPacket, and the phase
            // index stays -1 meanwhile.
            BigFarmNetwork.instance.sendPacket(
                new BigFarmNetworkPacket(BigFarmNetworkPacket.METHOD_LOAD),
                new BigFarmNetwork.Callback(onResponseLoadPacket));

			_playerSelf = GameController.instance.playerSelf;
			_freeOilManager = GameController.instance.FreeOilManager;
		}

        private void onResponseLoadPacket(BigFarmNetworkPacket packet, JSONObject response)
        {
            Debug.Log("ActionLoadProgress: onResponseLoadPacket");

            _response = response;
            // Setting 0 arms onActionUpdate, which starts parsing on its next call.
            _phaseIdx = 0;
        }

		public override void onActionUpdate()
		{
			try
			{
				// No response yet, or all phases done and the global mission request pending.
				if (_phaseIdx < 0)
				{
					return;
				}

				// Start of this update's time budget: every later phase compares the current time
				// against this value and returns when 0.1 seconds have passed, leaving the phase
				// index pointing at the next phase for the following update.
				float androidTime = Time.realtimeSinceStartup;
				float androidPeriodInSeconds = 0.1f;

				// PHASE 0
				if (_phaseIdx == 0)
				{
					var jsonDailyBonuses = _response["dailybonus"];
					if (jsonDailyBonuses != null)
					{
						ParseDailyBonuses(jsonDailyBonuses);

					}

					// Phase 0 has no time check, so it always runs in the same update as phase 1.
					++_phaseIdx;
				}

				// PHASE 1
				if (_phaseIdx == 1)
				{
					#region Profile

                    _jsonProfile = _response["profile"];
                    if (_jsonProfile != null)
                    {
                        ParseProfile(_jsonProfile, _playerSelf);
                    }

					++_phaseIdx;

                    if (Time.realtimeSinceStartup - androidTime >= androidPeriodInSeconds)
                        return;

					#endregion
				}

				// PHASE 2
				if (_phaseIdx == 2)
				{
                    #region Inventory
					var jsonInventory = _response["inventory"];
					// Inventory is skipped when the profile is missing, because the oil refiller
					// setup needs profile values.
					if (jsonInventory != null && _jsonProfile != null)
					{
                        ParseInventory(jsonInventory, _jsonProfile);
					}

					++_phaseIdx;

                    if (Time.realtimeSinceStartup - androidTime >= androidPeriodInSeconds)
                        return;

                    #endregion
				}

				// PHASE 3
				if (_phaseIdx == 3)
				{
					var jsonVehicles = _response["vehicles"];
					if (jsonVehicles != null)
					{
                        ParseVehicles(jsonVehicles);
					}

					++_phaseIdx;
					
					if (Time.realtimeSinceStartup - androidTime >= androidPeriodInSeconds)
						return;
				}

				// PHASE 4
				if (_phaseIdx == 4)
				{
                    #region Missions
					var jsonMissions = _response["missions"];
                    // Called even when the section is absent; ParseMissions then passes an empty
                    // dictionary, so mission progress is always initialised.
                    ParseMissions(jsonMissions);

					++_phaseIdx;

					if (Time.realtimeSinceStartup - androidTime >= androidPeriodInSeconds)
						return;

                    #endregion
				}

				// PHASE 5
				if (_phaseIdx == 5)
				{
					var jsonFriendsActions = _response["friendsactions"];
					if (jsonFriendsActions != null)
					{
						ParseFriendsActions(jsonFriendsActions);
					}

					var timeManager = EcoFarm.Core.Singleton<EcoFarm.Core.TimeManager>.Instance;
					// A missing next_midnight value becomes 0.
					timeManager.SetTimeOfNextMidnight(EcoFarm.Core.JsonUtils.GetUInt(_response, "next_midnight", 0u));

					var jsonExtensions = _response["extensions"];
					if (jsonExtensions != null)
					{
						ParseExtensions(jsonExtensions);
					}

					++_phaseIdx;

					if (Time.realtimeSinceStartup - androidTime >= androidPeriodInSeconds)
						return;
				}

				// PHASE 6
				if (_phaseIdx == 6)
				{
					#region Objects

					var jsonObjects = _response["objects"];
					if (jsonObjects != null)
					{
						ParseObjects(jsonObjects);
					}

					++_phaseIdx;

					if (Time.realtimeSinceStartup - androidTime >= androidPeriodInSeconds)
						return;

					#endregion
				}

				// PHASE 7
				if (_phaseIdx == 7)
				{
                    #region News
					// Phase 7 has no time check and runs its parsers in sequence. Each is wrapped
					// so that a failure is rethrown with a message naming the part that failed.
					try
					{
                        var jsonNews = _response["news"];
                        ParseNews(jsonNews);
					}
					catch (Exception e)
					{
						throw new Exception("Exception while parsing news", e);
					}

					if (_jsonProfile != null)
					{
                        #region Discounts

						try
						{
                            ParseDiscounts(_jsonProfile);
						}
						catch (Exception e)
						{
							throw new Exception("Exception while parsing discounts", e);
						}

						#endregion

						#region Boosters

						try
						{
                            ParseBoosters(_jsonProfile);
						}
						catch (Exception e)
						{
							throw new Exception("Exception while parsing boosters", e);
						}
						
						#endregion

                        #region BonusLink

						try
						{
                            ParseBonusLink(_jsonProfile, _playerSelf);
						}
						catch (Exception e)
						{
							throw new Exception("Exception while parsing bonusLink", e);
						}

                        #endregion
					}

					#region PendingBonuses

					try
					{
                        var jsonPendingBonuses = _response["pendingbonuses"];
                        ParsePendingBonuses(jsonPendingBonuses, _playerSelf);
					}
					catch (Exception e)
					{
						throw new Exception("Exception while parsing pendingbonuses", e);
					}
					
					#endregion

					#region OilRefill

					try
					{
                        var jsonFreeOil = _response["free_oil"];
                        ParseFreeOil(jsonFreeOil);
					}
					catch (Exception e)
					{
						throw new Exception("Exception while parsing freeOil", e);
					}

					#endregion

					#endregion
				}

				// END PHASE
				_phaseIdx = -1;

				loadGlobalMissionsProgress();
			}
			catch (Exception e)
			{
				// Wraps any failure with the phase index at the time. Failures after the phases
				// are done, such as in loadGlobalMissionsProgress, therefore report phase -1.
				throw new Exception("Exception on load progress phase:" + _phaseIdx, e);
			}
		}

		#region Load missions global progress

		/// <summary>
		/// Requests global mission progress only when the mission manager reports active global
		/// missions with requirement ids. For example, ids 3 and 8 are sent as "3,8". With none,
		/// the action finishes at once.
		/// </summary>
		private void loadGlobalMissionsProgress()
		{
			var missionManager = com.evvidor.bigfarm.missions.MissionManager.instance;
			
			var globalMissionsWithReqIdsHaveProgress = missionManager.getActiveGlobalMissionsWithReqsIds();
			
			if (globalMissionsWithReqIdsHaveProgress.length > 0)
			{
				var packet = new BigFarmNetworkPacket(BigFarmNetworkPacket.METHOD_LOAD_GLOBAL_MISSIONS_PROGRESS);
				packet.addField(BigFarmNetworkPacket.FIELD_ADDITIONAL_PARAMS, globalMissionsWithReqIdsHaveProgress.join(","));
				BigFarmNetwork.instance.sendPacket(packet, new BigFarmNetwork.Callback(onLoadGlobalMissionsProgress));
			}
			else
			{
				finishAction();
			}
		}
		
		private void onLoadGlobalMissionsProgress(BigFarmNetworkPacket packet, JSONObject response)
		{
			// Throws if the response has no "data" field, so the action does not finish.
			var data = response["data"].ToDictionary();
			
			var missionManager = com.evvidor.bigfarm.missions.MissionManager.instance;
			missionManager.parseGlobalMissionsProgress(data);
			
			finishAction();
		}
		
		#endregion

		public override void onActionFinish()
		{
            Debug.Log("ActionLoadProgress: onActionFinish");

            // Announces 55 of 100 on the progress event while the loading bar is moved to 87
            // percent.
            BigFarm.instance.dispatchEvent(new ProgressEvent(ProgressEvent.PROGRESS, false, false, 55, 100));
            EcoFarm.Game.Facade.UserInterface.LoadingScreen.ProgressBar.goToPercent(87f);
		}

		public override void onActionKilled()
		{
			_gameField = null;
			_library = null;
		}
		
		#region parsing

		/// <summary>
		/// Fills the global daily bonus table once. Each element of the array is one step, a
		/// dictionary of item id to amount, which becomes one vector of prices pushed in order. If
		/// the table already has rows, it is left untouched and a warning is tracked.
		/// </summary>
		private void parseDailyBonusSettings(Array ar)
		{
			if (BigFarmGlobals.DAILY_BONUS_TABLE.length != 0)
			{
				com.evvidor.utils.Debug.instance.trackEvent("warning", "load", "dailyBonusAlreadyParsed", 1);
				return;
			}
			
			BigFarmGlobals.DAILY_BONUS_TABLE = new Array();
			Vector<PriceVO> bonuses;
			foreach (Dictionary<string, string> stepDictionary in ar.args)
			{
				bonuses = new Vector<PriceVO>();
				foreach (var pair in stepDictionary)
				{
					var itemId = pair.Key;
					var value = pair.Value;
					var res = Library.instance.getItemById(itemId);
					// Unknown item ids are dropped with a warning; the rest of the step is still
					// kept.
					if (res == null)
					{
						com.evvidor.utils.Debug.instance.trackEvent("warning", "load", "dailyBonusContainsError", 1);
						continue;
					}
					// Throws on a non-numeric amount, which aborts the whole load.
					var val = uint.Parse(value);
					var bonus = new PriceVO(itemId, val);
					bonuses.push(bonus);
				}
				BigFarmGlobals.DAILY_BONUS_TABLE.push(bonuses);
			}
		}
		
		/// <summary>
		/// Vehicle data is a '|'-separated record: item id, state, send time, then for trips a
		/// 1-based cargo index, destination object id, recipe id, possible results and their count.
		/// The trailing fields default to 0 or empty when absent.
		/// </summary>
		private void parseVehicle(string vehicleId, string data)
		{
			if (string.IsNullOrEmpty(data))
			{
				return;
			}
			
			var items = data.Split("|"[0]);
			
			var itemId = items[0];
			var libraryItem = _library.getItemById(itemId);
			// Records whose item is unknown or is not a car are skipped.
			if (libraryItem == null || libraryItem.carData == null)
			{
				return;
			}
			
			var vehicle = new VehicleVO(libraryItem, false);
			vehicle.setLoadedObjectId(uint.Parse(vehicleId));
			vehicle.state = int.Parse(items[1]);
			vehicle.sendTime = double.Parse(items[2]);
			
			if (vehicle.state == VehicleVO.TRIP_STARTED || vehicle.state == VehicleVO.MISSION_INITIAL_PART_STARTED || vehicle.state == VehicleVO.MISSION_FINAL_PART_STARTED)
			{
				// Converts from 1-based to 0-based: "2" gives cargo slot 1, while "0" gives -1,
				// meaning no cargo, so the recipe branch is tried instead.
				var cargoIndex = int.Parse(items[3]) - 1;

                uint destinationObjectId = items.Length >= 5 ? uint.Parse(items[4]) : 0;
				
				int recipeId = items.Length >= 6 ? int.Parse(items[5]) : 0;
				string possibleResults = items.Length >= 7 ? items[6] : string.Empty;
				int numberPossiblesResults = items.Length >= 8 ? int.Parse(items[7]) : 0;
				
				if (cargoIndex >= 0)
				{
					vehicle.SetTripWithCargoIndex(destinationObjectId, cargoIndex);
				}
				else if (recipeId > 0)
				{
					vehicle.SetTripWithRecipe(destinationObjectId, recipeId, possibleResults, numberPossiblesResults);
				}
			}
			
			// Vehicles in any state are added; only trip states get a destination set.
			EcoFarm.Game.Facade.TransportManager.AddVehicle(vehicle);
		}
		
		/// <summary>
		/// Object data is a '|'-separated record whose first field is the library item id. The
		/// remaining fields are passed to the game field, which decodes them.
		/// </summary>
		private void parseObject(string objectId, string data)
		{
			var items = Array.Split(data, "|");
			
			var itemId = items.shift() as string;

			// Bus stops whose first remaining field is from -8 to -1 are not placed on the field.
			if (itemId == "bus_stop" && int.Parse(items.args[0] as string) < 0 && int.Parse(items.args[0] as string) >= -8)
			{
				return;
			}

			var libraryItem = _library.getItemById(itemId);
			if (libraryItem == null || libraryItem.fieldData == null)
			{
				com.evvidor.utils.Debug.instance.writeLog("Wrong object on field " + objectId + " ("+ itemId +")");
				return;
			}
			
			var fieldObject = new GameFieldObject(libraryItem);
			
			_gameField.parseAndAddObject(fieldObject, uint.Parse(objectId), items, false);
			GameController.instance.onFieldObjectAdded(fieldObject);
		}

		private System.Collections.Generic.List<int> ParseExtensionPrices(System.Collections.Generic.ICollection<JSONObject> prices)
		{
			var extensionPrices = new System.Collections.Generic.List<int>(prices.Count);
			extensionPrices.AddRange(prices.Select(price => price.intValue));
			return extensionPrices;
		}

        private void ParseDailyBonuses(JSONObject jsonDailyBonuses)
        {
            JSONObject[] dayBonuses = JSONObject.GetJSONArrayFromArray(jsonDailyBonuses);
            if (dayBonuses.Length > 0)
            {
                Array bonuses = new Array();
                foreach (JSONObject dayBonusData in dayBonuses)
                {
                    bonuses.push(dayBonusData.ToDictionary());
                }
                parseDailyBonusSettings(bonuses);
            }
        }

        private void ParseProfile(JSONObject jsonProfile, PlayerSelf playerSelf)
        {
            // The first-payment bonus is enabled when payments_cnt arrives as a boolean or as the
            // string "0".
            playerSelf.firstPaymentBonusEnabled = jsonProfile["payments_cnt"].IsBool || (uint.Parse(jsonProfile["payments_cnt"].str) == 0);
            if (jsonProfile["level"].str != null) { playerSelf.level = int.Parse(jsonProfile["level"].str); }
            // Unlike the neighbouring keys, random_idx has no null check, so a profile without it
            // makes the load fail.
            RandomGenerator.instance.currentIndex = int.Parse(jsonProfile["random_idx"].str);
            if (jsonProfile["invited"].str != null) { playerSelf.invited = int.Parse(jsonProfile["invited"].str); }
            // Accepts either a JSON boolean or a number, where any value above 0 counts as true.
            if (jsonProfile["status_is_set"] != null) { playerSelf.statusIsSet = jsonProfile["status_is_set"].IsBool ? jsonProfile["status_is_set"].b : int.Parse(jsonProfile["status_is_set"].str) > 0; }
            if (jsonProfile["bonus_taked"] != null) { playerSelf.bonusTaked = jsonProfile["bonus_taked"].IsBool ? jsonProfile["bonus_taked"].b : int.Parse(jsonProfile["bonus_taked"].str) > 0; }
            if (jsonProfile["daysrunning"].str != null) { playerSelf.daysrunning = int.Parse(jsonProfile["daysrunning"].str); }
            if (jsonProfile["bonus_taked_daily"].str != null) { playerSelf.bonusTakedDaily = int.Parse(jsonProfile["bonus_taked_daily"].str); }
            if (jsonProfile["fortune_wheel_today"].str != null) { playerSelf.fortuneWheelToday = uint.Parse(jsonProfile["fortune_wheel_today"].str); }
            if (jsonProfile["friends_visited_today"].str != null) { playerSelf.numOfFriendsVisitedToday = uint.Parse(jsonProfile["friends_visited_today"].str); }
            if (jsonProfile["beauty_bonus_taked"].str != null) { playerSelf.beautyBonusTaked = uint.Parse(jsonProfile["beauty_bonus_taked"].str); }
            if (jsonProfile["earnings_max"].str != null) { playerSelf.earningsMax = uint.Parse(jsonProfile["earnings_max"].str); }
            if (jsonProfile["earnings_prev"].str != null) { playerSelf.earningsPrev = uint.Parse(jsonProfile["earnings_prev"].str); }
            if (jsonProfile["visits_today"] != null && jsonProfile["visits_today"].str != null) { playerSelf.visitsToday = uint.Parse(jsonProfile["visits_today"].str); }

            int invitedCount = (jsonProfile["invited_success"].str != null) ? int.Parse(jsonProfile["invited_success"].str) : 0;
            int invitedFromMissionStart = (jsonProfile["invited_mission_start"].str != null) ? int.Parse(jsonProfile["invited_mission_start"].str) : 0;
            int inviteBonusTaked = (jsonProfile["invited_bonus_taked"].str != null) ? int.Parse(jsonProfile["invited_bonus_taked"].str) : 0;
            uint reputation = (jsonProfile["reputation"].str != null) ? uint.Parse(jsonProfile["reputation"].str) : 0;
			
            // Stores invites made since the mission started: 7 successful invites with 3 at
            // mission start gives 4.
            playerSelf.invitedFromMissionStart = invitedCount - invitedFromMissionStart;
            playerSelf.inviteBonusTaked = inviteBonusTaked;
            playerSelf.reputation = reputation;
        }

        private void ParseInventory(JSONObject jsonInventory, JSONObject jsonProfile)
        {
            var inventory = jsonInventory.ToDictionary();
			foreach (var key in inventory.Keys)
			{
				// Every inventory entry must parse as an unsigned integer, or the load fails.
				GameController.instance.setResourceValueOnLoad(key, uint.Parse(inventory[key]));
			}

            // Read after the loop above so that the refiller starts from the oil amount just
            // loaded. Missing oil_max or oil_time become 0.
            var oilVaule = (uint)GameController.instance.getResourceValue("item_oil");
            var oilMax = EcoFarm.Core.JsonUtils.GetUInt(jsonProfile, "oil_max", 0u);
            var oilTime = EcoFarm.Core.JsonUtils.GetUInt(jsonProfile, "oil_time", 0u);
            GameController.instance.OilRefiller.initialize(oilVaule, oilMax, oilTime);
        }

        private void ParseVehicles(JSONObject jsonVehicles)
        {
            var vehicles = jsonVehicles.ToDictionary();
            if (vehicles != null)
            {
                foreach (var vehicleId in vehicles.Keys)
                {
                    parseVehicle(vehicleId, vehicles[vehicleId]);
                }
            }
        }

        private void ParseMissions(JSONObject jsonMissions)
        {
            var missions = jsonMissions == null ? null : jsonMissions.ToDictionary();
            if (missions == null)
            {
                missions = new Dictionary<string, string>();
            }

            var missionManager = com.evvidor.bigfarm.missions.MissionManager.instance;
            missionManager.loadMissionsProgress(missions);
        }

        private void ParseFriendsActions(JSONObject jsonFriendsActions)
        {
            // Each key is an object id and its value is "userId,time". The global list is
            // replaced, becoming empty when there are no keys.
            var actionsList = jsonFriendsActions.list;
            var friendIds = jsonFriendsActions.keys;
            var newFriendsActions = new System.Collections.Generic.List<FriendsAction>();
            if (friendIds != null)
            {
                foreach (var fId in friendIds)
                {
                    var actionData = jsonFriendsActions[fId].str;
                    var action = Array.Split(actionData, ",");
                    var friendsAction = new FriendsAction();
                    friendsAction.objId = fId;
                    friendsAction.userId = action.shift().ToString();
                    friendsAction.time = uint.Parse(action.shift().ToString());
                    newFriendsActions.Add(friendsAction);
                }
            }
            BigFarmGlobals.FRIEND_ACTIONS = newFriendsActions;
        }

        private void ParseExtensions(JSONObject jsonExtensions)
        {
            // The first list holds coin prices and the second holds money prices. With only one
            // list, the money prices keep their previous value.
            var extensions = jsonExtensions.list;
            if (extensions != null)
            {
                if (extensions.Count >= 1)
                {
                    BigFarmGlobals.ExtensionPricesCoins = ParseExtensionPrices(extensions[0].list);
                }
                if (extensions.Count >= 2)
                {
                    BigFarmGlobals.ExtensionPricesMoney = ParseExtensionPrices(extensions[1].list);
                }
            }
        }

        private void ParseObjects(JSONObject jsonObjects)
        {
            var objects = jsonObjects.ToDictionary();
            foreach (var objectId in objects.Keys)
            {
                parseObject(objectId, objects[objectId]);
            }
            // Sorting runs once after all objects are added, followed by a forced update.
            _gameField.sort(false);

            EcoFarm.Core.Singleton<main>.Instance.ForceUpdate();
        }

        private void ParseNews(JSONObject jsonNews)
        {
            // Missing or empty news is not an error.
            if (jsonNews == null || jsonNews.list == null)
            {
                return;
            }
            var news = JSONObject.GetJSONArrayFromArray(jsonNews);
            if (news == null || news.Length == 0)
            {
                return;
            }
            
            foreach (var newsData in news)
            {
                var newsVo = new NewsVO(newsData);
                try
                {
                    GameController.instance.newsInformer.addNews(newsVo);
                }
                catch (Exception e)
                {
                    throw new Exception("Exception while adding news", e);
                }
            }
        }

        private void ParseDiscounts(JSONObject jsonProfile)
        {
            // Discounts are ';'-separated entries, each of the form id|cost|discount|remaining
            // time|item type|item id.
            var discountsData = jsonProfile["discounts"].str;
            if (string.IsNullOrEmpty(discountsData))
            {
                return;
            }

            var discountArray = Array.Split(discountsData, ";");
            for (var d = 0; d < discountArray.length; ++d)
			{
                var items = Array.Split(discountArray.args[d] as string, "|");
                var discountId = items.shift() as string;
                var cost = int.Parse(items.shift() as string);
                var discount = int.Parse(items.shift() as string);
                var remainingTime = int.Parse(items.shift() as string);
                var itemType = items.shift() as string;
                var itemId = items.shift().ToString();

                GameController.instance.discounts.addDiscount(discountId, itemType, itemId, cost, discount, remainingTime);
			}
        }

        private void ParseBoosters(JSONObject jsonProfile)
        {
            var boostMan = GameController.instance.boostManager;
            var boosters = Library.instance.boosters;
            // Booster values are looked up as top-level profile keys named by each booster's
            // library id; boosters not present in the profile are not prepared.
            var boostersData = jsonProfile.ToDictionary();
            foreach (LibraryItem item in boosters.args)
            {
                if (boostersData.ContainsKey(item.id))
                {
                    boostMan.prepareBooster(item.id, boostersData[item.id]);
                }
            }
        }

        private void ParseBonusLink(JSONObject jsonProfile, PlayerSelf playerSelf)
        {
            if (jsonProfile["bonus_link"].str != null)
            {
                playerSelf.bonusLink = new com.evvidor.bigfarm.data.BonusLinkVO(jsonProfile["bonus_link"].str);
            }
        }

        private void ParsePendingBonuses(JSONObject jsonPendingBonuses, PlayerSelf playerSelf)
        {
            var pendingBonusesData = JSONObject.GetJSONArrayFromArray(jsonPendingBonuses);
            // The pending list is replaced only when the array converts. Each element's string
            // form is passed to PendingBonusVO.
            if (pendingBonusesData != null)
            {
                playerSelf.pendingBonuses = new Vector<PendingBonusVO>();
                foreach (var pendingBonusData in pendingBonusesData)
                {
                    playerSelf.pendingBonuses.push(new PendingBonusVO(pendingBonusData.ToString()));
                }
            }
        }

        private void ParseFreeOil(JSONObject freeOil)
        {
            // Without a free_oil section the manager is not initialised. A missing start_time or
            // duration becomes 0.
            if (freeOil == null)
            {
                return;
            }
            var refillStartTime = EcoFarm.Core.JsonUtils.GetUInt(freeOil, "start_time", 0u);
            var timeToRefill = EcoFarm.Core.JsonUtils.GetUInt(freeOil, "duration", 0u);
            _freeOilManager.Initialize(refillStartTime, timeToRefill);
        }

		#endregion
	}

}
