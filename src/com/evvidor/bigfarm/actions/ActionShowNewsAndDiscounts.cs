/*
 * Once the player is at least level 5, shows news and then a queue of windows: a free-oil window
 * at most once per free-oil period, then discount windows one at a time. Each time the window
 * manager reports every window closed, the next window is tried. Players below level 5, or a
 * missing player, finish at once.
 */
using com.evvidor.actions;
using com.evvidor.bigfarm.data;
using EcoFarm;
using UnityEngine;
using Game = EcoFarm.Game;

namespace com.evvidor.bigfarm.actions
{
    public class ActionShowNewsAndDiscounts : Action
    {
        Discounts.IDiscountWindow _currDiscountWindow;
		public ActionShowNewsAndDiscounts()
		{
            _currDiscountWindow = null;
        }
       
        #region Overrides

        public override void onActionStart()
        {
            // Removing the handler before adding it keeps a single subscription if the action
            // starts more than once.
            Game.Facade.WindowsManager.AllWindowsClosed -= AllWindowsClosedHandler;
            Game.Facade.WindowsManager.AllWindowsClosed += AllWindowsClosedHandler;

            var player = GameController.instance.playerSelf;
            if ((player != null) && (player.level >= 5))
            {
                if (GameController.instance.newsInformer != null)
                {
                    GameController.instance.newsInformer.showAllNews();
                }
                showNextDiscountWindowOrFinish();
            } 
            else
            {
                finishAction();
            }
        }

        void AllWindowsClosedHandler()
        {
            showNextDiscountWindowOrFinish();
        }

        void showNextDiscountWindowOrFinish()
        {
            var _freeOilManager = GameController.instance.FreeOilManager;
            if (_freeOilManager.IsActive)
            {
                string curFreeOilCode = _freeOilManager.StartTime.ToString();
                // The stored StartTime string records which free-oil period was already shown, so
                // a new period shows the window again.
                if (!PlayerPrefs.HasKey("LastFreeOilWindowShown") || PlayerPrefs.GetString("LastFreeOilWindowShown") != curFreeOilCode)
                {
                    PlayerPrefs.SetString("LastFreeOilWindowShown", curFreeOilCode);

                    EcoFarm.Game.Facade.UserInterface.ShowFreeOilWindow(_freeOilManager.StartTime, _freeOilManager.Duration);
                    // Returns without finishing: once this window and any others are closed,
                    // AllWindowsClosed calls back here and the flow moves on to discounts.
                    return;
                }
            }

            if (GameController.instance.discounts != null)
            {
                _currDiscountWindow = GameController.instance.discounts.showNextDiscountWindow(true);
            }

            // A null result means no discount window was opened, so no later window closing would
            // move the queue on; the action finishes here.
            if (_currDiscountWindow == null)
            {
                finishAction();
            }
        }

        override public void onActionFinish()
        {
            Game.Facade.WindowsManager.AllWindowsClosed -= AllWindowsClosedHandler;

            _currDiscountWindow = null;
        }
        #endregion

    }
}
