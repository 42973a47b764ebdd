/*
 * Keeps achievement definitions and the player's progress on them, and passes task progress to
 * every achievement that tracks that task. Definitions are either parsed from an XML file
 * downloaded from a URL, or added directly with addAchievement and then confirmed with
 * loadAchievements. Each achievement is indexed three ways: in insertion order, by id, and by
 * task. Progress is then read from a text or a hex-encoded compressed form, and only after that do
 * task updates and progress export work. The manager re-dispatches each achievement's own events,
 * so callers can listen on the shared instance alone.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using flash.events;
using flash.utils;
using flash.xml;
using flash.net;

using Object = System.Object;
using Boolean = System.Boolean;
using Array = UnityEngine.Array;
using Debug = UnityEngine.Debug;

namespace com.evvidor.achievements
{
	public class AchievementManager : EventDispatcher
	{
		/// <summary>
		/// Created lazily by getInstance and shared by all callers.
		/// </summary>
		private static AchievementManager _instance;
		
		/// <summary>
		/// Set only when progress has loaded; task updates and both progress exports check it.
		/// </summary>
		private bool _initialized;
		/// <summary>
		/// Set once definitions are loaded; later definition loads then return early.
		/// </summary>
		private bool _achievementsInitialized;
		/// <summary>
		/// Set once progress is loaded; later progress loads then return early.
		/// </summary>
		private bool _achievementsProgressInitialized;
		/// <summary>
		/// Three views of the same achievements, filled only by addAchievement: insertion order,
		/// lookup by id, and per task a list of every achievement sharing that task.
		/// </summary>
		private Array _achievements;
		private Dictionary _achievementsByTask;
		private Dictionary _achievementsById;
		
		/// <summary>
		/// Held only while an XML download is in flight, and cleared once it completes.
		/// </summary>
		private URLStream _loader;
		
		public AchievementManager():base()
		{
			_initialized = false;
			_achievementsInitialized = false;
			_achievementsProgressInitialized = false;
			_achievements = new Array();
			_achievementsByTask = new Dictionary();
			_achievementsById = new Dictionary();
		}
		
		public static AchievementManager instance
		{
			set { _instance = null;}
			get { return _instance; }
		}
		
		public bool initialized
		{
			get{return _initialized;}
		}
		
		/// <summary>
		/// Marks definitions as loaded without fetching anything, for when achievements were added
		/// through addAchievement.
		/// </summary>
		public void loadAchievements()
		{
			if(_achievementsInitialized)return;
			
			onLoadComplete();
		}
		
		/// <summary>
		/// Starts an asynchronous download; parsing and the ACHIEVEMENTS_INITIALIZED event happen
		/// later, in handlerXMLLoaded.
		/// </summary>
		public void loadAchievementsFromXML(string url)
		{
			if(_achievementsInitialized)return;
			
			_loader = new URLStream();
			_loader.addEventListener("complete", handlerXMLLoaded, false,0,false);
			_loader.addEventListener("ioError", handlerXMLLoadError, false,0,false);
			_loader.load(new URLRequest(url));
		}
		
		private void handlerXMLLoaded(FEvent fevent)
		{
			_loader.removeEventListener("complete", handlerXMLLoaded, false);
	        
	        // Reads the whole downloaded body as UTF-8 text in one call.
	        String _xmlData = _loader.readUTFBytes(_loader.bytesAvailable);
	 		_loader = null;
			
			parseXML(_xmlData);	
			
			onLoadComplete();	
		}
		
		/// <summary>
		/// Definitions stay unloaded on error, so loadAchievementsFromXML can be called again.
		/// </summary>
		private void handlerXMLLoadError(FEvent fevent)
		{
			Debug.Log("!!!WARNING!!!");
			dispatchEvent(new AchievementEvent(AchievementEvent.ACHIEVEMENTS_LOAD_ERROR));
		}
		
		private void parseXML(String str)
		{
			XMLDocument _xmlDoc = new XMLDocument();
			// Drops text nodes that hold only whitespace, so the loops below see element children
			// only.
			_xmlDoc.ignoreWhite = true;
			_xmlDoc.parseXML(str);
			
			XMLNode _root = _xmlDoc.childNodes.args[0] as XMLNode;
			foreach(XMLNode _node in _root.childNodes.args)
			{
				switch(_node.localName)
				{
					case "achievement":
						Achievement _achievement = new Achievement();
						if(_node.attributes.id != null) _achievement.id = _node.attributes.id;
						if(_node.attributes.task != null) _achievement.task = _node.attributes.task;
						if(_node.attributes.order != 0) _achievement.order = _node.attributes.order;
						
						foreach(XMLNode _rank in _node.childNodes.args)
						{
							if(_rank.nodeName == "rank")
							{
								// A rank attribute that is absent keeps its default here: a
								// threshold of 0 or an empty string.
								int _maxValue = 0;
								String _name = String.Empty;
								String _icon = String.Empty;
								String _todo = String.Empty;
								String _reward = String.Empty;
								String _rewardItems = String.Empty;
								
								if(_rank.attributes.value != 0) _maxValue = _rank.attributes.value;
								if(_rank.attributes.name != null) _name = _rank.attributes.name;
								if(_rank.attributes.icon != null) _icon = _rank.attributes.icon;
								if(_rank.attributes.todo != null) _todo = _rank.attributes.todo;
								if(_rank.attributes.reward != null) _reward = _rank.attributes.reward;
								if(_rank.attributes.rewardItems != null) _rewardItems = _rank.attributes.rewardItems;
								
								// Ranks are added in document order.
								_achievement.addRank(_name, _icon, _maxValue, _todo, _reward, _rewardItems);
								
							}else{
								Debug.Log("UNKNOWN ACHIEVEMENT NODE NAME"+_rank.localName);
							}
						}
						
						// Validates and indexes the achievement, then dispatches
						// ACHIEVEMENT_ADDED.
						addAchievement(_achievement);
						
						break;
					default:
						Debug.Log("UNKNOWN ROOT NODE NAME"+_node.localName);
						break;
				}
			}
		}
		
		/// <summary>
		/// Shared end point of both definition loaders.
		/// </summary>
		private void onLoadComplete()
		{
			_achievementsInitialized = true;
			dispatchEvent(new AchievementEvent(AchievementEvent.ACHIEVEMENTS_INITIALIZED));
		}
		
		
		/// <summary>
		/// Marks progress as loaded without applying saved values, which also completes
		/// initialization.
		/// </summary>
		public void loadAchievementsProgress()
		{
			if(!_achievementsInitialized)
			{
				Debug.LogError("Can't load achievements progress without achievements");
			}
			
			if(_achievementsProgressInitialized)return;
			
			
			onLoadProgressComplete();
		}
		
		/// <summary>
		/// Entries are split by ';' and fields by ' , ', so "a1 , 5;a2 , 12" sets a1 to 5 and a2 to
		/// 12. An entry with fewer than two fields or an unknown id is skipped, and a value that is
		/// not an integer makes int.Parse throw.
		/// </summary>
		public void loadAchievementsProgressString(String value)
		{
			if(!_achievementsInitialized)
			{
				Debug.LogError("Can't load achievements progress without achievements");
			}
			
			if(_achievementsProgressInitialized)return;
			
			// A null value returns before onLoadProgressComplete, so initialization stays
			// incomplete.
			if(value == null)return;
			
			Array _achievementsLines = Array.Split(value, ";");
			
			for (int i= 0; i<_achievementsLines.length; i++)
			{
				Array _achievementData = Array.Split(_achievementsLines.args[i] as string, " , ");
				
				if(_achievementData.length < 2)continue;
				
				Achievement _achievement = getAchievementById(_achievementData.args[0] as string);
				
				if(_achievement == null)continue;
				
				_achievement.setLoadedValue(int.Parse(_achievementData.args[1] as string));
				
			}
			
			onLoadProgressComplete();	
		}
		
		/// <summary>
		/// Reverses getAchievementsProgressBinary. Hex pairs become bytes, the bytes are
		/// decompressed, and each byte becomes one character of the text passed to
		/// loadAchievementsProgressString.
		/// </summary>
		public void loadAchievementsProgressBinary(String value)
		{
			if(value == null)return;
			
			// An empty value goes straight to the string loader instead of being decoded.
			if(value == String.Empty)
			{
				loadAchievementsProgressString(String.Empty);
				return;
			}
			
			
			ByteArray _buffer = new ByteArray();
			// Every two characters make one byte, so "1F" gives 31; a string of odd length makes
			// the final Substring call throw.
			for (int i= 0; i<value.Length; i+=2)
			{
				_buffer.writeByte(int.Parse(value.Substring(i,2), System.Globalization.NumberStyles.HexNumber));
			}
			
			_buffer.uncompress();
			String _str = String.Empty;
			for (int k= 0; k<_buffer.length; k++)
			{
				_str+=Convert.ToChar(_buffer.readByte());
			}
			
			loadAchievementsProgressString(_str);
		}
		
		/// <summary>
		/// Writes every achievement in insertion order as "id , value", joined by ';', in the form
		/// loadAchievementsProgressString reads. Returns null until progress loading has completed.
		/// </summary>
		public String getAchievementsProgressString()
		{
			if(!_initialized)return null;
			
			String _str = String.Empty;
			foreach (Achievement _achievement in _achievements.args)
			{
				if(_str != String.Empty)_str+=";";
				_str+= _achievement.id + " , " + _achievement.currentValue;
			}
			
			return _str;
		}
		
		public String getAchievementsProgressBinary()
		{
			if(!_initialized)return null;
			
			String _str = getAchievementsProgressString();
			
			ByteArray _buffer = new ByteArray();
			// Each character code is written as one byte.
			for(int i = 0; i < _str.Length; i++)
			{
				_buffer.writeByte(Convert.ToInt32(_str[i]));
			}
			 
			_buffer.compress();
			
			String _b = String.Empty;
			for (int k= 0; k<_buffer.length; k++)
			{
				// Bytes are printed as uppercase hex, and a single digit gets a leading zero, so
				// 10 becomes "0A" and every byte takes exactly two characters for the decoder.
				String _s = _buffer.bytes[k].ToString("X");
				
				if(_s.Length == 1)_s = "0"+_s;
				
				_b+= _s;
			}
			
			return _b;
		}
		
		
		/// <summary>
		/// _initialized is set between the two events, so listeners of
		/// ACHIEVEMENTS_PROGRESS_INITIALIZED still read initialized as false.
		/// </summary>
		private void onLoadProgressComplete()
		{
			_achievementsProgressInitialized = true;
			dispatchEvent(new AchievementEvent(AchievementEvent.ACHIEVEMENTS_PROGRESS_INITIALIZED));
			
			_initialized = true;
			dispatchEvent(new AchievementEvent(AchievementEvent.INITIALIZED));
		}
		
		
		/// <summary>
		/// Indexes the achievement in all three collections and subscribes to its progress and rank
		/// events.
		/// </summary>
		public void addAchievement(Achievement achievement)
		{
			if(achievement == null)
			{
				Debug.LogError("Achievement is null");
			}
			if(achievement.task == null || achievement.task == String.Empty)
			{
				Debug.LogError("Wrong achievement task");
			}
			if(achievement.id == null || achievement.id == String.Empty)
			{
				Debug.LogError("Wrong achievement id");
			}
			if(achievement.totalRanks == 0)
			{
				Debug.LogError("Achievement without ranks");
			}
			
			if(_achievements.indexOf(achievement) > -1)
			{
				Debug.LogError("Achievement already exists");
			}
			
			if(_achievementsById.args.ContainsKey(achievement.id))
			{
				Debug.LogError("Achievement with same id already exists "+achievement.id);
			}
			
			_achievements.push(achievement);
			_achievementsById.args[achievement.id] = achievement;
			
			// The first achievement seen for a task creates that task's list.
			if(!_achievementsByTask.args.ContainsKey(achievement.task)) _achievementsByTask.args[achievement.task] = new Array();
			(_achievementsByTask.args[achievement.task] as Array).push(achievement);
			
			achievement.addEventListener(AchievementEvent.ACHIEVEMENT_PROGRESS, handlerAchievementEvent, false,0,false);
			achievement.addEventListener(AchievementEvent.ACHIEVEMENT_RANK_RECEIVED, handlerAchievementEvent, false,0,false);
			
			AchievementEvent _event = new AchievementEvent(AchievementEvent.ACHIEVEMENT_ADDED);
			_event.achievement = achievement; 
			dispatchEvent(_event);
		}
		
		public Array getAchievements()
		{
			return _achievements;
		}
		
		public Achievement getAchievementById(String id)
		{
			return _achievementsById.args[id] as Achievement;
		}
		
		
		/// <summary>
		/// Passes the same change to every achievement on the task, so a delta of 3 on a task with
		/// two achievements calls updateDelta(3) on both. Nothing happens before initialization,
		/// for a delta of 0, or for a task that has no achievements.
		/// </summary>
		public void updateTaskProgressDelta(String task, int delta)
		{
			if(!_initialized)return;
			
			if(task == null)
			{
				Debug.LogError("Task is null");
			}
			
			if(delta == 0)return;
			
			if(_achievementsByTask.args[task] == null)return;
			
			Array _achievements = _achievementsByTask.args[task] as Array;
			
			foreach(Achievement _achievement in _achievements.args)
			{
				_achievement.updateDelta(delta);
			}
		}
		
		/// <summary>
		/// Works like updateTaskProgressDelta but passes an absolute total, and a total of 0 is
		/// still passed on.
		/// </summary>
		public void updateTaskProgressTotal(String task, int total)
		{
			if(!_initialized)return;
			
			if(task == null)
			{
				Debug.LogError("Task is null");
			}
			
			if(_achievementsByTask.args[task] == null)return;
			
			Array _achievements = _achievementsByTask.args[task] as Array;
			
			foreach(Achievement _achievement in _achievements.args)
			{
				_achievement.updateTotal(total);
			}
		}
		
		/// <summary>
		/// Dispatches a clone from the manager, so listeners on the shared instance hear each
		/// achievement's progress and rank events.
		/// </summary>
		private void handlerAchievementEvent(FEvent fevent)
		{
			dispatchEvent((fevent as AchievementEvent).clone());
		}
		
		/// <summary>
		/// Creates the shared manager on the first call.
		/// </summary>
		static public AchievementManager getInstance()
		{
			if(_instance == null)_instance = new AchievementManager();
			return _instance;
		}
	}
}
