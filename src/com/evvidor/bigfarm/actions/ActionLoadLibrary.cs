using com.evvidor.bigfarm.library;
using com.evvidor.bigfarm.transport;

namespace com.evvidor.bigfarm.actions
{
	/// <summary>
	/// Start-up step: waits until the shared loader holds the catalogue XML, parses it into
	/// Library.instance and builds the trips of its vehicles.
	/// </summary>
	public class ActionLoadLibrary : com.evvidor.actions.Action
	{
		private ActionLoadAnyTexts _loadAnyTxt;

		public string url
		{
			get { return "https://cdn.example/bf/content/xml/library.xml"; }
		}

		public ActionLoadLibrary(ActionLoadAnyTexts loadAnyTxt)
		{
			_loadAnyTxt = loadAnyTxt;
		}

		override public void onActionUpdate()
		{
			if (!_loadAnyTxt.CheckUrl(url))
				return;

			// Fills the shared Library.instance: the later start-up steps took it when they were made.
			Library.instance.parseXML(_loadAnyTxt.GetText(url));
			TransportManager.instance.afterLibraryLoaded();
			finishAction();
		}
	}
}
