using System;
using System.Collections.Generic;
using System.Xml;

using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.field;
using com.evvidor.bigfarm.gui;
using com.evvidor.bigfarm.library;
using com.evvidor.bigfarm.network;
using com.evvidor.bigfarm.transport;
using com.evvidor.runtime;

using EcoFarm.Core;
using EcoFarm.Missions;

using flash.events;
using UnityEngine;

namespace com.evvidor.bigfarm.missions
{
	/// <summary>
	/// Holds every mission of the downloaded list and its state: starts the missions whose start
	/// requirements are met, routes the game's events to the requirements of the started ones,
	/// finishes, times out and skips them, keeps the server's copy of the progress up to date and
	/// tells the game through MissionManagerEvent.
	/// </summary>
	public class MissionManager : EventDispatcher, IRuntime
	{
		private static MissionManager _instance;

		public static MissionManager instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new MissionManager();
				}
				return _instance;
			}
			set
			{
				_instance = value;
			}
		}

		public Vector<Mission> missions = new Vector<Mission>();
		public Vector<Mission> missionStarted = new Vector<Mission>();
		public Vector<Mission> missionsAnnounced = new Vector<Mission>();
		public Vector<Mission> missionsTutorial = new Vector<Mission>();

		public event Action<Mission> MissionComplete;
		public event Action NewMissionsListUpdate;
		public event Action MissionsListUpdate;

		private Dictionary<string, Mission> _missionsById = new Dictionary<string, Mission>();
		private List<Mission> _newMissions = new List<Mission>();
		private List<Mission> _modified = new List<Mission>();
		// The progress string the server was last given for each mission.
		private Dictionary<string, string> _savedProgress = new Dictionary<string, string>();
		private MissionRequirementFactory _requirementFactory = new MissionRequirementFactory();
		private bool _initialized;
		private bool _stateChanged;
		// The next tutorial arrow is due once the closing message window has left the window stack.
		private bool _showNextArrow;
		private double _lastCheckTime;

		public MissionManager()
		{
		}

		#region LOADING

		/// <summary>
		/// Reads every &lt;mission&gt; child of the list's root into a new Mission.
		/// </summary>
		public void parseMissionsXML(XmlNode root)
		{
			missions = new Vector<Mission>();
			_missionsById.Clear();

			foreach (XmlNode node in root.ChildNodes)
			{
				if (node.NodeType != XmlNodeType.Element || node.LocalName != "mission")
				{
					continue;
				}
				Mission mission = new Mission().parseFromXML(node, _requirementFactory);
				missions.push(mission);
				_missionsById[mission.id] = mission;
			}

			MissionManagerEvent e = new MissionManagerEvent(MissionManagerEvent.MISSION_LIST_LOADED);
			dispatchEvent(e);
		}

		/// <summary>
		/// Takes the saved progress (mission id → progress string, as getMissionProgress writes
		/// it) and puts each mission back into its list.
		/// </summary>
		public void loadMissionsProgress(Dictionary<string, string> progress)
		{
			foreach (KeyValuePair<string, string> pair in progress)
			{
				Mission mission = getMissionById(pair.Key);
				if (mission == null || string.IsNullOrEmpty(pair.Value))
				{
					continue;
				}
				mission.loadProgress(pair.Value);
				_savedProgress[mission.id] = pair.Value;
			}

			foreach (Mission mission in missions.args)
			{
				if (mission.state == Mission.STATE_STARTED && missionStarted.indexOf(mission) < 0)
				{
					addStarted(mission);
					foreach (MissionRequirement req in mission.finishRequirements.args)
					{
						req.onMissionContinue();
					}
					dispatchMissionEvent(MissionManagerEvent.MISSION_STARTED_AT_LOAD, mission);
				}
				else if (mission.state == Mission.STATE_ANNOUNCED && missionsAnnounced.indexOf(mission) < 0)
				{
					missionsAnnounced.push(mission);
					dispatchMissionEvent(MissionManagerEvent.MISSION_ANNOUNCED_AT_LOAD, mission);
				}
				else if (mission.state == Mission.STATE_COMPLETED)
				{
					dispatchMissionEvent(MissionManagerEvent.MISSION_FINISHED_AT_LOAD, mission);
				}
			}

			dispatchEvent(new MissionManagerEvent(MissionManagerEvent.MISSIONS_INITIALIZED));
		}

		/// <summary>
		/// Called once the farm is loaded: from here on new missions start and events count.
		/// </summary>
		public void afterGameInitialized()
		{
			_initialized = true;
			refreshStartedMissions();
			checkNewMissions();
			processModified();
			if (MissionsListUpdate != null)
			{
				MissionsListUpdate();
			}
		}

		public Mission getMissionById(string id)
		{
			Mission mission;
			return id != null && _missionsById.TryGetValue(id, out mission) ? mission : null;
		}

		#endregion

		#region GLOBAL MISSIONS

		/// <summary>
		/// "missionId:reqId" for every finish requirement of the started global missions.
		/// </summary>
		public UnityEngine.Array getActiveGlobalMissionsWithReqsIds()
		{
			UnityEngine.Array result = new UnityEngine.Array();
			foreach (Mission mission in missionStarted.args)
			{
				if (mission.mission_type != Mission.MISSION_TYPE_GLOBAL)
				{
					continue;
				}
				foreach (MissionRequirement req in mission.finishRequirements.args)
				{
					result.push(mission.id + ":" + req.reqId);
				}
			}
			return result;
		}

		/// <summary>
		/// Sets the players' common counts: keys are "missionId:reqId", values the counts.
		/// </summary>
		public void parseGlobalMissionsProgress(Dictionary<string, string> data)
		{
			foreach (KeyValuePair<string, string> pair in data)
			{
				string[] ids = pair.Key.Split(':');
				Mission mission = ids.Length == 2 ? getMissionById(ids[0]) : null;
				if (mission == null || !mission.requirementsById.args.ContainsKey(ids[1]))
				{
					continue;
				}
				MissionRequirement req = mission.requirementsById.args[ids[1]] as MissionRequirement;
				req.cntGlobal = uint.Parse(pair.Value);
				markMissionModified(mission);
			}
		}

		#endregion

		#region STATE

		public bool tutorialComplete
		{
			get
			{
				foreach (Mission mission in missions.args)
				{
					if (mission.tutorial && mission.state != Mission.STATE_COMPLETED)
					{
						return false;
					}
				}
				return true;
			}
		}

		public bool isMissionCompleted(string id)
		{
			Mission mission = getMissionById(id);
			return mission != null && mission.state == Mission.STATE_COMPLETED;
		}

		public int NewMissionsCount
		{
			get { return _newMissions.Count; }
		}

		/// <summary>
		/// Started missions in the list whose every finish requirement is met.
		/// </summary>
		public int ReadyToFinishCount
		{
			get
			{
				int count = 0;
				foreach (Mission mission in missionStarted.args)
				{
					if (!mission.hideIcon && mission.checkFinishRequirements())
					{
						count++;
					}
				}
				return count;
			}
		}

		public void ClearNewMissionsList()
		{
			_newMissions.Clear();
			if (NewMissionsListUpdate != null)
			{
				NewMissionsListUpdate();
			}
		}

		public double getMissionTimeLeft(Mission mission)
		{
			double end = mission.timeout > 0 ? mission.startTime + mission.timeout : mission.action_date_timeout;
			return Math.Max(0, end - now);
		}

		public double getMissionTimeLeftBeforeTimeout(Mission mission)
		{
			return Math.Max(0, mission.action_date_timeout - now);
		}

		/// <summary>
		/// The progress string the server keeps for the mission: the state word, the times, then
		/// the mission's own entries (the form Mission.loadProgress reads).
		/// </summary>
		public string getMissionProgress(Mission mission)
		{
			string body = mission.serializeProgress();
			string head;
			switch (mission.state)
			{
				case Mission.STATE_STARTED:
					head = "active|" + (long)mission.startTime;
					break;
				case Mission.STATE_COMPLETED:
					return "complete|" + (long)mission.startTime + "|" + (long)mission.finishTime;
				case Mission.STATE_TIMEOUT:
					return "timeout";
				case Mission.STATE_ANNOUNCED:
					return "announced";
				default:
					head = "new";
					break;
			}
			return string.IsNullOrEmpty(body) ? head : head + "|" + body;
		}

		/// <summary>
		/// True while a started mission still needs more than one of this object placed, so the
		/// shop keeps it in hand after each placement.
		/// </summary>
		public bool serialPurchaseHelper(LibraryItem libraryItem)
		{
			foreach (Mission mission in missionStarted.args)
			{
				foreach (MissionRequirement req in mission.finishRequirements.args)
				{
					MissionRequirementPlaceObject place = req as MissionRequirementPlaceObject;
					if (place != null && !(place is MissionRequirementHavePlacedObject) && !place.isFulfilled()
						&& place.isItemSuitable(libraryItem.id) && place.cntNeeded - place.cnt > 1)
					{
						return true;
					}
				}
			}
			return false;
		}

		#endregion

		#region MISSION LIFE

		private void startMission(Mission mission)
		{
			if (mission.state == Mission.STATE_ANNOUNCED)
			{
				missionsAnnounced.deleteEntry(mission);
			}
			mission.state = Mission.STATE_STARTED;
			mission.startTime = now;
			addStarted(mission);
			mission.onMissionStarted();

			if (!mission.hideIcon)
			{
				_newMissions.Add(mission);
				if (NewMissionsListUpdate != null)
				{
					NewMissionsListUpdate();
				}
			}

			sendMissionPacket(BigFarmNetworkPacket.METHOD_MISSION_STARTED, mission);
			dispatchMissionEvent(MissionManagerEvent.MISSION_STARTED, mission);
			markMissionModified(mission);
			if (MissionsListUpdate != null)
			{
				MissionsListUpdate();
			}
		}

		private void announceMission(Mission mission)
		{
			mission.state = Mission.STATE_ANNOUNCED;
			missionsAnnounced.push(mission);
			sendMissionPacket(BigFarmNetworkPacket.METHOD_MISSION_ANNOUNCED, mission);
			dispatchMissionEvent(MissionManagerEvent.MISSION_ANNOUNCED, mission);
			if (MissionsListUpdate != null)
			{
				MissionsListUpdate();
			}
		}

		/// <summary>
		/// Ends a started mission. skipped: the skip packet goes instead of the progress one;
		/// silent: no MISSION_FINISHED event (so no completion window).
		/// </summary>
		public void setMissionCompleted(Mission mission, bool skipped, bool silent)
		{
			if (mission.state == Mission.STATE_COMPLETED)
			{
				return;
			}
			removeStarted(mission);
			mission.state = Mission.STATE_COMPLETED;
			mission.finishTime = now;
			mission.onMissionFinished();
			if (mission.tutorial)
			{
				// A tutorial mission's arrow goes with it; a next tutorial mission shows its own.
				TutorialManager.instance.abortCurrentTutorialEvents();
			}

			// mission_completed goes from GameController.OnMissionFinished, once the reward is taken.
			sendMissionPacket(skipped ? BigFarmNetworkPacket.METHOD_MISSION_SKIP : BigFarmNetworkPacket.METHOD_UPDATE_MISSION_PROGRESS, mission);
			if (!silent)
			{
				dispatchMissionEvent(MissionManagerEvent.MISSION_FINISHED, mission);
			}
			if (MissionComplete != null)
			{
				MissionComplete(mission);
			}
			if (MissionsListUpdate != null)
			{
				MissionsListUpdate();
			}
			_stateChanged = true;
		}

		private void setMissionTimeout(Mission mission)
		{
			removeStarted(mission);
			missionsAnnounced.deleteEntry(mission);
			mission.state = Mission.STATE_TIMEOUT;
			sendMissionPacket(BigFarmNetworkPacket.METHOD_MISSION_TIMEOUT, mission);
			dispatchMissionEvent(MissionManagerEvent.MISSION_TIMEOUT, mission);
			if (MissionsListUpdate != null)
			{
				MissionsListUpdate();
			}
			_stateChanged = true;
		}

		/// <summary>
		/// Finishes the mission at once for its skip price in real money; without the money the
		/// bank opens and nothing changes.
		/// </summary>
		public bool skipMission(Mission mission)
		{
			if (!mission.canSkip)
			{
				return false;
			}
			int cost = mission.skipCost;
			if (cost > 0)
			{
				if (GameController.instance.getResourceValue("item_money") < cost)
				{
					BigFarmGUI.instance.openBankWindow(true, "item_money", false);
					return false;
				}
				GameController.instance.modifyResourceValue("item_money", -cost);
			}
			foreach (MissionRequirement req in mission.finishRequirements.args)
			{
				req.skipped = true;
			}
			setMissionCompleted(mission, true, false);
			return true;
		}

		/// <summary>
		/// Called by a requirement once its skip is paid.
		/// </summary>
		public void onRequirementSkip(MissionRequirement req)
		{
			req.skipped = true;
			BigFarmNetworkPacket packet = new BigFarmNetworkPacket(BigFarmNetworkPacket.METHOD_MISSION_SKIP_REQ);
			packet.addField(BigFarmNetworkPacket.FIELD_MISSION_ID, req.mission.id);
			packet.addField(BigFarmNetworkPacket.FIELD_MISSION_REQUIREMENT_ID, req.reqId);
			BigFarmNetwork.instance.sendPacket(packet);
			markMissionModified(req.mission);
		}

		public void markMissionModified(Mission mission)
		{
			if (mission == null)
			{
				return;
			}
			mission.rtModified = true;
			if (!_modified.Contains(mission))
			{
				_modified.Add(mission);
			}
		}

		/// <summary>
		/// Called by a counting requirement after it moved by delta. A global mission's count is
		/// the players' common one: the delta goes to the server and onto the common count.
		/// </summary>
		public void onRequirementProgress(MissionRequirement req, int delta)
		{
			Mission mission = req.mission;
			if (mission != null && mission.mission_type == Mission.MISSION_TYPE_GLOBAL && !req.isStart)
			{
				req.cntGlobal += (uint)delta;
				BigFarmNetworkPacket packet = new BigFarmNetworkPacket(BigFarmNetworkPacket.METHOD_UPDATE_GLOBAL_MISSION_PROGRESS);
				packet.addField(BigFarmNetworkPacket.FIELD_MISSION_ID, mission.id);
				packet.addField(BigFarmNetworkPacket.FIELD_MISSION_REQUIREMENT_ID, req.reqId);
				packet.addField(BigFarmNetworkPacket.FIELD_QTY, delta);
				BigFarmNetwork.instance.sendPacket(packet);
			}
			markMissionModified(mission);
		}

		/// <summary>
		/// Shows the mission's messages for the moment "at" in order; false when it has none.
		/// </summary>
		public bool showMissionMessages(Mission mission, string at, bool child)
		{
			Vector<Message> list = mission.messages.ContainsKey(at) ? mission.messages[at] as Vector<Message> : null;
			if (list == null || list.length == 0)
			{
				return false;
			}
			foreach (Message msg in list.args)
			{
				if (!string.IsNullOrEmpty(msg.comix_url))
				{
					EcoFarm.Game.Facade.UserInterface.ShowComixWindow(msg.comix_url, msg.message);
				}
				else
				{
					mission.messagesQueueLength++;
					EcoFarm.Game.Facade.UserInterface.ShowMessageWindow(mission.title, msg.message, msg.npc, child, () => onMessageClosed(mission));
				}
			}
			return true;
		}

		private void onMessageClosed(Mission mission)
		{
			mission.messagesQueueLength--;
			if (mission.messagesQueueLength <= 0 && mission.tutorial && mission.state == Mission.STATE_STARTED)
			{
				_showNextArrow = true;
			}
		}

		/// <summary>
		/// The extra items the started missions' generators give for this event and item.
		/// </summary>
		public List<PriceVO> processGeneratorsByType(string when, string itemId)
		{
			List<PriceVO> result = new List<PriceVO>();
			foreach (Mission mission in missionStarted.args.ToArray())
			{
				if (mission.generators == null)
				{
					continue;
				}
				foreach (MissionObjectGenerator gen in mission.generators.args)
				{
					if (gen.when != when || !generatorFilterMatches(gen, itemId))
					{
						continue;
					}
					if (UnityEngine.Random.Range(0, 100) >= gen.chance)
					{
						continue;
					}
					result.Add(new PriceVO(gen.itemId, (uint)gen.quantity));
					BigFarmNetworkPacket packet = new BigFarmNetworkPacket(BigFarmNetworkPacket.METHOD_MISSION_GENERATE_OBJECT);
					packet.addField(BigFarmNetworkPacket.FIELD_MISSION_ID, mission.id);
					packet.addField(BigFarmNetworkPacket.FIELD_MISSION_GENERATOR_ID, gen.id);
					BigFarmNetwork.instance.sendPacket(packet);
				}
			}
			return result;
		}

		private bool generatorFilterMatches(MissionObjectGenerator gen, string itemId)
		{
			if (gen.filter == null)
			{
				return true;
			}
			foreach (object entry in gen.filter.args)
			{
				string f = entry as string;
				if (f == itemId)
				{
					return true;
				}
				if (f != null && f.StartsWith(MissionObjectGenerator.FILTER_SMARTGROUP_PREFIX))
				{
					LibraryItem li = Library.instance.getItemById(itemId);
					if (li != null && li.tags != null && li.tags.indexOf(f.Substring(MissionObjectGenerator.FILTER_SMARTGROUP_PREFIX.Length)) >= 0)
					{
						return true;
					}
				}
			}
			return false;
		}

		#endregion

		#region GAME EVENTS

		public void onHarvest(GameFieldObject gameFieldObject)
		{
			forEachRequirement<MissionRequirementHarvest>(r => r.addProgress(gameFieldObject));
		}

		public void onCollectBonus(GameFieldObject gameFieldObject)
		{
			forEachRequirement<MissionRequirementCollectBonus>(r => r.addProgress(gameFieldObject));
		}

		public void onProductionComplete(string itemId, long count)
		{
			forEachRequirement<MissionRequirementProduce>(r => r.addProgress(itemId, (int)count));
		}

		public void onNeighborCollectItem(string itemId, int count)
		{
			forEachRequirement<MissionRequirementNeighborCollectItem>(r => r.addProgress(itemId, count));
		}

		public void onItemsChangedDelta(string itemId, int delta)
		{
			forEachRequirement<MissionRequirementCollectItems>(r => r.onItemsChangedDelta(itemId, delta));
			forEachRequirement<MissionRequirementSpendCoins>(r => r.onItemsChangedDelta(itemId, delta));
		}

		public void onVehicleSend(VehicleVO vehicle)
		{
			forEachRequirement<MissionRequirementSendVehicle>(r => { if (!r.addProgress(vehicle.libraryItem.id, 1)) r.addProgress(vehicle.MainCargoLibraryItemId, 1); });
		}

		public void onSpeedUpTrip(string cargoItemId)
		{
			forEachRequirement<MissionRequirementSpeedUpTrip>(r => r.addProgress(cargoItemId, 1));
		}

		public void onCollectRevenue(VehicleVO vehicle, CargoVO cargo)
		{
			forEachRequirement<MissionRequirementCollectRevenue>(r => { if (!r.addProgress(vehicle.libraryItem.id, 1)) r.addProgress(vehicle.MainCargoLibraryItemId, 1); });
		}

		public void onCollectRevenueGuest(VehicleVO vehicle, PriceVO product)
		{
			forEachRequirement<MissionRequirementCollectRevenueGuest>(r => r.addProgress(product.item, (int)product.cnt));
		}

		public void onSendGift(LibraryItem libraryItem)
		{
			forEachRequirement<MissionRequirementSendGift>(r => r.addProgress(libraryItem.id, 1));
		}

		public void onSellCollection(LibraryItem collection)
		{
			forEachRequirement<MissionRequirementSellCollection>(r => r.addProgress(collection.id, 1));
		}

		public void onPlaceObject(GameFieldObject gameFieldObject)
		{
			forEachRequirement<MissionRequirementPlaceObject>(r => { if (!(r is MissionRequirementHavePlacedObject)) r.addProgress(gameFieldObject); });
			// At once: the tutorial's next arrow is chosen right after the placement.
			refreshStartedMissions();
			_stateChanged = true;
		}

		public void onFinishBuilding(GameFieldObject gameFieldObject)
		{
			forEachRequirement<MissionRequirementFinishBuilding>(r => r.addProgress(gameFieldObject));
			_stateChanged = true;
		}

		public void onDestroyObject(GameFieldObject gameFieldObject)
		{
			forEachRequirement<MissionRequirementDestroyObject>(r => r.addProgress(gameFieldObject));
			_stateChanged = true;
		}

		public void onGrowComplete(GameFieldObject gameFieldObject)
		{
			forEachRequirement<MissionRequirementGrowComplete>(r => r.addProgress(gameFieldObject));
		}

		public void onWithered(GameFieldObject gameFieldObject)
		{
			forEachRequirement<MissionRequirementWithered>(r => r.addProgress(gameFieldObject));
		}

		public void onBuyVehicle(LibraryItem libraryItem)
		{
			forEachRequirement<MissionRequirementBuyVehicle>(r => { if (!(r is MissionRequirementHaveVehicle)) r.addProgress(libraryItem.id, 1); });
			_stateChanged = true;
		}

		public void onLevelChanged()
		{
			_stateChanged = true;
		}

		public void onPopulationChanged()
		{
			_stateChanged = true;
		}

		public void onEnergyChanged()
		{
			_stateChanged = true;
		}

		#endregion

		#region RUNTIME

		public void update(FEvent e = null)
		{
			if (!_initialized)
			{
				return;
			}
			processModified();
			if (_showNextArrow)
			{
				_showNextArrow = false;
				TutorialManager.instance.showNextTutorialArrow();
			}
			double time = now;
			if (_stateChanged || time - _lastCheckTime >= 1)
			{
				_stateChanged = false;
				_lastCheckTime = time;
				refreshStartedMissions();
				checkTimeouts();
				checkNewMissions();
				processModified();
			}
		}

		public void fixedUpdate(FEvent e = null)
		{
		}

		public void onGUI(FEvent e = null)
		{
		}

		#endregion

		#region INNER

		private double now
		{
			get { return Math.Floor(Singleton<TimeManager>.Instance.UnixTime); }
		}

		private void addStarted(Mission mission)
		{
			missionStarted.push(mission);
			if (mission.tutorial)
			{
				missionsTutorial.push(mission);
			}
			foreach (MissionRequirement req in mission.finishRequirements.args)
			{
				req.onRegister();
			}
		}

		private void removeStarted(Mission mission)
		{
			if (missionStarted.indexOf(mission) < 0)
			{
				return;
			}
			missionStarted.deleteEntry(mission);
			missionsTutorial.deleteEntry(mission);
			_newMissions.Remove(mission);
			_modified.Remove(mission);
			foreach (MissionRequirement req in mission.finishRequirements.args)
			{
				req.onUnregister();
			}
		}

		private void forEachRequirement<T>(Action<T> action) where T : MissionRequirement
		{
			foreach (Mission mission in missionStarted.args.ToArray())
			{
				foreach (MissionRequirement req in mission.finishRequirements.args)
				{
					if (req is T)
					{
						action((T)req);
					}
				}
			}
		}

		/// <summary>
		/// Brings a requirement that follows the game's state (level, population, owned objects,
		/// finished missions, dates ...) up to date; counting requirements keep their count.
		/// </summary>
		private void refreshRequirement(MissionRequirement req)
		{
			uint before = req.cnt;
			if (req is MissionRequirementGameStart)
			{
				req.cnt = (uint)req.cntNeeded;
			}
			else if (req is MissionRequirementMissionComplete)
			{
				req.cnt = isMissionCompleted(((MissionRequirementMissionComplete)req).id) ? (uint)req.cntNeeded : 0;
			}
			else if (req is MissionRequirementOnDate)
			{
				req.cnt = now >= ((MissionRequirementOnDate)req).time ? (uint)req.cntNeeded : 0;
			}
			else if (req is MissionRequirementNeedFinishBuildingItem)
			{
				// Read before the start only: each update picks the mission's bonus item anew.
				if (req.mission.state != Mission.STATE_STARTED)
				{
					((MissionRequirementNeedFinishBuildingItem)req).Update(GameController.instance.finishBuildingHelper.GetNeededItems());
				}
			}
			else
			{
				req.onMissionContinue();
			}
			if (req.cnt != before && req.mission != null && req.mission.state == Mission.STATE_STARTED)
			{
				markMissionModified(req.mission);
			}
		}

		private void refreshStartedMissions()
		{
			foreach (Mission mission in missionStarted.args.ToArray())
			{
				foreach (MissionRequirement req in mission.finishRequirements.args)
				{
					if (!req.skipped)
					{
						refreshRequirement(req);
					}
				}
			}
		}

		/// <summary>
		/// A random mission takes part only when it is of the player's variant (chosen from the
		/// player's id), or of none.
		/// </summary>
		private bool isMissionAvailable(Mission mission)
		{
			if (mission.RandomType == MissionRandomType.NotRandom || mission.RandomType == MissionRandomType.Normal)
			{
				return true;
			}
			return mission.RandomType == playerRandomType;
		}

		private MissionRandomType playerRandomType
		{
			get
			{
				string uid = BigFarmNetwork.VIEWER_ID;
				int hash = 0;
				foreach (char c in uid ?? string.Empty)
				{
					hash = (hash * 31 + c) & 0x7fffffff;
				}
				return MissionRandomType.SuffixA + hash % 4;
			}
		}

		/// <summary>
		/// Announces the missions whose announcement date came and starts the ones whose start
		/// requirements are met (and whose start date came).
		/// </summary>
		private void checkNewMissions()
		{
			double time = now;
			foreach (Mission mission in missions.args.ToArray())
			{
				if (mission.state != Mission.STATE_NOT_STARTED && mission.state != Mission.STATE_ANNOUNCED)
				{
					continue;
				}
				if (!isMissionAvailable(mission))
				{
					continue;
				}
				if (mission.action_date_finish > 0 && time >= mission.action_date_finish)
				{
					continue;
				}
				if (mission.action_date_start > 0 && time < mission.action_date_start)
				{
					if (mission.state == Mission.STATE_NOT_STARTED && mission.action_date_announcement > 0 && time >= mission.action_date_announcement)
					{
						announceMission(mission);
					}
					continue;
				}
				if (mission.action_date_announcement > 0 && mission.action_date_start == 0 && mission.action_date_timeout > 0 && mission.finishRequirements.length == 0)
				{
					// A bare announcement: shown until its timeout, never started.
					if (mission.state == Mission.STATE_NOT_STARTED && time >= mission.action_date_announcement)
					{
						announceMission(mission);
					}
					continue;
				}
				foreach (MissionRequirement req in mission.startRequirements.args)
				{
					refreshRequirement(req);
				}
				if (mission.checkStartRequirements())
				{
					startMission(mission);
				}
			}
		}

		private void checkTimeouts()
		{
			double time = now;
			foreach (Mission mission in missionStarted.args.ToArray())
			{
				if (mission.hasTimeout && getMissionTimeLeft(mission) <= 0)
				{
					setMissionTimeout(mission);
				}
			}
			foreach (Mission mission in missionsAnnounced.args.ToArray())
			{
				if (mission.action_date_timeout > 0 && time >= mission.action_date_timeout)
				{
					mission.flagTimeoutWithoutLaunch = true;
					setMissionTimeout(mission);
				}
			}
		}

		/// <summary>
		/// For each mission whose requirements moved: saves the new progress, tells the game, and
		/// finishes a fulfilled mission that has no icon to click.
		/// </summary>
		private void processModified()
		{
			if (_modified.Count == 0)
			{
				return;
			}
			Mission[] list = _modified.ToArray();
			_modified.Clear();
			foreach (Mission mission in list)
			{
				mission.rtModified = false;
				if (mission.state != Mission.STATE_STARTED)
				{
					continue;
				}
				bool changed = saveProgress(mission);
				bool newlyFulfilled = false;
				while (mission.checkProgress())
				{
					newlyFulfilled = true;
				}
				if (changed || newlyFulfilled)
				{
					dispatchMissionEvent(MissionManagerEvent.MISSION_PROGRESS, mission);
					if (MissionsListUpdate != null)
					{
						MissionsListUpdate();
					}
				}
				if (mission.hideIcon && mission.checkFinishRequirements())
				{
					setMissionCompleted(mission, false, false);
				}
				else if (newlyFulfilled && mission.tutorial && _initialized)
				{
					TutorialManager.instance.showNextTutorialArrow();
				}
			}
		}

		/// <summary>
		/// Sends the mission's progress when it differs from what the server was last given.
		/// </summary>
		private bool saveProgress(Mission mission)
		{
			string progress = getMissionProgress(mission);
			string saved;
			if (_savedProgress.TryGetValue(mission.id, out saved) && saved == progress)
			{
				return false;
			}
			mission.rtModifiedServer = true;
			sendMissionPacket(BigFarmNetworkPacket.METHOD_UPDATE_MISSION_PROGRESS, mission, progress);
			return true;
		}

		/// <summary>
		/// A change of the mission's state, sent with its progress string as the server keeps it
		/// (the given one, or else the mission's current one).
		/// </summary>
		private void sendMissionPacket(string method, Mission mission, string progress = null)
		{
			if (progress == null)
			{
				progress = getMissionProgress(mission);
			}
			_savedProgress[mission.id] = progress;
			BigFarmNetworkPacket packet = new BigFarmNetworkPacket(method);
			packet.addField(BigFarmNetworkPacket.FIELD_MISSION_ID, mission.id);
			packet.addField(BigFarmNetworkPacket.FIELD_MISSION_REQUIREMENTS, progress);
			BigFarmNetwork.instance.sendPacket(packet);
		}

		private void dispatchMissionEvent(string type, Mission mission)
		{
			MissionManagerEvent e = new MissionManagerEvent(type);
			e.mission = mission;
			dispatchEvent(e);
		}

		#endregion
	}
}
