// Stand-in for Unity's engine (not Unity's code): built-in components kept as state. Nothing is drawn;
// an Animator keeps its controller and when its state began.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public Material material { get; set; } = new Material { name = "Default" };
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class RuntimeAnimatorController : Object
    {
    }

    /// <summary>An animation: only its name; nothing is played.</summary>
    public class AnimationClip : Object
    {
    }

    /// <summary>A controller whose clips are swapped by name: the swaps are kept and read back.</summary>
    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        private readonly Dictionary<string, AnimationClip> _overrides = new Dictionary<string, AnimationClip>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public AnimationClip this[string name]
        {
            get { AnimationClip c; return _overrides.TryGetValue(name, out c) ? c : null; }
            set { _overrides[name] = value; }
        }
    }

    public struct AnimatorStateInfo
    {
        public float length { get; internal set; }
        public float normalizedTime { get; internal set; }
    }

    /// <summary>Keeps its controller and when its state began; plays nothing.</summary>
    public class Animator : Behaviour
    {
        private float _stateStart;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public void Play(string stateName) { _stateStart = Time.time; }
        public void SetTrigger(string name) { }
        public float speed { get; set; } = 1f;
        public void SetBool(string name, bool value)
        {
            // The clips are not here: a show/hide driven by "Visible" ends after a moment with the end event its
            // clip sends, a public On...ShowComplete / On...HideComplete of the object's scripts (CollectionTray).
            if (name != "Visible" || runtimeAnimatorController != null) return;
            foreach (var script in new List<Component>(gameObject.components))
                foreach (var m in script.GetType().GetMethods())
                    if (script is MonoBehaviour b && m.Name.StartsWith("On") && m.Name.EndsWith(value ? "ShowComplete" : "HideComplete") && m.GetParameters().Length == 0)
                        b.Invoke(m.Name, 0.5f);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { length = 1f, normalizedTime = Time.time - _stateStart };
        }
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}
