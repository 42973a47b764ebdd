using System.Collections.Generic;
using UnityEngine;

namespace com.evvidor.bigfarm.actions
{
    /// <summary>
    /// Downloads the text files handed to it (texts, catalogue, missions XML) side by side and
    /// keeps each one for the action that parses it. It runs on its own queue until it is
    /// finished from outside. A failed download opens the connection window.
    /// </summary>
    public class ActionLoadAnyTexts : com.evvidor.actions.Action
    {
        private Dictionary<string, WWW> _loading = new Dictionary<string, WWW>();
        private Dictionary<string, string> _texts = new Dictionary<string, string>();

        public ActionLoadAnyTexts()
        {
        }

        public void AddUrl(string url)
        {
            if (_loading.ContainsKey(url) || _texts.ContainsKey(url))
            {
                return;
            }
            _loading[url] = new WWW(url);
        }

        /// <summary>
        /// True once the file at url has arrived.
        /// </summary>
        public bool CheckUrl(string url)
        {
            return _texts.ContainsKey(url);
        }

        public string GetText(string url)
        {
            return _texts[url];
        }

        override public void onActionUpdate()
        {
            foreach (KeyValuePair<string, WWW> load in new List<KeyValuePair<string, WWW>>(_loading))
            {
                if (!load.Value.isDone)
                {
                    continue;
                }
                _loading.Remove(load.Key);
                if (load.Value.error != null)
                {
                    Debug.LogError("ActionLoadAnyTexts: " + load.Key + ": " + load.Value.error);
                    EcoFarm.Game.Facade.UserInterface.ShowConnectionWindow("disconnect");
                    continue;
                }
                _texts[load.Key] = load.Value.text;
            }
        }
    }
}
