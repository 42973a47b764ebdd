using System.Xml;
using EcoFarm.Core;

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
			key = node.GetString("value");
			url = node.GetString("url");
			urlIcon = node.GetString("url_icon");
			btnText = node.GetString("btn_text");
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
