// Stand-in for Unity's engine (not Unity's code): GameObjects and their components.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool _activeSelf = true;
        internal bool isAsset;
        /// <summary>The root of a copy Instantiate made (of a prefab, as a window, a HUD or a list's row).</summary>
        internal bool isCopy;
        private bool _dying;
        private string _tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool register)
        {
            this.name = name;
            // Each object made through these constructors gets a RectTransform as its first
            // component, which transform then returns. In Unity, an object made this way gets a
            // plain Transform unless a RectTransform is asked for.
            components.Add(new RectTransform { gameObjectField = this });
            if (register) StandIn.Engine.AddRoot(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is taken as the tag in this stub, unlike Unity, which throws when the tag is
        /// not defined in the project's tag list.
        /// </summary>
        public string tag { get { return _tag; } set { _tag = value; } }

        public bool activeSelf { get { return _activeSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || _dying || !_activeSelf) return false;
                var p = transform.parent;
                return p == null ? !isAsset : p.gameObject.activeInHierarchy;
            }
        }

        internal void SetActiveInternal(bool value) { _activeSelf = value; }

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            bool was = activeInHierarchy;
            _activeSelf = value;
            bool now = activeInHierarchy;
            if (was != now) StandIn.Engine.ActiveChanged(this, now);
        }

        public Component AddComponent(Type type)
        {
            return StandIn.Engine.AddComponent(this, type);
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        // The object it is called on is searched even when inactive (a window set up before it opens).
        public T GetComponentInChildren<T>(bool includeInactive) { return GetComponent(typeof(T)) is T own ? own : GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            var result = new List<Component>();
            Collect(this, type, includeInactive, result);
            return result.ToArray();
        }
        private static void Collect(GameObject go, Type type, bool includeInactive, List<Component> result)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            result.AddRange(go.components.Where(c => !c.destroyed && type.IsInstanceOfType(c)));
            foreach (var child in go.transform.children.ToArray()) Collect(child.gameObject, type, includeInactive, result);
        }

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (name.Contains("/"))
            {
                var parts = name.Trim('/').Split('/');
                foreach (var root in StandIn.Engine.Roots())
                {
                    if (root.name != parts[0] || !root.activeInHierarchy) continue;
                    var t = parts.Length == 1 ? root.transform : root.transform.Find(string.Join("/", parts.Skip(1)));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            return StandIn.Engine.ActiveGameObjects().FirstOrDefault(g => g.name == name);
        }
        internal override void DestroyNow()
        {
            if (destroyed) return;
            if (activeInHierarchy) StandIn.Engine.ActiveChanged(this, false);
            _dying = true;
            foreach (var child in transform.children.ToArray()) child.gameObject.DestroyNow();
            foreach (var c in components.ToArray())
            {
                if (c is MonoBehaviour) StandIn.Messages.Call(c, "OnDestroy");
                c.destroyed = true;
            }
            destroyed = true;
            transform.Detach();
            StandIn.Engine.RemoveRoot(this);
        }
    }
}
