// Stand-in for Unity's engine (not Unity's code): sound plays nothing. A clip loads at once when asked; a
// source keeps its settings, and after Play a looping clip plays on while a one-shot clip, which has no
// length here, is over at once.
namespace UnityEngine
{
    public enum AudioDataLoadState { Unloaded = 0, Loading = 1, Loaded = 2, Failed = 3 }

    public class AudioClip : Object
    {
        public AudioDataLoadState loadState { get; private set; } = AudioDataLoadState.Unloaded;
        public bool LoadAudioData() { loadState = AudioDataLoadState.Loaded; return true; }
    }

    public class AudioSource : Behaviour
    {
        private bool _playing;

        public AudioClip clip { get; set; }
        public bool mute { get; set; }
        public bool loop { get; set; }
        public bool isPlaying { get { return _playing && loop && clip != null && enabled && gameObject.activeInHierarchy; } }

        public void Play() { _playing = true; }
    }
}
