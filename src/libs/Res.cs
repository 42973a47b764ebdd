/*
 * Loads a Unity Sprite from Resources at BigFarmGlobals.GUI_URL plus the given relative path; a
 * missing asset yields null.
 */
using System.Runtime;

using flash.display;
using flash.net;
using flash.utils;
using flash.media;
using flash.events;
using flash.xml;


namespace libs {
public static class  Res        {
		public static UnityEngine.Sprite getGuiSprite(string s)        {
			return UnityEngine.Resources.Load<UnityEngine.Sprite>(com.evvidor.bigfarm.BigFarmGlobals.GUI_URL + s);
		}
	}
}
