/*
 * Each play method passes a fixed clip name to play. The first time a name is asked for, play
 * creates a USound from the path under Audio/sounds and caches it in a dictionary, so later calls
 * reuse the same player. The component is reached through instance, which makes its own GameObject
 * on first use, so no scene setup is needed before calling it.
 */
using System.Collections.Generic;
using flash.media;
using UnityEngine;

namespace com.evvidor.bigfarm
{
	/// <summary>
	/// The game's sound effects and music, one method a sound. It lives on the scene object named
	/// "BigFarmSounds", under which flash.media.USound hangs its sources: one a sound, made when it
	/// first plays; the music loops.
	/// </summary>
	public class BigFarmSounds : MonoBehaviour
	{
		private static BigFarmSounds _instance;

		public static BigFarmSounds instance
		{
			get
			{
				if (_instance == null)
				{
					// A new object is made when none exists yet, and also after the old one is
					// destroyed, because Unity's null check treats a destroyed component as null.
					_instance = new GameObject("BigFarmSounds").AddComponent<BigFarmSounds>();
				}
				return _instance;
			}
		}

		/// <summary>
		/// Keyed by clip name. A name whose USound.create returned null stays mapped to null, so
		/// later calls neither create it again nor play it.
		/// </summary>
		private readonly Dictionary<string, USound> _sounds = new Dictionary<string, USound>();

		/// <summary>
		/// Plays the sound through its USound; the music's source loops and follows the music switch.
		/// </summary>
		private void play(string sound)
		{
			USound player;
			if (!_sounds.TryGetValue(sound, out player))
			{
				player = _sounds[sound] = USound.create("Audio/sounds/" + sound);
				if (player != null && sound == "music")
				{
					AudioSource source = player.GetComponent<AudioSource>();
					source.loop = true;
					// The mute state is read from main.musicState only here, when the music source
					// is first made.
					source.mute = !main.musicState;
				}
			}
			if (player != null)
			{
				player.playOnce();
			}
		}

		/// <summary>
		/// Calling this again reuses the cached music player instead of creating a second source.
		/// </summary>
		public void InitializeMusic() { play("music"); }
		public void playClick() { play("click"); }
		public void playWrongAction() { play("wrong_action"); }
		public void playBonusOut() { play("bonus_out"); }
		public void playBonusTake() { play("bonus_take"); }
		public void playCoinOut() { play("coin_out"); }
		public void playCoinTake() { play("coin_take"); }
		public void playBuyCoins() { play("buy_coins"); }
		public void playBuyMoney() { play("buy_money"); }
		public void playBuyOil() { play("buy_oil"); }
		public void playSpeedUp() { play("speed_up"); }
		public void playLevelUp() { play("level_up"); }
		public void playMissionComplete() { play("mission_complete"); }
		public void playNewMission() { play("new_mission"); }
		public void playGrandOpen() { play("grand_open"); }
		public void playStartProduction() { play("start_production"); }
		public void playCollectBuildingBonus() { play("collect_building_bonus"); }
		public void playFaFa() { play("fafa"); }
		public void playCarBuy() { play("car_buy"); }
		public void playCarFueling() { play("car_fueling"); }
		public void playCarLoading() { play("car_loading"); }
		public void playCarCollectReward() { play("car_collect_reward"); }
		public void playEngineStartPetrol() { play("engine_start_petrol"); }
		public void playEngineStopPetrol() { play("engine_stop_petrol"); }
		public void playEngineStartDiesel() { play("engine_start_diesel"); }
		public void playEngineStopDiesel() { play("engine_stop_diesel"); }
		public void playEngineFishboat() { play("engine_fishboat"); }
		public void playEngineCruiseliner() { play("engine_cruiseliner"); }
		public void playEngineScienceboat() { play("engine_scienceboat"); }
		public void playEngineYacht() { play("engine_yacht"); }
	}
}
