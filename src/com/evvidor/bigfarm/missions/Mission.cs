/*
 * Holds one mission's definition, read from XML, together with one player's progress on it.
 * parseFromXML fills the fields and sends each requirement through addStartRequirement or
 * addFinishRequirement, which also index it in requirementsById. loadProgress must run after that,
 * because it matches the entries of a pipe-separated progress string through that index;
 * serializeProgress writes entries back for the current state. The check and query methods walk
 * the finish list in order. payload keeps the "bonus" and "skipped" entries across that round
 * trip, and TotalBonus reads them.
 */
using System.Collections.Generic;
using System.Xml;

using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.library;
using com.evvidor.social;
using com.evvidor.utils;

using EcoFarm.Core;
using EcoFarm.Missions;

using flash.utils;
using UnityEngine;
using Debug = flash.utils.Logger;

namespace com.evvidor.bigfarm.missions
{
	public class Mission
	{
		/// <summary>
		/// Holds one of the MISSION_TYPE constants below; parseFromXML replaces the default with
		/// the mission_type attribute.
		/// </summary>
		public int mission_type = 1;
		public const int MISSION_TYPE_DEFAULT = 1;
		public const int MISSION_TYPE_ACTION_EXCHNAGE = 2;
        public const int MISSION_TYPE_GLOBAL = 3;
		
		/// <summary>
		/// Third '='-separated field of a requirement entry: serializeProgress appends it for
		/// skipped requirements and parseRequirementsProgress sets skipped when it reads it.
		/// </summary>
		public const string MISSION_REQUIREMENT_SKIP_FLAG = "skip";
    	
    	public EcoFarm.Missions.MissionRandomType RandomType { get; private set; }
		
    	/// <summary>
    	/// True for any RandomType other than NotRandom; the constructor sets NotRandom and only
    	/// parseFromXML changes it.
    	/// </summary>
    	public bool IsRandom { get { return RandomType != EcoFarm.Missions.MissionRandomType.NotRandom; } }
		
		public bool rtModified = false;
		public bool rtModifiedServer = false;

		public string id;
		
		public double startTime = 0;
		public double finishTime = 0;
		
		/// <summary>
		/// The "bonus" and "skipped" entries kept verbatim from the last parsed progress, joined
		/// with '|'; null when there were none.
		/// </summary>
		public string payload;
		
		private int _skipCost;
		
		public bool tutorial = false;
		
		private string _description;
		
		private string _shareText;
		
		/// <summary>
		/// Every start and finish requirement keyed by reqId, so ids must be unique across both
		/// lists; progress parsing finds an entry's requirement here.
		/// </summary>
		public Dictionary requirementsById;
		public Vector<MissionRequirement> startRequirements;
		public Vector<MissionRequirement> finishRequirements;
		public System.Collections.Generic.Dictionary<string, object> messages;
		
		public List<PriceVO> TotalBonus
		{
			get
			{
				// A new list is built on each read: the XML bonus prices first, then one price per
				// known "bonus=id[=count]" payload piece. Example: payload
				// "bonus=corn=3|skipped=x|bonus=egg" adds corn x3 and egg x1 if the Library has
				// both ids.
				List<PriceVO> result = new List<PriceVO>();

				if(bonus != null)
				{
					result.AddRange(bonus.args);
				}

				if(payload != null)
				{
					List<PriceVO> bonusList = new List<PriceVO>();
					string[] payloadPieces = payload.Split('|');
					foreach(string piece in payloadPieces)
					{
						string[] parts = piece.Split('=');
						// Pieces with another key or without an id are ignored; a missing count
						// means 1, and a non-numeric count makes int.Parse throw.
						if(parts[0] != "bonus" || parts.Length < 2)
							continue;
						LibraryItem li = Library.instance.getItemById(parts[1]);
						if(li == null)
							continue;
						bonusList.Add(new PriceVO(parts[1], parts.Length < 3 ? 1 : (uint)int.Parse(parts[2])));
					}

					if(bonusList.Count > 0)
					{
						result.AddRange(bonusList);
					}
				}

				return result;
			}
		}
		
		public Vector<PriceVO> bonus;
		
		public Vector<MissionObjectGenerator> generators;
		
		/// <summary>
		/// Holds one of the STATE_ constants; loadProgress sets it and serializeProgress branches
		/// on it.
		/// </summary>
		public int state = 0;
		
		public const int STATE_NOT_STARTED = 0;
		public const int STATE_STARTED = 1;
		public const int STATE_COMPLETED = 2;
		public const int STATE_TIMEOUT = 3;
		public const int STATE_ANNOUNCED = 4;
		
		public bool UserGotIntoMissionThisSession = false;
		
		public string action_object;
		public double action_date_announcement = 0;
		public double action_date_start = 0;
		public double action_date_finish = 0;
		public double action_date_timeout = 0;
		
		public bool action_started = false;
		
		public Mission()
		{
			state = STATE_NOT_STARTED;
			requirementsById = new Dictionary(false);
			startRequirements = new Vector<MissionRequirement>(new MissionRequirement[]{});
			finishRequirements = new Vector<MissionRequirement>(new MissionRequirement[]{});
			messages = new System.Collections.Generic.Dictionary<string, object>();

			hideMissionComplete = false;

			promo = false;

			RandomType = EcoFarm.Missions.MissionRandomType.NotRandom;
		}
		
		/// <summary>
		/// Either the relative timeout or an absolute action timeout date counts.
		/// </summary>
		public bool hasTimeout { get { return timeout > 0 || action_date_timeout > 0; } }
		
		public int messagesQueueLength = 0;

		public bool hideMissionComplete = false;
		public bool hideIcon = false;
		public string npc = null;

		/// <summary>
		/// A skip_cost of -1 also allows skipping, and skipCost clamps it to 0: -1 gives canSkip
		/// true and cost 0, while 0 gives canSkip false.
		/// </summary>
		public bool canSkip { get { return _skipCost > 0 || _skipCost == -1; } }
		public int skipCost { get { return Mathf.Max(0,_skipCost); } }
		public string description 
		{
			get
			{
				if(_description != null)
				{
					// The converted text is stored back into _description, so each later read
					// converts the output of the previous one.
					_description = Utils.convertVariabilityText(_description, startTime, "#");
				}

				return _description;
			}
		}
		public string shareText
		{
			get
			{
				string ret = _shareText;
				// Without a share_text node, a random TXT_SHARE_MISSION entry is used with the
				// title put in place of "{1}", so two reads can differ.
				if(ret == null || ret.Length == 0)
				{
					ret = BigFarmTexts.TXT_SHARE_MISSION.args[(int)Mathf.Floor(UnityEngine.Random.value * BigFarmTexts.TXT_SHARE_MISSION.length)];
					ret = ret.Replace("{1}", title);
				}
				return ret;
			}
		}
		
		public string icon_url;
		public string title;
		public double timeout = 0;
		public bool flagTimeoutWithoutLaunch = false;
    	
		/// <summary>
		/// The first piece names the state; "active" is followed by startTime, "complete" by
		/// startTime then finishTime, and the rest are requirement entries. Example:
		/// "active|1500|r1=4|bonus=corn" gives STATE_STARTED, startTime 1500, r1 count 4, payload
		/// "bonus=corn". "timeout" and "announced" ignore the rest, and an unknown word leaves
		/// state unchanged.
		/// </summary>
		public void loadProgress(string progressStr)
		{
			Debug.Instance.LogNotCompleteFunction();
			var progressItems = progressStr.Split('|');
						 
			Array progressData = new Array(progressItems);
			string currentState = progressData.shift() as string;
			switch(currentState)
			{
				case "new":
					state = STATE_NOT_STARTED;
					parseRequirementsProgress(progressData);
					break;
				case "active":
					state = STATE_STARTED;
					if(progressData.length>0)
					{
						startTime = double.Parse(progressData.shift() as string);
					}
					parseRequirementsProgress(progressData);
					break;
				case "complete":
					state = STATE_COMPLETED;
					if(progressData.length>0)
					{
						startTime = double.Parse(progressData.shift() as string);
					}
					if(progressData.length>0)
					{
						finishTime = double.Parse(progressData.shift() as string);
					}
					parseRequirementsProgress(progressData);
					break;
				case "timeout":
					state = STATE_TIMEOUT;
					break;
				case "announced":
					state = STATE_ANNOUNCED;
					break;
			}
		}
		
        /// <summary>
        /// Only requirement entries are written. A not-started mission gives id=count for each
        /// start requirement. A started one gives each finish requirement, plus "=skip" when it was
        /// skipped, then the exchange counts and the kept payload. Any other state gives no
        /// entries.
        /// </summary>
        public string serializeProgress()
		{
			Array progressArray = new Array();
			switch(state)
			{
				case STATE_NOT_STARTED:
					foreach(MissionRequirement req in startRequirements.args)
					{
						progressArray.push(req.reqId + "=" + req.cnt);
					}
					break;
				case STATE_STARTED:
					foreach(MissionRequirement req in finishRequirements.args)
					{
						string reqProg = req.reqId + "=" + req.cnt;
						if(req.skipped)
							reqProg += "=skip";
						progressArray.push(reqProg);
					}
                    if (mission_type == MISSION_TYPE_ACTION_EXCHNAGE)
                    {
                        // For trade events, each item in action_object's alternate-price list with
                        // a non-zero exchangedTimes adds id=times; loading adds these back to the
                        // items.
                        var itemsWithAlterPrices = !Library.instance.itemsWithAlterPrices.args.ContainsKey(action_object)
                            ? new Vector<LibraryItem>(new LibraryItem[]{})
                            : (Library.instance.itemsWithAlterPrices.args[action_object] as Vector<LibraryItem>);
                        foreach (var item in itemsWithAlterPrices.args)
                            if (item.exchangedTimes > 0) progressArray.push(item.id + "=" + item.exchangedTimes);
                    }
					if(payload != null)
					{
						progressArray.push(payload);
					}
					break;
				case STATE_COMPLETED:
					break;
			}
			Debug.Instance.LogNotCompleteFunction();
            return progressArray.join("|");
		}
		
		/// <summary>
		/// Consumes the remaining entries. "bonus" and "skipped" entries replace payload, which
		/// becomes null if none appear. Other entries are id=count[=skip]: a known requirement gets
		/// its count, and its skipped flag is only ever set here, never cleared. An unknown id on a
		/// trade event is read as an item's exchange count, and anything else is dropped.
		/// uint.Parse throws on a non-numeric count.
		/// </summary>
		private void parseRequirementsProgress(Array arr)
		{
			var listPayload = new System.Collections.Generic.List<string>();
			
			for(int i=0;i<arr.length;i++)
			{
				string pline = arr.args[i] as string;
				Array pparts = new Array(pline.Split('='));
				if(pparts.length>0)
				{
					if((string)pparts.args[0] == "bonus" || (string)pparts.args[0] == "skipped")
					{
						listPayload.Add(pline);
					}
					else
					{
						string prid = pparts.shift() as string;
						MissionRequirement req = null;
						if(requirementsById.args.ContainsKey(prid))
						{
							req = requirementsById.args[prid] as MissionRequirement;
						}
						
						if(req != null)
						{
							if(pparts.length>0)
							{
								req.cnt = uint.Parse(pparts.shift() as string);
							}
							if(pparts.length>0)
							{
								string s = pparts.shift() as string;
								if(s == MISSION_REQUIREMENT_SKIP_FLAG)
									req.skipped = true;
							}
						} else {
							if (mission_type == MISSION_TYPE_ACTION_EXCHNAGE)
							{
								if (pparts.length > 0)
								{
									var item = Library.instance.getItemById(prid);
    								if (item != null)
	        							item.exchangedTimes += int.Parse(pparts.shift() as string);
								}
							}
						}
					}
				}
			}

			payload = (listPayload.Count > 0) ? string.Join("|", listPayload.ToArray()) : null;
			Debug.Instance.LogNotCompleteFunction();
		}
		
		/// <summary>
		/// Counts fulfilled finish requirements against all of them, for example "2 / 5"; with no
		/// finish requirements it gives "0 / 0".
		/// </summary>
		public string getProgressString()
		{
			int completed = 0;
			int total = 0;
			for(int i=0;i<finishRequirements.length;i++)
			{
				total++;
				if(finishRequirements.args[i].isFulfilled())
				{
					completed++;
				}
			} 
			return completed.ToString() + " / " + total.ToString();
		}

		private string _lastCompletedRequirementText;
		public string LastCompletedRequirementText
		{
			get
			{
				return _lastCompletedRequirementText;
			}
			private set
			{
				_lastCompletedRequirementText = value;
			}
		}

        public bool promo;
    	
		/// <summary>
		/// Child nodes are read only when the mission node has at least one attribute. A later
		/// bonus, description or share_text node replaces an earlier one, while generate nodes
		/// accumulate. Returns this.
		/// </summary>
		public Mission parseFromXML(XmlNode node, MissionRequirementFactory missionRequirementFactory)
		{
			id = node.GetString("id");
			title = node.GetString("title", string.Empty);
			icon_url = node.GetString("icon_url");
			tutorial = node.GetBoolean("tutorial");
			// Both attribute spellings are accepted, and either one being true sets the flag.
			hideMissionComplete = node.GetBoolean("hideMissionComplete") || node.GetBoolean("hide_complete");
			hideIcon = node.GetBoolean("hideIcon") || node.GetBoolean("hide_icon");
			npc = node.GetString("npc");

			RandomType = node.GetBoolean("random") ? MissionParser.ParseRandomType(id) : EcoFarm.Missions.MissionRandomType.NotRandom; 
			
			timeout = node.GetDouble("timeout");
			
			// Stored raw; canSkip and skipCost decide what -1 and other values mean.
			_skipCost = node.GetInt("skip_cost");
			
			mission_type = node.GetInt("mission_type", MISSION_TYPE_DEFAULT);
			action_object = node.GetString("action_object");
			action_date_start = node.GetDouble("date_start");
			action_date_finish = node.GetDouble("date_finish");
			action_date_timeout = node.GetDouble("date_timeout");
			action_date_announcement = node.GetDouble("date_announcement");
			
			if(node.Attributes.Count > 0)
			{
				foreach(XmlNode n in node.ChildNodes)
				{
					if(n.LocalName == "req")
					{
						if(n.Attributes["id"] == null)
						{
							throw new Error("mission requirement without id");
						}

						// The type attribute selects the requirement class through the factory,
						// and the parsed isStart flag decides which list it joins.
						MissionRequirement req = missionRequirementFactory.Create(n.Attributes["type"].Value);
						req.parseFromXML(n);
						if(req.isStart)
						{
							addStartRequirement(req);
						}
						else
						{
							addFinishRequirement(req);
						}
					}
					else if(n.LocalName == "message")
					{
						Message msg = new Message();
						if(n.Attributes["npc"] != null)
						{
							msg.npc = n.Attributes["npc"].Value;
						}
						else
						{
							msg.npc = string.Empty;
						}
						if(n.Attributes["comix_url"] != null)
						{
							msg.comix_url = n.Attributes["comix_url"].Value;
						}

						if(n.ChildNodes.Count > 0)
						{
							msg.message = n.ChildNodes[0].Value;
						}
						else
						{
							msg.message = BigFarmTexts.TXT_EMPTY_STRING;
						}

						Vector<Message> messagesArr = null;
						// Messages are grouped by their "at" attribute, each key getting its own
						// list on first use, in document order.
						if(messages.ContainsKey(n.Attributes["at"].Value))
						{
							messagesArr = messages[n.Attributes["at"].Value] as Vector<Message>;
						}
						if(messagesArr == null)
						{
							messagesArr = new Vector<Message>(new Message[]{});
							messages[n.Attributes["at"].Value] = messagesArr;
						}
						messagesArr.push(msg);
					}
					else if(n.LocalName == "bonus")
					{
						bonus = PriceVO.parsePriceNode(n);
					}
					else if(n.LocalName == "description")
					{
						if(n.ChildNodes.Count > 0)
						{
							_description = n.ChildNodes[0].Value;
						}
					}
					else if(n.LocalName == "share_text")
					{
						if(n.ChildNodes.Count > 0)
						{
							_shareText = n.ChildNodes[0].Value;
						}
					}
					else if(n.LocalName == "generate")
					{
						if(generators == null)
						{
							generators = new Vector<MissionObjectGenerator>(new MissionObjectGenerator[]{});
						}
						MissionObjectGenerator gen = new MissionObjectGenerator();
						gen.mission = this;
						gen.parseXML(n);
						generators.push(new MissionObjectGenerator[]{gen});
					}
					else
					{
						UnityEngine.Debug.Log("unknown mission node");
					}
				}
			}
			return this;
		}
		
		/// <summary>
		/// A requirement can belong to only one mission and its id must be new; either violation
		/// throws before anything is stored, and the owner is set last.
		/// </summary>
		public void addStartRequirement(MissionRequirement req)
		{
			if(req.mission != null)
			{
				throw new Error("Requirement already assigned to mission");
			}
			if(requirementsById.args.ContainsKey(req.reqId))
			{
				throw new Error("Requirement with same id already exists");
			}
			startRequirements.push(new MissionRequirement[]{req});
			requirementsById.args[req.reqId] = req;
			Debug.Instance.LogNotCompleteFunction();
			req.mission = this;
		}
		
		public void addFinishRequirement(MissionRequirement req)
		{
			if(req.mission != null)
			{
				throw new Error("Requirement already assigned to mission");
			}
			if(requirementsById.args.ContainsKey(req.reqId))
			{
				throw new Error("Requirement with same id already exists");
			}
			
			finishRequirements.push(new MissionRequirement[]{req});
			requirementsById.args[req.reqId] = req;
			Debug.Instance.LogNotCompleteFunction();
			req.mission = this;

			// One promo finish requirement marks the whole mission as promo; nothing here resets
			// it.
			if(req.promo)
			{
				promo = true;
			}
		}
		
		/// <summary>
		/// Only place-object requirements are tested, so a non-empty list without any returns true,
		/// while an empty list returns false.
		/// </summary>
		public bool checkPlaceRequirements(Vector<MissionRequirement> reqs)
		{
			if(reqs.length == 0)
				return false;
			
			for(int i=0;i<reqs.length;i++)
			{
				if(reqs.args[i] is MissionRequirementPlaceObject && !reqs.args[i].isFulfilled())
				{
					return false;
				}
			}
			return true;
		}
		
		public bool checkRequirements(Vector<MissionRequirement> reqs)
		{
			// An empty list counts as unmet, so a mission without start requirements never passes
			// checkStartRequirements.
			if(reqs.length == 0)
				return false;
			
			for(int i=0;i<reqs.length;i++)
			{
				MissionRequirement req = reqs.args[i];
	
				if(!req.isFulfilled())
				{
					return false;
				}
			}
			return true;
		}
		
		public bool checkStartRequirements()
		{
			return checkRequirements(startRequirements);
		}
		
		public bool checkFinishRequirements()
		{
			return checkRequirements(finishRequirements);
		}
		
		/// <summary>
		/// Reports at most one newly fulfilled finish requirement per call, in list order: it marks
		/// it displayed and records its task for LastCompletedRequirementText, so the next call
		/// moves on to the next one.
		/// </summary>
		public bool checkProgress()
		{
			for(int i=0;i<finishRequirements.length;i++)
			{
				MissionRequirement req = finishRequirements.args[i];
		        if (req.isFulfilled() && !req.displayedStatus)
				{
                    req.displayedStatus = true;
					_lastCompletedRequirementText = req.task;
                    return true;
				}
			}
			return false;
		}
		
		public void onMissionStarted()
		{
			for(int i=0;i<finishRequirements.length;i++)
			{
				MissionRequirement req = finishRequirements.args[i];
				req.onMissionStarted();
			}
		}
		
		public void onMissionFinished()
		{
			for(int i=0;i<finishRequirements.length;i++)
			{
				MissionRequirement req = finishRequirements.args[i];
				req.onMissionFinished();
			}
		}
		
		/// <summary>
		/// First unfulfilled finish requirement in list order; null when all are fulfilled or there
		/// are none.
		/// </summary>
		public MissionRequirement getCurrentRequirement()
		{
			for(int i=0;i<finishRequirements.length;i++)
			{
				MissionRequirement req = finishRequirements.args[i];
				if(!req.isFulfilled())
				{
					return req;
				}
			}
			return null;
		}
		
		public bool checkFinishTime()
		{
			// A finish date of 0 means no end date; otherwise it must still lie after the social
			// network's fixed Unix time.
			return action_date_finish == 0 || action_date_finish > SocialManager.instance.socialNetwork.getSocialFixedUnixTime();
		}
		
		public bool Attached
		{
			get
			{
				// True for global and trade missions, and for announcement-only events that have
				// announcement and timeout dates but no start date and no finish requirements.
				return
				    (mission_type == MISSION_TYPE_GLOBAL) ||
                    (mission_type == MISSION_TYPE_ACTION_EXCHNAGE) ||
				    (action_date_announcement > 0 && action_date_start == 0 &&
					action_date_timeout > 0 && finishRequirements.length == 0);
			}
		}
    }	
}
