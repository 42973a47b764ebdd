/*
 * A pooled announcement popup that shows an image loaded from a URL, body text, a title and an OK
 * button. HandlerClose closes the window, then runs closeCallback and can reopen the missions
 * list; the fader and OK handlers only close. After hiding, the instance goes back to the UI cache
 * under its prefab, so its fields keep their values for the next use.
 */
using com.evvidor.bigfarm;
using com.evvidor.windows;
using EcoFarm.Core;
using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm
{
    public class AnnouncementWindow : WindowWithCloseButton, WindowWithActions
    {
        [SerializeField]
        private ButtonWithText _button;
        
        [SerializeField]
        private AssetIcon _image;

        [SerializeField]
        private Text _text;
        
        [SerializeField]
        private Text _title;
        
        public delegate void func();
        public func closeCallback;
        public bool fromMissionsList;

        public void SetData(string url, string text, string title = "")
        {
            _image.Load(url, false);
            _text.text = text;
            Title = title;
            _button.Title = BigFarmTexts.TXT_BTN_OK;
        }
        
        public void HandlerClose()
        {
            // The close request comes first, so closeCallback and the missions-list request run
            // after it.
            BigFarmSounds.instance.playClick();
            Game.Facade.WindowsManager.CloseWindow();
            if (closeCallback != null)
            {
                closeCallback();
            }
            if (fromMissionsList)
            {
                Game.Facade.UserInterface.ShowMissionsListWindow();
            }
        }

        public void beforeWindowShown()
        {
        }

        public void afterWindowShown()
        {
        }

        public void beforeWindowHidden()
        {
        }
        
        public void afterWindowHidden()
        {
            Game.Facade.UserInterface.CacheMulti.ReturnToCache(Singleton<PrefabsList>.Instance.AnnouncementWindow, this);
        }
        
        public void onFaderClick()
        {
            Game.Facade.WindowsManager.CloseWindow();
        }

        public void OnOkClick()
        {
            Game.Facade.WindowsManager.CloseWindow();
        }
    }
}
