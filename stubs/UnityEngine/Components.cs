// Stand-in for Unity's engine (not Unity's code): built-in components kept as state. Nothing is drawn;
// an Animator keeps its controller and when its state began, and shows and hides its part on a trigger.
using System;
using System.Collections.Generic;
using System.Linq;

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

        /// <summary>Set for the Animator a script holds in a field (StandIn.Filler), whose part starts hidden.</summary>
        internal bool plays;

        public void Play(string stateName) { _stateStart = Time.time; }

        /// <summary>The clips are not here: a script's Animator shows its part on a trigger "Show" and hides it on
        /// "Hide"; "XShow" and "XHide" show and hide the part beside it named for X (BankWindow2's "MainShow": _mainPane).</summary>
        public void SetTrigger(string name)
        {
            var show = name.EndsWith("Show", StringComparison.OrdinalIgnoreCase);
            if (!plays || !show && !name.EndsWith("Hide", StringComparison.OrdinalIgnoreCase)) return;
            var x = name.Substring(0, name.Length - 4);
            var part = x == "" ? transform : transform.parent.children.FirstOrDefault(c => c.name.IndexOf(x, StringComparison.OrdinalIgnoreCase) >= 0);
            if (part != null) part.gameObject.SetActive(show);
        }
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
