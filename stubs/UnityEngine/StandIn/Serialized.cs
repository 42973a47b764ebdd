// Stand-in for Unity's engine (not Unity's code). Scenes and prefabs are not here, so this does the
// part of them that the code relies on: Filler gives each empty serialized field of a new component
// an object to point at, and Cloner does Instantiate (a copy of a hierarchy and its serialized fields).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine.StandIn
{
    internal static class Serialized
    {
        private static readonly Dictionary<Type, FieldInfo[]> _cache = new Dictionary<Type, FieldInfo[]>();

        /// <summary>The fields the engine would keep in a scene or a prefab for this type.</summary>
        public static FieldInfo[] Fields(Type type)
        {
            if (_cache.TryGetValue(type, out var fields)) return fields;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                bool engineType = IsEngineType(t);
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (engineType ? EngineInternal(f) : !UserSerialized(f)) continue;
                    list.Add(f);
                }
            }
            return _cache[type] = list.ToArray();
        }

        /// <summary>The engine's own classes (the knot build compiles them into the game's assembly,
        /// so the namespace tells them apart; the project declares no component in UnityEngine).</summary>
        public static bool IsEngineType(Type t)
        {
            var ns = t.Namespace;
            return ns != null && (ns == "UnityEngine" || ns.StartsWith("UnityEngine.", StringComparison.Ordinal));
        }

        private static bool EngineInternal(FieldInfo f)
        {
            return f.IsInitOnly || f.DeclaringType == typeof(Component) || f.DeclaringType == typeof(MonoBehaviour) || f.DeclaringType == typeof(Transform);
        }

        private static bool UserSerialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false) || f.Name.Contains("<")) return false;
            if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        public static bool IsPlaceholderAsset(Type t)
        {
            return t == typeof(Sprite) || typeof(Texture).IsAssignableFrom(t) || t == typeof(Material)
                || typeof(RuntimeAnimatorController).IsAssignableFrom(t) || t == typeof(AudioClip) || t == typeof(AnimationClip);
        }

        public static Object Placeholder(Type t, string name)
        {
            if (t == typeof(Sprite)) return Sprite.Blank(name);
            var o = (Object)Activator.CreateInstance(t, true);
            o.name = name;
            return o;
        }
    }

    internal static class Filler
    {
        private static readonly List<Type> _chain = new List<Type>();

        public static void Fill(Component c)
        {
            _chain.Add(c.GetType());
            try { FillFields(c); }
            finally { _chain.RemoveAt(_chain.Count - 1); }
        }

        private static void FillFields(Component c)
        {
            bool prefabList = c.GetType().GetCustomAttributes(true).Any(a => a.GetType().Name == "PrefabAttribute");
            foreach (var f in Serialized.Fields(c.GetType()))
            {
                if (Serialized.IsEngineType(f.DeclaringType)) continue;
                var current = f.GetValue(c);
                if (current is Object o ? (bool)o : current != null) continue;
                var t = f.FieldType;
                object value = null;
                bool prefab = prefabList || f.Name.EndsWith("prefab", StringComparison.OrdinalIgnoreCase);
                if (t == typeof(GameObject))
                    value = Child(c, f.Name, prefab).gameObject;
                else if (typeof(Component).IsAssignableFrom(t))
                {
                    if (t.IsAbstract || t.IsGenericTypeDefinition || _chain.Contains(t)) continue;
                    var child = Child(c, f.Name, prefab);
                    value = Engine.AddComponent(child.gameObject, Named(t, f.Name));
                    Wiring.Wire(c, f.Name, (Component)value);
                }
                else if (Serialized.IsPlaceholderAsset(t) && !t.IsAbstract)
                    value = Serialized.Placeholder(t, f.Name);
                else if (t.IsArray)
                    value = System.Array.CreateInstance(t.GetElementType(), 0);
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                    value = Activator.CreateInstance(t);
                else if (typeof(Events.UnityEventBase).IsAssignableFrom(t) && !t.IsAbstract)
                    value = Activator.CreateInstance(t);
                if (value != null) f.SetValue(c, value);
            }
            Wiring.AddButtons(c);
        }

        private static readonly Dictionary<(Type, string), Type> _named = new Dictionary<(Type, string), Type>();

        /// <summary>The class a prefab carries for a field: the field's type, or the one subclass of it
        /// that the field is named after (_productionEffect of type EffectFactoryItem holds a ProductionEffect).</summary>
        private static Type Named(Type t, string fieldName)
        {
            if (t.IsSealed || Serialized.IsEngineType(t)) return t;
            if (_named.TryGetValue((t, fieldName), out var known)) return known;
            return _named[(t, fieldName)] = FindNamed(t, fieldName);
        }

        private static Type FindNamed(Type t, string fieldName)
        {
            var n = (fieldName.StartsWith("m_") ? fieldName.Substring(2) : fieldName.TrimStart('_'));
            if (n.EndsWith("prefab", StringComparison.OrdinalIgnoreCase)) n = n.Substring(0, n.Length - 6);
            if (n.Length == 0) return t;
            Type[] types;
            try { types = t.Assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
            var subs = types.Where(x => x != t && t.IsAssignableFrom(x) && !x.IsAbstract && !x.IsGenericTypeDefinition).ToList();
            var exact = subs.Where(x => string.Equals(x.Name, n, StringComparison.OrdinalIgnoreCase)).ToList();
            if (exact.Count == 1) return exact[0];
            var ending = subs.Where(x => x.Name.EndsWith(n, StringComparison.OrdinalIgnoreCase)).ToList();
            return ending.Count == 1 ? ending[0] : t;
        }

        /// <summary>The object a field points at: a part of the holder (a child covering it), or, for a
        /// field named ...Prefab or any field of a prefab list (a class marked [Prefab]), a prefab asset of
        /// its own outside the scene, which only Instantiate's copies bring to life.</summary>
        private static Transform Child(Component c, string name, bool prefab)
        {
            var go = new GameObject(name, false);
            if (prefab) go.isAsset = true;
            else go.transform.SetParentInternal(c.transform);
            ((RectTransform)go.transform).Stretch();
            return go.transform;
        }
    }

    internal static class Cloner
    {
        public static Object Clone(Object original, Transform parent)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                var copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var root = CopyTree(source, map);
            root.name = source.name + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            if (parent != null) root.transform.SetParentInternal(parent);
            else Engine.AddRoot(root);
            if (root.activeInHierarchy) Engine.ActiveChanged(root, true);
            return map[original] as Object ?? root;
        }

        private static GameObject CopyTree(GameObject from, Dictionary<object, object> map)
        {
            var to = new GameObject(from.name, false);
            to.SetActiveInternal(from.activeSelf);
            to.tag = from.tag;
            to.transform.localPosition = from.transform.localPosition;
            to.transform.localRotation = from.transform.localRotation;
            to.transform.localScale = from.transform.localScale;
            ((RectTransform)to.transform).CopyRectFrom((RectTransform)from.transform);
            map[from] = to;
            map[from.transform] = to.transform;
            foreach (var c in from.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObjectField = to;
                to.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in from.transform.children)
                CopyTree(child.gameObject, map).transform.SetParentInternal(to.transform);
            return to;
        }

        private static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            foreach (var f in Serialized.Fields(from.GetType()))
                f.SetValue(to, Remap(f.GetValue(from), f.FieldType, map));
        }

        private static object Remap(object value, Type declared, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) return value;
            if (map.TryGetValue(value, out var mapped)) return mapped;
            if (value is Object) return value;
            if (value is Events.UnityEventBase ev)
            {
                var copy = (Events.UnityEventBase)Activator.CreateInstance(value.GetType());
                foreach (var (target, method) in ev.persistent)
                    copy.AddPersistent(map.TryGetValue(target, out var t) ? (Object)t : target, method);
                return copy;
            }
            if (value is System.Array arr)
            {
                var copy = System.Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(Remap(arr.GetValue(i), null, map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(Remap(item, null, map));
                return copy;
            }
            var type = value.GetType();
            if (type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type))
            {
                var copy = type.IsValueType ? value : RuntimeHelpers.GetUninitializedObject(type);
                if (!type.IsValueType) map[value] = copy;
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    f.SetValue(copy, Remap(f.GetValue(value), f.FieldType, map));
                return copy;
            }
            return value;
        }
    }
}
