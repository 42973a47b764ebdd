using System.Xml;

namespace com.evvidor.bigfarm.missions
{
	/// <summary>
	/// Met while the player's level is at least "value" ("level"), or below it ("levelLessThan").
	/// </summary>
	public class MissionRequirementLevel : MissionRequirement
	{
		public const string TYPE_LEVEL = "level";
		public const string TYPE_LEVEL_LESS_THAN = "levelLessThan";

		public int level;

		public override MissionRequirement parseFromXML(XmlNode node)
		{
			base.parseFromXML(node);
			level = int.Parse(node.Attributes["value"].Value);
			return this;
		}

		public override void onMissionStarted()
		{
			onMissionContinue();
		}

		public override void onMissionContinue()
		{
			long current = (long)GameController.instance.playerSelf.level;
			bool met = reqType == TYPE_LEVEL_LESS_THAN ? current < level : current >= level;
			cnt = met ? (uint)cntNeeded : 0;
		}
	}
}
