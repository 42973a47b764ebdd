/*
 * Holds one time value, parsed from the node's value attribute as an unsigned 32-bit integer and
 * exposed read-only.
 */
using System;
using System.Xml;

namespace com.evvidor.bigfarm.missions 
{
	public class MissionRequirementOnDate : MissionRequirement
	{
		public const string TYPE_ON_DATE = "date";
		
		private UInt32 _time;
		public MissionRequirementOnDate()
		{
		}
		
		override public MissionRequirement parseFromXML( XmlNode node )
		{
			base.parseFromXML(node);
			// UInt32.Parse throws on negative or non-numeric text.
			this._time = UInt32.Parse(node.Attributes["value"].Value);
			return this;
		}

		public uint time
		{
			get{return this._time;}
		}
	}
}
