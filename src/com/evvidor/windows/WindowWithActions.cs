using UnityEngine;
using com.symedor.bigfarm.graphics;
using flash.display;
using flash.events;
using flash.utils;
using flash.media;
using flash.net;
using flash.text;
using com.evvidor.bigfarm;
using com.symedor.bigfarm.enums;
using com.symedor.bigfarm.data;
using com.evvidor.runtime;
using com.evvidor.bigfarm.enums.achievements;
using com.evvidor.bigfarm.runtime;
using com.evvidor.validation;
using com.evvidor.sound;
using com.zentadex.rusthelper;
using com.zentadex.AddictLib;
using com.evvidor.geom;
using com.evvidor.bigfarm.@field;
using com.evvidor.services;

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
