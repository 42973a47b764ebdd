/*
 * After the base parsing runs, reads the node's value attribute into id and returns itself for
 * chaining.
 */
using System.Xml;
using com.evvidor.utils;

namespace com.evvidor.bigfarm.missions 
{
	public class MissionRequirementMissionComplete : MissionRequirement
	{
		public const string TYPE_MISSION_COMPLETE = "missionComplete";
		
		public string id;

		public override MissionRequirement parseFromXML(XmlNode node)
		{
			base.parseFromXML(node);
			// A node without a value attribute makes this throw a NullReferenceException.
			id = node.Attributes["value"].Value;
			return this;
		}
	}
}
