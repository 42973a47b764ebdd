using System;

using Object = System.Object;
using Array = UnityEngine.Array;

namespace com.evvidor.achievements
{
	public class AchievementRank
	{
		private String _name;
		private String _iconUrl;
		private int _maxValue;
		
		public String todo;
		public String reward;
		public Array bonuses;
		
		public String rewardItems;
		
		public AchievementRank()
		{
			_name = null;
			_iconUrl = null;
			_maxValue = 0;
			todo = null;
			reward = null;
		}
		
		public String name 
		{
			set {_name = value;}
			get {return _name;}
		}
		
		public int maxValue
		{
			set {_maxValue = value;}
			get {return _maxValue;}
		}
		
		public String iconUrl
		{
			set {_iconUrl = value;}
			get {return _iconUrl;}
		}
		
		/// <summary>
		/// Replaces the raw reward item string and clears bonuses. The string is split on ";".
		/// </summary>
		public void setRewardItems(String value)
		{
			bonuses = null;
			rewardItems = value;
			Array _rArr = Array.Split (rewardItems, ";");
			
		}
		
	}
}
