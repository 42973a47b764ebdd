using UnityEngine;
using flash.events;
using flash.utils;
using flash.net;
using com.evvidor.bigfarm;
using com.evvidor.runtime;
using com.evvidor.geom;
using com.evvidor.bigfarm.@field;

namespace com.evvidor.windows {
	/** A window has animations when being shown and hidden and so has actions with those animations */
	public interface WindowWithActions {
		/// <summary>
		/// Hooks run before and after the show animation plays.
		/// </summary>
		void beforeWindowShown();
		void afterWindowShown();
		/// <summary>
		/// Hooks run before and after the hide animation plays.
		/// </summary>
		void beforeWindowHidden();
		void afterWindowHidden();
		/// <summary>
		/// Called when the fader behind the window is clicked.
		/// </summary>
		void onFaderClick();
	}
}
