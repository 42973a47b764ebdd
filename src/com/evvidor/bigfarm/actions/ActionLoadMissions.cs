using System.Xml;

using com.evvidor.bigfarm.missions;

namespace com.evvidor.bigfarm.actions
{
	/// <summary>
	/// Start-up step: waits until the shared loader has the missions list, then hands it to the
	/// MissionManager.
	/// </summary>
	public class ActionLoadMissions : com.evvidor.actions.Action
	{
		private ActionLoadAnyTexts _loadAnyTxt;

		public string url
		{
			get
			{
				return "https://cdn.example/bf/content/xml/missions.xml";
			}
		}

		public ActionLoadMissions(ActionLoadAnyTexts loadAnyTxt)
		{
			_loadAnyTxt = loadAnyTxt;
		}

		override public void onActionUpdate()
		{
			if (!_loadAnyTxt.CheckUrl(url))
			{
				return;
			}
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(_loadAnyTxt.GetText(url));
			MissionManager.instance.parseMissionsXML(doc.DocumentElement);
			finishAction();
		}

		override public void onActionFinish()
		{
			UnityEngine.Debug.Log("ActionLoadMissions: " + MissionManager.instance.missions.length + " missions");
		}
	}
}
