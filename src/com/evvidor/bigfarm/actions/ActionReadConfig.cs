/*
 * Maps the device's system language to a two-letter code stored in BigFarmGlobals.LANGUAGE,
 * completes at once, and then moves the loading bar to 5 percent.
 */
using com.evvidor.actions;
using EcoFarm;
using EcoFarm.Core;
using UnityEngine;
using Game = EcoFarm.Game;

namespace com.evvidor.bigfarm.actions
{
	
	public class ActionReadConfig : Action
    {

        public ActionReadConfig() { }

		#region Overrides

		override public void onActionStart()
		{
			ReadMobileConfig();
		}
		#endregion


        /// <summary>
        /// Only Russian, German, Turkish, Portuguese, French and Spanish get their own code. Every
        /// other language, including Unknown, falls back to "en".
        /// </summary>
        private void ReadMobileConfig()
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Russian:
                    BigFarmGlobals.LANGUAGE = "ru";
                    break;
                case SystemLanguage.German:
                    BigFarmGlobals.LANGUAGE = "de";
                    break;
                case SystemLanguage.Turkish:
                    BigFarmGlobals.LANGUAGE = "tr";
                    break;
                case SystemLanguage.Portuguese:
                    BigFarmGlobals.LANGUAGE = "pt";
                    break;
                case SystemLanguage.French:
                    BigFarmGlobals.LANGUAGE = "fr";
                    break;
                case SystemLanguage.Spanish:
                    BigFarmGlobals.LANGUAGE = "es";
                    break;
                default:
                    BigFarmGlobals.LANGUAGE = "en";
                    break;
            }
            // Nothing here is asynchronous, so the action ends within the onActionStart call.
            finishAction();
        }


        public override void onActionFinish()
		{
            Game.Facade.UserInterface.LoadingScreen.ProgressBar.goToPercent(5);
		}
		
	}
}
