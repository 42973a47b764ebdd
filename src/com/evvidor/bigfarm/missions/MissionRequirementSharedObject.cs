using System.Xml;

using UnityEngine;

namespace com.evvidor.bigfarm.missions
{
	/// <summary>
	/// Met when the locally stored value under the key "value" is at least cnt. The briefing
	/// offers a button (btn_text) that opens url; url_icon is its icon.
	/// </summary>
	public class MissionRequirementSharedObject : MissionRequirement
	{
		public const string TYPE_SHARED_OBJECT_GT_OR_EQ = "sharedObjectGtOrEq";

		public string key;
		public string url;
		public string urlIcon;
		public string btnText;

		public override MissionRequirement parseFromXML(XmlNode node)
		{
			base.parseFromXML(node);
			key = node.Attributes["value"] != null ? node.Attributes["value"].Value : null;
			url = node.Attributes["url"] != null ? node.Attributes["url"].Value : null;
			urlIcon = node.Attributes["url_icon"] != null ? node.Attributes["url_icon"].Value : null;
			btnText = node.Attributes["btn_text"] != null ? node.Attributes["btn_text"].Value : null;
			return this;
		}

		public override void onMissionStarted()
		{
			onMissionContinue();
		}

		public override void onMissionContinue()
		{
			cnt = key == null ? 0 : (uint)Mathf.Max(0f, PlayerPrefs.GetFloat(key, 0f));
		}
	}
}
