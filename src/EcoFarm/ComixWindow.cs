/*
 * A pooled window that shows a comic image with a caption and an OK button. SetData fills it, and
 * beforeWindowShown fires the Animator's balloon and zoom triggers. HandlerClose closes the
 * window, runs the optional close callback and, when fromMissionsList is set, reopens the missions
 * list. After hiding, the instance goes back to the shared multi-cache under the ComixWindow
 * prefab. closeCallback and fromMissionsList are not reset there, so a reused instance keeps
 * whatever its previous caller set.
 */
using UnityEngine;
using UnityEngine.UI;

using com.evvidor.windows;
using com.evvidor.bigfarm;

namespace EcoFarm
{
    public class ComixWindow : WindowWithCloseButton, WindowWithActions
    {
        public delegate void func();
        
        [SerializeField] private ButtonWithText _button;
        [SerializeField] private AssetIcon _image;
        [SerializeField] private Text _text;

        public func closeCallback;

        public bool fromMissionsList = false;

        public void SetData(string url, string text)
        {
            _image.Load(url, false);
            _text.text = text;
            _button.Title = BigFarmTexts.TXT_BTN_OK;
        }

        public void OnShowAnimations()
        {
            Animator animator = GetComponent<Animator>();
            animator.SetTrigger("ShowBalloon");
            animator.SetTrigger("ImageZoom");
        }

        public void HandlerClose()
        {
            BigFarmSounds.instance.playClick();

            // The window is closed before the callback runs and before the missions list opens, so
            // both happen with this window already closed.
            Game.Facade.WindowsManager.CloseWindow();

            if (closeCallback != null)
                closeCallback();

            if (fromMissionsList)
                Game.Facade.UserInterface.ShowMissionsListWindow();
        }

        public void beforeWindowShown()
        {
            OnShowAnimations();
        }

        public void afterWindowShown()
        {

        }

        public void beforeWindowHidden()
        {

        }

        public void afterWindowHidden()
        {
            Game.Facade.UserInterface.CacheMulti.ReturnToCache(Core.Singleton<PrefabsList>.Instance.ComixWindow, this);
        }

        public void onFaderClick()
        {

        }
    }
}
