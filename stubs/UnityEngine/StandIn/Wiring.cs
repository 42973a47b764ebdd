// Stand-in for Unity's engine (not Unity's code). A prefab also wires each button's onClick to a
// method of the script that holds the button (or of a script above it). The prefabs are not here,
// so the filler does that part by name, as the scripts name both: a button held in field "_okButton",
// "_buttonOk" or "_btnOk" calls the public parameterless method OnOkClick (else OnClickOk, else OnOk)
// of the holder, else of the nearest script above it that has one; a field named just "_button" calls
// the holder's OnClick (else its OnTakeClick: PendingBonusWindow; else its one HandlerX: ComixWindow); a prefab's
// HandlerXClick (else the one HandlerX...; any case) is taken likewise. A named button no method answers closes its
// window for "Ok" or "Cancel" (OnCloseClick); a "Left" or "Right" one steps the holder's one public HandlerX(int) by
// -1 or +1 (InventoryPopup.HandlerChangeCount); another calls the holder's OnClick (ExchangeWindowItem's _btnExchange).
// A public parameterless OnXClick, HandlerXClick or HandlerX that no button field calls is wired to a button of the
// holder's parts whose own handler only raises an event no code of the game listens to (`_buttonReal` to OnRealClick,
// a plain `_button` to the holder's one such handler: a trip row's send button); else, unless the game's code calls it
// itself (MissionsListWindowItem.OnFinishClick), it gets a button of its own: a child "XButton" (for OnClick, the
// holder's name and "Button") wired to it, as the prefab's plain buttons (a HUD's) would be, standing on a block "X"
// that carries an Animator (the OnClick's button stands on the part of the script's Animator field, if it has one).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;

namespace UnityEngine.StandIn
{
    internal static class Wiring
    {
        public static void Wire(Component holder, string fieldName, Component value)
        {
            var button = value as UI.Button;
            if (button == null) return;
            var x = Subject(fieldName);
            var names = x == "" ? new[] { "OnClick", "OnTakeClick" } : new[] { "On" + x + "Click", "OnClick" + x, "On" + x, "Handler" + x + "Click", "Handler" + x };
            foreach (var target in Targets(holder, x != ""))
            {
                foreach (var n in names)
                {
                    var m = target.GetType().GetMethod(n, BindingFlags.Instance | BindingFlags.Public | (n.StartsWith("Handler") ? BindingFlags.IgnoreCase : 0), null, Type.EmptyTypes, null);
                    if (m == null || m.ReturnType != typeof(void)) continue;
                    button.onClick.AddPersistent(target, m);
                    return;
                }
                // _buttonFinish -> HandlerFinishBuilding: the one public parameterless Handler<X>... of the script.
                // (_button -> the script's one Handler...: ComixWindow.HandlerClose.)
                var named = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                    .Where(m => m.Name.StartsWith("Handler" + x, StringComparison.OrdinalIgnoreCase) && m.GetParameters().Length == 0 && m.ReturnType == typeof(void)).ToArray();
                if (named.Length == 1)
                {
                    button.onClick.AddPersistent(target, named[0]);
                    return;
                }
            }
            // A "Left" or "Right" steps the holder's one handler of an int by -1 or +1 (InventoryPopup's count).
            if (x == "Left" || x == "Right")
            {
                var step = holder.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public).Where(m => m.Name.StartsWith("Handler") && m.GetParameters().Select(p => p.ParameterType).SequenceEqual(new[] { typeof(int) })).ToArray();
                if (step.Length == 1) { button.onClick.AddPersistent(holder, step[0], x == "Left" ? -1 : 1); return; }
            }
            // An "Ok" or "Cancel" no script answers closes its window (ConnectionWindow: closing it resets the session;
            // ExitWindow), another name calls the holder's OnClick (ExchangeWindowItem's _btnExchange).
            var other = x == "" ? null : holder.GetType().GetMethod(x == "Ok" || x == "Cancel" ? "OnCloseClick" : "OnClick", BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null);
            if (other != null && other.ReturnType == typeof(void)) button.onClick.AddPersistent(holder, other);
        }

        public static void AddButtons(Component holder)
        {
            if (Serialized.IsEngineType(holder.GetType()) || !(holder is MonoBehaviour)) return;
            var wired = new HashSet<MethodInfo>();
            foreach (var f in Serialized.Fields(holder.GetType()))
                if (f.GetValue(holder) is UI.Button b && b)
                    foreach (var (target, method, _) in b.onClick.persistent)
                        if (ReferenceEquals(target, holder)) wired.Add(method);
            // OnXClick, HandlerXClick and HandlerX (GDPRWarningStartupWindow's HandlerOk) stand for X.
            var handlers = holder.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .Where(m => !Serialized.IsEngineType(m.DeclaringType) && m.ReturnType == typeof(void) && m.GetParameters().Length == 0 && !m.IsGenericMethod && !wired.Contains(m) && For(m.Name) != null).ToList();
            // A button of the parts that only raises an event no code hears is the holder's (a trip row's cargo button).
            foreach (var b in holder.GetComponentsInChildren<UI.Button>(true).Where(b => b.onClick.persistent.Count == 1 && b.onClick.persistent[0].target != holder && RaisesUnheard(b.onClick.persistent[0].method)))
            {
                var m = handlers.FirstOrDefault(h => For(h.Name) == Subject(b.name)) ?? (Subject(b.name) == "" && handlers.Count == 1 ? handlers[0] : null);
                if (m == null) continue;
                b.onClick.persistent.Clear();
                b.onClick.AddPersistent(holder, m);
                handlers.Remove(m);
            }
            foreach (var m in handlers.Where(m => !Called(m)))
                AddButton(holder, m, For(m.Name) + "Button");
        }

        /// <summary>X for a handler OnXClick, HandlerXClick or HandlerX; else null.</summary>
        private static string For(string method)
        {
            if (method.StartsWith("On") && method.EndsWith("Click")) return method.Substring(2, method.Length - 7);
            if (method.StartsWith("Handler")) return method.EndsWith("Click") ? method.Substring(7, method.Length - 12) : method.Substring(7);
            return null;
        }

        /// <summary>The handler does nothing but raise its script's events, and no code of the game listens to them.</summary>
        private static bool RaisesUnheard(MethodInfo m)
        {
            var calls = Calls(m).ToList();
            return calls.Count > 0 && calls.All(c => c.Name == "Invoke" && typeof(Delegate).IsAssignableFrom(c.DeclaringType))
                && m.DeclaringType.GetEvents(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).All(e => !Called(e.AddMethod));
        }

        private static readonly Dictionary<Assembly, HashSet<(Module, int)>> _called = new Dictionary<Assembly, HashSet<(Module, int)>>();

        /// <summary>Whether any code of the method's assembly calls it.</summary>
        private static bool Called(MethodBase m)
        {
            if (!_called.TryGetValue(m.Module.Assembly, out var called))
            {
                _called[m.Module.Assembly] = called = new HashSet<(Module, int)>();
                var all = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                foreach (var t in m.Module.Assembly.GetTypes())
                    foreach (var x in t.GetMethods(all).Concat<MethodBase>(t.GetConstructors(all)))
                        foreach (var c in Calls(x)) called.Add((c.Module, c.MetadataToken));
            }
            return called.Contains((m.Module, m.MetadataToken));
        }

        private static readonly Dictionary<short, OpCode> _opCodes = typeof(OpCodes).GetFields(BindingFlags.Public | BindingFlags.Static).Select(f => (OpCode)f.GetValue(null)).ToDictionary(o => o.Value);

        /// <summary>The methods a method's body calls (read from its IL).</summary>
        private static IEnumerable<MethodBase> Calls(MethodBase m)
        {
            var il = m.GetMethodBody()?.GetILAsByteArray() ?? new byte[0];
            for (int i = 0; i < il.Length;)
            {
                var op = _opCodes[il[i] == 0xFE ? (short)(0xFE00 | il[i + 1]) : il[i]];
                i += op.Size;
                MethodBase called = null;
                if (op == OpCodes.Call || op == OpCodes.Callvirt)
                    try { called = m.Module.ResolveMethod(BitConverter.ToInt32(il, i), m.DeclaringType.IsGenericType ? m.DeclaringType.GetGenericArguments() : null, m.IsGenericMethod ? m.GetGenericArguments() : null); }
                    catch (ArgumentException) { }
                if (called != null) yield return called;
                i += op.OperandType switch
                {
                    OperandType.InlineNone => 0,
                    OperandType.ShortInlineBrTarget or OperandType.ShortInlineI or OperandType.ShortInlineVar => 1,
                    OperandType.InlineVar => 2,
                    OperandType.InlineI8 or OperandType.InlineR => 8,
                    OperandType.InlineSwitch => 4 + 4 * BitConverter.ToInt32(il, i),
                    _ => 4,
                };
            }
        }

        private static void AddButton(Component holder, MethodInfo m, string name)
        {
            // "XButton" stands on the prefab's block "X", which a script finds by name and animates
            // (HomeHud.OnExperienceClick: GameObject.Find("Experience") and its Animator).
            // A plain "Button" stands on the part the script's Animator shows, if it has one (MissionProgressBadge).
            var parent = holder.transform;
            if (name == "Button")
            {
                parent = Serialized.Fields(holder.GetType()).Select(f => f.GetValue(holder) as Animator).FirstOrDefault(a => a != null && a.plays)?.transform ?? parent;
                name = holder.name + name; // the holder's own OnClick: "housesButton" on the shop's tab "houses"
            }
            else
            {
                parent = Filler.Part(parent, name.Substring(0, name.Length - "Button".Length), false, false);
                Engine.AddComponent(parent.gameObject, typeof(Animator));
            }
            var button = (UI.Button)Engine.AddComponent(Filler.Part(parent, name, false, false).gameObject, typeof(UI.Button));
            button.onClick.AddPersistent(holder, m);
            Filler.Place(button);
        }

        /// <summary>"_okButton", "_buttonOk", "_btnOk" give "Ok"; "_button" gives "".</summary>
        private static string Subject(string fieldName)
        {
            var n = Serialized.BareName(fieldName);
            foreach (var word in new[] { "button", "btn" })
            {
                if (n.StartsWith(word, StringComparison.OrdinalIgnoreCase)) { n = n.Substring(word.Length); break; }
                if (n.EndsWith(word, StringComparison.OrdinalIgnoreCase)) { n = n.Substring(0, n.Length - word.Length); break; }
            }
            return n.Length == 0 ? "" : char.ToUpperInvariant(n[0]) + n.Substring(1);
        }

        /// <summary>The holder, then the other scripts on its object, then those above it, nearest first.</summary>
        private static System.Collections.Generic.IEnumerable<Component> Targets(Component holder, bool climb)
        {
            yield return holder;
            if (!climb) yield break;
            for (var t = holder.transform; t != null; t = t.parent)
                foreach (var c in t.gameObject.components.OfType<MonoBehaviour>().ToArray())
                    if (c != holder && !Serialized.IsEngineType(c.GetType())) yield return c;
        }
    }
}
