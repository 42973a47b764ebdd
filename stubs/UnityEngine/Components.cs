// Stand-in for Unity's engine (not Unity's code): built-in components kept as state. Nothing is drawn
// and no sound is played; an Animator keeps what it is told.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }
        public Material material { get; set; } = new Material { name = "Default" };
        public Material sharedMaterial { get { return material; } set { material = value; } }
        public Material[] materials { get { return new[] { material }; } set { material = value.Length > 0 ? value[0] : null; } }
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public enum SpriteDrawMode { Simple, Sliced, Tiled }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public SpriteDrawMode drawMode { get; set; }
        public Vector2 size { get; set; }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        private readonly Dictionary<string, AnimationClip> _overrides = new Dictionary<string, AnimationClip>();
        public AnimatorOverrideController() { }
        public AnimatorOverrideController(RuntimeAnimatorController controller) { runtimeAnimatorController = controller; }
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public AnimationClip this[string name]
        {
            get { return _overrides.TryGetValue(name, out var c) ? c : null; }
            set { _overrides[name] = value; }
        }
    }

    public class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
        public float frameRate { get; set; } = 60f;
        public bool legacy { get; set; }
    }

    public struct AnimatorStateInfo
    {
        internal int hash;
        public float length { get; internal set; }
        public float normalizedTime { get; internal set; }
        public int shortNameHash { get { return hash; } }
        public int fullPathHash { get { return hash; } }
        public bool IsName(string name) { return Animator.StringToHash(name) == hash; }
        public bool loop { get { return false; } }
        public float speed { get { return 1f; } }
    }

    /// <summary>Keeps what it is told: controller, state, triggers and parameters; plays nothing.</summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();
        private readonly HashSet<string> _triggers = new HashSet<string>();
        private string _state = "";
        private float _stateStart;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        public string CurrentState { get { return _state; } }

        public static int StringToHash(string name) { return name == null ? 0 : name.GetHashCode(); }

        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
        public void Play(string stateName, int layer, float normalizedTime) { _state = stateName; _stateStart = Time.time; }
        public void Play(int stateNameHash) { _state = stateNameHash.ToString(); _stateStart = Time.time; }
        public void CrossFade(string stateName, float duration) { Play(stateName); }
        public void Rebind() { _state = ""; }
        public void Update(float deltaTime) { }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { hash = StringToHash(_state), length = 1f, normalizedTime = Time.time - _stateStart };
        }

        public void SetTrigger(string name) { _triggers.Add(name); }
        public void ResetTrigger(string name) { _triggers.Remove(name); }
        public bool IsTriggerSet(string name) { return _triggers.Contains(name); }
        public void SetBool(string name, bool value) { _parameters[name] = value; }
        public bool GetBool(string name) { return _parameters.TryGetValue(name, out var v) && (bool)v; }
        public void SetInteger(string name, int value) { _parameters[name] = value; }
        public int GetInteger(string name) { return _parameters.TryGetValue(name, out var v) ? (int)v : 0; }
        public void SetFloat(string name, float value) { _parameters[name] = value; }
        public float GetFloat(string name) { return _parameters.TryGetValue(name, out var v) ? (float)v : 0f; }
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public enum AudioDataLoadState { Unloaded, Loading, Loaded, Failed }

    public class AudioClip : Object
    {
        public float length { get; set; }
        public AudioDataLoadState loadState { get; private set; } = AudioDataLoadState.Loaded;
        public bool LoadAudioData() { loadState = AudioDataLoadState.Loaded; return true; }
    }

    /// <summary>Keeps its settings; plays nothing, so it is never playing.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool mute { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get { return false; } }
        public float time { get; set; }
        public void Play() { }
        public void Play(ulong delay) { }
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public void Stop() { }
        public void Pause() { }
        public void UnPause() { }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { menuItem = itemName; }
        public readonly string menuItem;
    }
}

namespace UnityEngine
{
    /// <summary>A camera: only its use as a type is here until a caller needs more.</summary>
    public class Camera : Behaviour
    {
    }
}
