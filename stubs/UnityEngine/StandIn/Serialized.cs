// Stand-in for Unity's engine (not Unity's code). Scenes and prefabs are not here, so this does the
// part of them that the code relies on: Filler gives each empty serialized field of a new component
// an object to point at, and Cloner does Instantiate (a copy of a hierarchy and its serialized fields).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;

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

        /// <summary>A field's name without its "m_" or leading "_".</summary>
        public static string BareName(string fieldName) { return fieldName.StartsWith("m_") ? fieldName.Substring(2) : fieldName.TrimStart('_'); }

        private static Dictionary<string, string> _values;

        /// <summary>A value a prefab sets that no code settles (a list's row size): Resources/serialized.txt,
        /// one "Class field numbers..." a line (a Vector2/Vector3 or a number).</summary>
        public static object Value(FieldInfo f)
        {
            if (_values == null)
            {
                var file = System.IO.Path.Combine(Application.dataPath, "Resources", "serialized.txt");
                _values = !System.IO.File.Exists(file) ? new Dictionary<string, string>() : System.IO.File.ReadAllLines(file)
                    .Select(l => l.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries)).Where(l => l.Length == 3 && !l[0].StartsWith("#"))
                    .ToDictionary(l => l[0] + " " + l[1], l => l[2]);
            }
            if (!_values.TryGetValue(f.DeclaringType.FullName + " " + f.Name, out var text)) return null;
            var n = text.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(x => float.Parse(x, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
            if (f.FieldType == typeof(Vector3)) return new Vector3(n[0], n[1], n[2]);
            if (f.FieldType == typeof(Vector2)) return new Vector2(n[0], n[1]);
            return Convert.ChangeType(n[0], f.FieldType);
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
        private const int ArtArrayLength = 16;
        private const int SlotCount = 5;

        public static void Fill(Component c)
        {
            _chain.Add(c.GetType());
            try { FillFields(c, c); }
            finally { _chain.RemoveAt(_chain.Count - 1); }
            Wiring.AddButtons(c);
        }

        /// <summary>A ScriptableObject asset for a field: a new one, its own fields filled the same way.</summary>
        private static ScriptableObject Asset(Type t, string name, Component holder)
        {
            var so = (ScriptableObject)Activator.CreateInstance(t, true);
            so.name = name;
            _chain.Add(t);
            try { FillFields(so, holder); }
            finally { _chain.RemoveAt(_chain.Count - 1); }
            return so;
        }

        /// <summary>Fills the empty serialized fields of a component, or of a ScriptableObject (whose
        /// objects are then prefab assets, as an asset holds no scene parts).</summary>
        private static void FillFields(Object c, Component holder)
        {
            bool prefabList = !(c is Component) || c.GetType().GetCustomAttributes(true).Any(a => a.GetType().Name == "PrefabAttribute");
            foreach (var f in Serialized.Fields(c.GetType()))
            {
                if (Serialized.IsEngineType(f.DeclaringType)) continue;
                if (Serialized.Value(f) is object set) { f.SetValue(c, set); continue; }
                var current = f.GetValue(c);
                if (current is Object o ? (bool)o : current != null) continue;
                var t = f.FieldType;
                object value = null;
                bool prefab = prefabList || f.Name.EndsWith("prefab", StringComparison.OrdinalIgnoreCase);
                if (t == typeof(GameObject))
                    value = Part(holder, f.Name, prefab, true).gameObject;
                // A scene object's camera field points at the scene's camera tagged MainCamera (GameGround, CameraController).
                else if (t == typeof(Camera) && !prefab && Camera.main != null && Camera.main.gameObject.tag == "MainCamera")
                    value = Camera.main;
                // A script's own picture is on its object (ShopAssetIcon takes its object's Image when _image is empty).
                else if (t == typeof(UI.Image) && f.Name == "_image" && c is Component self)
                    value = self.GetComponent<UI.Image>() ?? Engine.AddComponent(self.gameObject, t);
                else if (typeof(Component).IsAssignableFrom(t))
                {
                    if (t.IsAbstract || t.IsGenericTypeDefinition || _chain.Contains(t)) continue;
                    var child = Part(holder, f.Name, prefab, !Serialized.IsEngineType(t));
                    value = Engine.AddComponent(child.gameObject, Named(t, f.Name));
                    // A script's Animator plays the show and hide of its part: the part starts hidden (Animator.SetTrigger).
                    if (value is Animator shown) { shown.plays = true; child.gameObject.SetActiveInternal(false); }
                    // A button comes with its label, as Unity makes one (the scripts write it through GetComponentInChildren<Text>).
                    if (value.GetType() == typeof(UI.Button)) Engine.AddComponent(Part(child, "Text", false, false).gameObject, typeof(UI.Text));
                    // A scroll view comes with its viewport and content, as Unity makes one (the shop, trips and inventory lists scroll its content).
                    if (value is UI.ScrollRect scroll)
                    {
                        scroll.viewport = (RectTransform)Part(child, "Viewport", false, false);
                        scroll.content = (RectTransform)Part(scroll.viewport, "Content", false, false);
                    }
                    // The prefabs' texts are outlined (PriceElement recolours the Outline of its text).
                    if (value.GetType() == typeof(UI.Text)) Engine.AddComponent(child.gameObject, typeof(UI.Outline));
                    // A game part that takes the pointer is a UI element its prefab draws (InteractiveResource reads its Image);
                    // so is a list's row made from a "...ItemPrefab" field (MissionsListWindowItem colours its background Image).
                    if ((value is EventSystems.IEventSystemHandler || f.Name.EndsWith("ItemPrefab", StringComparison.OrdinalIgnoreCase))
                        && !Serialized.IsEngineType(t) && child.GetComponent<UI.Graphic>() == null)
                        Engine.AddComponent(child.gameObject, typeof(UI.Image));
                    if (c is Component owner) Wiring.Wire(owner, f.Name, (Component)value);
                    Place((Component)value);
                }
                else if (typeof(ScriptableObject).IsAssignableFrom(t))
                {
                    if (t.IsAbstract || t.IsGenericTypeDefinition || _chain.Contains(t)) continue;
                    value = Asset(t, f.Name, holder);
                }
                else if (Serialized.IsPlaceholderAsset(t) && !t.IsAbstract)
                    value = Serialized.Placeholder(t, f.Name);
                else if (t.IsArray && Serialized.IsPlaceholderAsset(t.GetElementType()) && !t.GetElementType().IsAbstract)
                {
                    // Art arrays are indexed by fixed positions (a tile set): missing art is blanks, enough of them.
                    var art = System.Array.CreateInstance(t.GetElementType(), ArtArrayLength);
                    for (int i = 0; i < art.Length; i++) art.SetValue(Serialized.Placeholder(t.GetElementType(), f.Name + i), i);
                    value = art;
                }
                else if (t.IsArray && Keys(c.GetType(), t.GetElementType()) is object[] keys)
                    value = Row(holder, t.GetElementType(), keys);
                // A row of slots the code fills by position (bonus days, a collection's elements, extra goods): a few parts.
                else if (t.IsArray && typeof(Component).IsAssignableFrom(t.GetElementType()) && !Serialized.IsEngineType(t.GetElementType()) && !t.GetElementType().IsAbstract)
                {
                    var slots = System.Array.CreateInstance(t.GetElementType(), SlotCount);
                    for (int i = 0; i < SlotCount; i++)
                        slots.SetValue(Engine.AddComponent(Part(holder, f.Name + i, prefab, true).gameObject, t.GetElementType()), i);
                    value = slots;
                }
                else if (t.IsArray)
                    value = System.Array.CreateInstance(t.GetElementType(), 0);
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                    value = Activator.CreateInstance(t);
                else if (typeof(Events.UnityEventBase).IsAssignableFrom(t) && !t.IsAbstract)
                    value = Activator.CreateInstance(t);
                if (value != null) f.SetValue(c, value);
            }
            LinkPanes(c);
            Nest(c);
        }

        /// <summary>Where a part for a field stands. One that holds parts of its own (a window, a pane, a list, a HUD)
        /// covers its holder; a leaf (a picture, a label, a game script with no parts, such as a drag icon) is
        /// 100 x 100 at its holder's centre, as the engine makes a new UI object; a button or toggle, whose place
        /// only the prefab knew, takes no room (the player's click presses it). A game script that takes the
        /// pointer lies under its holder's other parts, as a scene lays the field's input surface under the HUD
        /// and the windows.</summary>
        internal static void Place(Component c)
        {
            var rt = (RectTransform)c.transform;
            var t = c.GetType();
            if (c is UI.Selectable) rt.Centre(Vector2.zero);
            else if (c is UI.Graphic || !Serialized.IsEngineType(t) && !Serialized.Fields(t).Any(f => !Serialized.IsEngineType(f.DeclaringType) && IsPart(f.FieldType)))
                rt.Centre(new Vector2(100f, 100f));
            if (c is EventSystems.IEventSystemHandler && !(c is UI.Selectable) && !Serialized.IsEngineType(t)) rt.SetAsFirstSibling();
        }
        private static bool IsPart(Type t)
        {
            var e = t.IsArray ? t.GetElementType() : t.IsGenericType ? t.GetGenericArguments()[0] : t;
            return e == typeof(GameObject) || typeof(Component).IsAssignableFrom(e);
        }

        /// <summary>A part stands inside the holder's part that is its container or block, named for the same thing:
        /// InventoryWindow's _popup in _popupContainer, InventoryPopup's _btnUse in _blockUse (which its mode shows).</summary>
        private static void Nest(Object c)
        {
            var parts = Serialized.Fields(c.GetType()).Select(f => (f.Name, part: (f.GetValue(c) as Component)?.transform ?? (f.GetValue(c) as GameObject)?.transform))
                .Where(p => p.part != null && !p.part.gameObject.isAsset).ToList();
            foreach (var (name, part) in parts)
                foreach (var (boxName, box) in parts)
                    if (box != part && Regex.IsMatch(boxName, "block|container", RegexOptions.IgnoreCase) && For(name) != "" && For(boxName) == For(name) && part.parent == box.parent)
                        part.SetParentInternal(box);
        }

        /// <summary>What a part is named for: its field's name without "_", "btn", "button", "block" or "container".</summary>
        private static string For(string field) { return Regex.Replace(field, "^_|btn|button|block|container", "", RegexOptions.IgnoreCase).ToLowerInvariant(); }

        /// <summary>A row of tabs shows the holder's panes, declared in the same order as its tab names
        /// (TripsWindow: trips, garage, collection and _paneTrips, _paneVehicles, _paneCollection).</summary>
        private static void LinkPanes(Object c)
        {
            var panes = Serialized.Fields(c.GetType()).Where(f => typeof(Component).IsAssignableFrom(f.FieldType) && f.Name.IndexOf("pane", StringComparison.OrdinalIgnoreCase) >= 0)
                .Select(f => f.GetValue(c) as Component).ToArray();
            foreach (var f in Serialized.Fields(c.GetType()).Where(f => f.FieldType.IsArray && Key(f.FieldType.GetElementType()) != null))
            {
                var pane = Serialized.Fields(f.FieldType.GetElementType()).FirstOrDefault(g => g.FieldType == typeof(GameObject) && g.Name.TrimStart('_') == "pane");
                if (!(f.GetValue(c) is System.Array row) || pane == null || row.Length != panes.Length || panes.Any(p => p == null)) continue;
                for (int i = 0; i < row.Length; i++) pane.SetValue(row.GetValue(i), panes[i].gameObject);
            }
        }

        /// <summary>The field that tells a prefab row's elements apart: a tab's string Type (ShopWindowTab's editor
        /// Reset takes it from the object's name), else a serialized enum (a bank card's Bundle).</summary>
        private static FieldInfo Key(Type e)
        {
            if (!typeof(Component).IsAssignableFrom(e) || Serialized.IsEngineType(e) || e.IsAbstract) return null;
            return Serialized.Fields(e).FirstOrDefault(f => f.Name == "Type" && f.FieldType == typeof(string))
                ?? Serialized.Fields(e).FirstOrDefault(f => f.FieldType.IsEnum);
        }

        /// <summary>The elements a prefab's row of tabs or cards holds, as the code names them: for a tab row the
        /// holder's tab names (its string constants Tab*/TAB_*; where they outnumber its panes, those a pane is named for:
        /// InventoryWindow has no pane for TAB_FIELD), for cards each value of their enum but None.</summary>
        private static object[] Keys(Type holder, Type e)
        {
            var key = Key(e);
            if (key == null) return null;
            if (key.FieldType.IsEnum) return Enum.GetValues(key.FieldType).Cast<object>().Where(v => v.ToString() != "None").ToArray();
            var names = holder.GetFields(BindingFlags.Public | BindingFlags.Static)
                .Where(k => k.IsLiteral && k.FieldType == typeof(string) && k.Name.StartsWith("Tab", StringComparison.OrdinalIgnoreCase))
                .Select(k => k.GetRawConstantValue()).ToArray();
            var panes = Serialized.Fields(holder).Where(f => typeof(Component).IsAssignableFrom(f.FieldType) && f.Name.IndexOf("pane", StringComparison.OrdinalIgnoreCase) >= 0).ToArray();
            if (panes.Length > 0 && panes.Length < names.Length)
                names = names.Where(n => panes.Any(p => p.Name.IndexOf(Regex.Replace((string)n, "^tab_", ""), StringComparison.OrdinalIgnoreCase) >= 0)).ToArray();
            return names.Length > 0 ? names : null;
        }

        /// <summary>A row: one part of the holder per key, named after it, its key field set. Cards sit in a
        /// scroll view of the holder (the bank pane scrolls its cards with the ScrollRect it finds in its children).</summary>
        private static System.Array Row(Component holder, Type e, object[] keys)
        {
            var row = System.Array.CreateInstance(e, keys.Length);
            Component parent = holder;
            if (Key(e).FieldType.IsEnum)
            {
                var view = Part(holder, "ScrollView", false, false);
                var scroll = (UI.ScrollRect)Engine.AddComponent(view.gameObject, typeof(UI.ScrollRect));
                scroll.viewport = (RectTransform)view;
                scroll.content = (RectTransform)Part(view, "Content", false, false);
                parent = scroll.content;
            }
            for (int i = 0; i < keys.Length; i++)
            {
                var element = Engine.AddComponent(Part(parent, keys[i].ToString(), false, true).gameObject, e);
                Key(e).SetValue(element, keys[i]);
                // A tab that also carries an enum gets the value of the same name (TripsWindowTab: "trips" -> Trips).
                foreach (var g in Serialized.Fields(e).Where(g => g.FieldType.IsEnum && g != Key(e)))
                    if (Enum.GetNames(g.FieldType).FirstOrDefault(n => string.Equals(n, keys[i].ToString(), StringComparison.OrdinalIgnoreCase)) is string name)
                        g.SetValue(element, Enum.Parse(g.FieldType, name));
                row.SetValue(element, i);
            }
            return row;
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
            var n = Serialized.BareName(fieldName);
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
        /// its own outside the scene, which only Instantiate's copies bring to life. The game's scripts read
        /// an Animator and a ParticleSystem with GetComponent from the objects their prefabs give them (a
        /// GameObject or one of the game's components); such a part carries both (they keep what they are
        /// told and draw nothing).</summary>
        internal static Transform Part(Component holder, string name, bool prefab, bool animated)
        {
            var go = new GameObject(name, false);
            if (prefab) go.isAsset = true;
            else go.transform.SetParentInternal(holder.transform);
            // A container of put-away objects is inactive: a cache's (pooled rows), the window manager's for hidden
            // windows (its Awake makes it so when none is set), UserInterface's for windows not yet opened.
            if (name.IndexOf("cache", StringComparison.OrdinalIgnoreCase) >= 0 || name.StartsWith("_disabled")) go.SetActiveInternal(false);
            ((RectTransform)go.transform).Stretch();
            if (animated)
            {
                Engine.AddComponent(go, typeof(Animator));
                Engine.AddComponent(go, typeof(ParticleSystem));
            }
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
            root.isCopy = true;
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
                foreach (var (target, method, arg) in ev.persistent)
                    copy.AddPersistent(map.TryGetValue(target, out var t) ? (Object)t : target, method, arg);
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
