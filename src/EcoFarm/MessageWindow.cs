using System;
using com.evvidor.bigfarm;
using com.evvidor.windows;
using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm
{
    /// <summary>
    /// A message from an NPC with an OK button (UserInterface.ShowMessageWindow). Instances are
    /// pooled in CacheMulti, so several can wait in the stack; each one tells UserInterface when it
    /// is gone and runs its close callback once.
    /// </summary>
    public class MessageWindow : WindowWithCloseButton, WindowWithActions
    {
        /// <summary>
        /// The NPC of the message window opened last.
        /// </summary>
        public static string PreviousWindowNPC;

        [SerializeField] private Text _text;
        [SerializeField] private NpcImage _npcImage;
        [SerializeField] private ButtonWithText _okButton;

        private Action _closeCallback;
        private bool _inQueue;

        public string Text
        {
            set { _text.text = value; }
        }

        public string Npc
        {
            set
            {
                _npcImage.gameObject.SetActive(!string.IsNullOrEmpty(value));
                if (!string.IsNullOrEmpty(value))
                {
                    _npcImage.SetNpc(value);
                }
            }
        }

        public Action CloseCallback
        {
            set { _closeCallback = value; }
        }

        /// <summary>
        /// True when another message window was already open: the window then comes in without
        /// its show animation.
        /// </summary>
        public bool InQueue
        {
            set { _inQueue = value; }
        }

        /// <summary>
        /// Called on the closing window while more messages are open: its NPC goes away at once,
        /// so only the next message's NPC is seen.
        /// </summary>
        public void HidePrevious()
        {
            _npcImage.gameObject.SetActive(false);
        }

        public void OnOkClick()
        {
            OnCloseClick();
        }

        public void beforeWindowShown()
        {
            _okButton.Title = BigFarmTexts.TXT_BTN_OK;
            var animator = GetComponent<Animator>();
            if (animator != null && !_inQueue)
            {
                animator.SetTrigger("Show");
            }
        }

        public void afterWindowShown()
        {
        }

        public void beforeWindowHidden()
        {
        }

        public void afterWindowHidden()
        {
            Game.Facade.UserInterface.OnMessageWindowClose(this);
            var callback = _closeCallback;
            _closeCallback = null;
            Game.Facade.UserInterface.CacheMulti.ReturnToCache(Core.Singleton<PrefabsList>.Instance.MessageWindow, this);
            if (callback != null)
            {
                callback();
            }
        }

        public void onFaderClick()
        {
        }
    }
}
