using UnityEngine;

namespace EcoFarm.Game
{
    /// <summary>
    /// Music and sound switches, kept in PlayerPrefs ("music", "sound") where main reads them at start.
    /// Looping sources count as music, the others as sounds.
    /// </summary>
    public class AudioManager
    {
        private const string KeySound = "sound";
        private const string KeyMusic = "music";

        public bool SoundsEnabled
        {
            get { return main.soundState; }
            set
            {
                main.soundState = value;
                PlayerPrefs.SetString(KeySound, value ? "true" : "false");
                PlayerPrefs.Save();
                UpdateAudioState();
            }
        }

        public bool MusicEnabled
        {
            get { return main.musicState; }
            set
            {
                main.musicState = value;
                PlayerPrefs.SetString(KeyMusic, value ? "true" : "false");
                PlayerPrefs.Save();
                UpdateAudioState();
            }
        }

        public void UpdateAudioState()
        {
            foreach (AudioSource source in Object.FindObjectsOfType<AudioSource>())
                source.mute = source.loop ? !main.musicState : !main.soundState;
        }
    }
}
