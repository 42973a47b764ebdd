/*
 * A base window with a title label and a close handler that the windows manager can stack as an
 * IWindow. Closing goes through the manager, which pops its top window, and then raises
 * CloseClick. OnCloseClick first requires this window to be on top, active and not animating.
 * CloseForce skips that check and the sound.
 */
using System;
using com.evvidor.bigfarm;
using EcoFarm.Core;
using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm
{
    public class WindowWithCloseButton : MonoBehaviour, IWindow
    {
        [SerializeField] 
        private Text _titleText;

        [SerializeField] 
        private Button _closeButton;

        /// <summary>
        /// Контейнер для содержимого окна.
        /// </summary>
        [SerializeField] 
        private RectTransform _contentContainer;

        public string Title
        {
            set
            {
                if (_titleText != null)
                {
                    _titleText.text = value;
                }
            }
        }

        /// <summary>
        /// True only while this window is the Active top of the manager's stack with no show or
        /// hide animation running, so clicks during a transition or under a child window are
        /// ignored.
        /// </summary>
        public virtual bool CanClose
        {
            get
            {
                return Singleton<WindowsManager>.Instance.IsWindowOnTopAndActive(this);
            }
        }

        public void OnCloseClick()
        {
            if(!CanClose)
            {
                return;
            }
            BigFarmSounds.instance.playClick();
            Game.Facade.WindowsManager.CloseWindow();
            var e = CloseClick;
            if(e != null)
            {
                e();
            }
        }

        /// <summary>
        /// Closes whichever window is currently on top of the manager's stack without the CanClose
        /// check, then notifies CloseClick listeners.
        /// </summary>
        protected void CloseForce()
        {
            Game.Facade.WindowsManager.CloseWindow();
            var e = CloseClick;
            if(e != null)
            {
                e();
            }
        }

        public event Action CloseClick;

        /// <summary>
        /// The services windows name bare (UserInterface.X, WindowsManager.X, ...), as Facade holds them.
        /// </summary>
        protected static UserInterface UserInterface { get { return Game.Facade.UserInterface; } }
        protected static WindowsManager WindowsManager { get { return Game.Facade.WindowsManager; } }
        protected static Tutorial.TutorialManager TutorialManager { get { return Game.Facade.TutorialManager; } }
        protected static Tutorial.TargetChecker TargetChecker { get { return Game.Facade.TargetChecker; } }
    }
}
