/*
 * Steps a fade level between 0 and 1 on each update call. show starts raising it and stores a
 * callback. At 1 the level stops, the callback gets false and, with autoHide, the fade reverses.
 * hide lowers the level, or just stops when it is already 0.
 */
using UnityEngine;
using com.evvidor.transitions;
using com.evvidor;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.data;

namespace com.evvidor.bigfarm.gui
{
	public class TransitionScreen : flash.display.FSprite
    {
		/// <summary>
		/// One fifteenth per update, so a full fade in or out takes 15 calls.
		/// </summary>
		public double ALPHA_PER_FRAME = 1.0 / 15.0;

		private double _alpha;
		private int _alphaMultiplier;
		private bool _autoHide;
		private BigFarmGUI.Callback _onShowed;

		public TransitionScreen()
        {
			_alpha = 0;
			_alphaMultiplier = 0;
			_autoHide = false;
		}

		public void update()
        {
			if (_alphaMultiplier == 0)
            {
				return;
			}

			_alpha += ALPHA_PER_FRAME * _alphaMultiplier;
			if (_alpha <= 0)
            {
				_alpha = 0;
				_alphaMultiplier = 0;
			}
            else if (_alpha >= 1)
            {
				_alpha = 1;
				_alphaMultiplier = 0;
				if (_onShowed != null)
                {
					_onShowed(false);
				}
				if (_autoHide)
                {
					_alphaMultiplier = -1;
				}
			}
		}

		public void show(BigFarmGUI.Callback onShowed = null, bool autoHide = false)
        {
			_alphaMultiplier = 1;
			_autoHide = autoHide;
			_onShowed = onShowed;
		}

		public void hide()
        {
			if (_alpha == 0)
            {
				_alphaMultiplier = 0;
				return;
			}
			_alphaMultiplier = -1;
		}

	}

}
