// Stand-in for Unity's engine (not Unity's code): the scene and the frame loop that runs the
// MonoBehaviour messages and the coroutines. The player (stubs/Player) and the tests drive it with Step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.StandIn
{
    public static class Engine
    {
        private static readonly List<GameObject> _roots = new List<GameObject>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<(Object obj, float at)> _pendingDestroy = new List<(Object, float)>();
        private static readonly List<(MonoBehaviour target, string method, float at)> _invokes = new List<(MonoBehaviour, string, float)>();
        private static float _fixedAccumulator;

        /// <summary>True while no frame should run any more (Application.Quit was called).</summary>
        public static bool QuitRequested { get; internal set; }

        internal static void AddRoot(GameObject go) { if (!_roots.Contains(go)) _roots.Add(go); }
        internal static void RemoveRoot(GameObject go) { _roots.Remove(go); }

        public static IEnumerable<GameObject> Roots() { return _roots.ToArray(); }

        /// <summary>The objects active in hierarchy (an inactive object's subtree is not walked).</summary>
        internal static List<GameObject> ActiveGameObjects()
        {
            var result = new List<GameObject>();
            foreach (var r in _roots.ToArray()) Walk(r.transform, result);
            return result;
        }
        private static void Walk(Transform t, List<GameObject> result)
        {
            if (!t.gameObject.activeInHierarchy) return;
            result.Add(t.gameObject);
            foreach (var c in t.children.ToArray()) Walk(c, result);
        }

        /// <summary>The active objects from the top of the screen down: the scene's own layers topmost (last drawn)
        /// first, so the top window comes before the one under it and the windows before the HUD; inside a
        /// prefab's copy (a window, a HUD, a list's row) in reading order.</summary>
        public static List<GameObject> ActiveFromTheTop()
        {
            var result = new List<GameObject>();
            foreach (var r in _roots.ToArray().Reverse()) FromTheTop(r.transform, false, result);
            return result;
        }
        private static void FromTheTop(Transform t, bool inCopy, List<GameObject> result)
        {
            if (!t.gameObject.activeInHierarchy) return;
            result.Add(t.gameObject);
            inCopy |= t.gameObject.isCopy;
            var children = t.children.ToArray();
            if (!inCopy) System.Array.Reverse(children);
            foreach (var c in children) FromTheTop(c, inCopy, result);
        }

        /// <summary>Destroys every object of the scene.</summary>
        public static void UnloadScene()
        {
            foreach (var r in _roots.ToArray()) r.DestroyNow();
        }

        /// <summary>Empties the whole scene, stops every coroutine and resets the clocks.</summary>
        public static void Reset()
        {
            UnloadScene();
            _roots.Clear(); _coroutines.Clear(); _pendingDestroy.Clear(); _invokes.Clear();
            _fixedAccumulator = 0; QuitRequested = false;
            Time.Reset();
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == typeof(Transform) || type == typeof(RectTransform)) return go.transform;
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
                throw new ArgumentException("AddComponent asking for invalid type " + type);
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObjectField = go;
            go.components.Add(c);
            Filler.Fill(c);
            c.Added();
            if (c is MonoBehaviour mb && go.activeInHierarchy) Wake(mb);
            return c;
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Messages.Call(mb, "Awake");
            }
            if (IsLive(mb)) Messages.Call(mb, "OnEnable");
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            var behaviours = new List<MonoBehaviour>();
            CollectBehaviours(go.transform, behaviours);
            foreach (var mb in behaviours)
            {
                if (mb.destroyed) continue;
                if (active) Wake(mb);
                else if (mb.enabled) Messages.Call(mb, "OnDisable");
            }
            if (!active)
                foreach (var co in _coroutines.ToArray())
                    if (co.owner != null && (co.owner.gameObject == go || co.owner.transform.IsChildOf(go.transform))) co.Stop();
        }
        private static void CollectBehaviours(Transform t, List<MonoBehaviour> list)
        {
            list.AddRange(t.gameObject.components.OfType<MonoBehaviour>());
            foreach (var c in t.children.ToArray()) if (c.gameObject.activeSelf) CollectBehaviours(c, list);
        }

        internal static void EnabledChanged(MonoBehaviour mb, bool enabled)
        {
            if (enabled) Wake(mb); else Messages.Call(mb, "OnDisable");
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            _pendingDestroy.Add((obj, Time.time + Math.Max(0f, delay)));
        }

        /// <summary>Runs one frame of the given length: Start, FixedUpdate, Update, coroutines, LateUpdate, OnGUI, destroys.</summary>
        public static void Step(float deltaTime)
        {
            FlushDestroys();
            Time.Advance(deltaTime);
            var behaviours = ActiveBehaviours();
            foreach (var mb in behaviours)
                if (!mb.started && IsLive(mb)) { mb.started = true; Messages.CallStart(mb); }
            _fixedAccumulator += deltaTime;
            // There is no cap here on how many FixedUpdate runs one long frame makes; Unity limits
            // the catch-up with Time.maximumDeltaTime.
            while (_fixedAccumulator >= Time.fixedDeltaTime)
            {
                _fixedAccumulator -= Time.fixedDeltaTime;
                foreach (var mb in behaviours) if (IsLive(mb)) Messages.Call(mb, "FixedUpdate");
            }
            PlaceCanvases();
            PointerEvents();
            foreach (var mb in behaviours) if (IsLive(mb)) Messages.Call(mb, "Update");
            foreach (var co in _coroutines.ToArray()) co.Tick();
            RunInvokes();
            _coroutines.RemoveAll(c => c.done);
            foreach (var mb in behaviours) if (IsLive(mb)) Messages.Call(mb, "LateUpdate");
            // OnGUI runs once a frame here; Unity may call it several times a frame, once per GUI
            // event.
            foreach (var mb in behaviours) if (IsLive(mb)) Messages.Call(mb, "OnGUI");
            FlushDestroys();
            Input.EndFrame();
        }

        internal static void ScheduleInvoke(MonoBehaviour target, string method, float delay)
        {
            _invokes.Add((target, method, Time.time + Math.Max(0f, delay)));
        }

        private static void RunInvokes()
        {
            foreach (var i in TakeDue(_invokes, x => x.at)) if (i.target) Messages.Call(i.target, i.method);
        }

        /// <summary>Root canvases cover the screen (see Canvas).</summary>
        private static void PlaceCanvases()
        {
            foreach (var root in _roots.ToArray()) PlaceCanvases(root.transform);
        }
        private static void PlaceCanvases(Transform t)
        {
            var canvas = t.GetComponent<Canvas>();
            if (canvas != null && canvas.enabled) { canvas.PlaceOnScreen(); return; }
            foreach (var c in t.children.ToArray()) PlaceCanvases(c);
        }

        /// <summary>The event system hands the pointer to the UI; the scene gets one when it has none.</summary>
        private static void PointerEvents()
        {
            var es = EventSystems.EventSystem.current;
            if (!es)
            {
                if (!Input.pressed && !Input.wasPressed) return;
                // Unity creates no event system at runtime; without one in the scene, its UI gets
                // no pointer input.
                es = new GameObject("EventSystem").AddComponent<EventSystems.EventSystem>();
            }
            if (es.isActiveAndEnabled) es.Process();
        }

        /// <summary>Destroys what Object.Destroy asked for and is due.</summary>
        private static void FlushDestroys()
        {
            foreach (var p in TakeDue(_pendingDestroy, x => x.at)) if (p.obj) p.obj.DestroyNow();
        }

        /// <summary>Takes out of the list, in order, the items whose time has come.</summary>
        private static List<T> TakeDue<T>(List<T> list, Func<T, float> at)
        {
            var due = list.Where(x => at(x) <= Time.time).ToList();
            list.RemoveAll(x => due.Contains(x));
            return due;
        }

        private static bool IsLive(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }

        private static List<MonoBehaviour> ActiveBehaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var root in _roots.ToArray()) if (root.activeInHierarchy) CollectBehaviours(root.transform, list);
            return list.Where(IsLive).ToList();
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner != null && !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine);
            _coroutines.Add(co);
            co.Tick();
            return co;
        }

        internal static void StopCoroutine(MonoBehaviour owner, Coroutine routine) { if (routine != null && routine.owner == owner) routine.Stop(); }
        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var co in _coroutines.ToArray()) if (co.owner == owner && co.root == routine) co.Stop();
        }
        internal static void StopCoroutine(MonoBehaviour owner, string methodName)
        {
            foreach (var co in _coroutines.ToArray()) if (co.owner == owner && co.methodName == methodName) co.Stop();
        }
        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (var co in _coroutines.ToArray()) if (co.owner == owner) co.Stop();
        }
    }
}
