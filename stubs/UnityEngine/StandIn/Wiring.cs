// Stand-in for Unity's engine (not Unity's code). A prefab also wires each button's onClick to a
// method of the script that holds the button (or of a script above it). The prefabs are not here,
// so the filler does that part by name, as the scripts name both: a button held in field "_okButton",
// "_buttonOk" or "_btnOk" calls the public parameterless method OnOkClick (else OnClickOk, else OnOk)
// of the holder, else of the nearest script above it that has one; a field named just "_button" calls
// the holder's OnClick (else its OnTakeClick: PendingBonusWindow; else its one HandlerX: ComixWindow); a prefab's
// HandlerXClick (else the one HandlerX...; any case) is taken likewise. No match, no wiring. A public parameterless
// OnXClick, HandlerXClick or HandlerX that no button field calls gets a button of its own: a child "XButton" (for
// OnClick, the holder's name and "Button") wired to it, as the prefab's plain buttons (a HUD's) would be, standing on a block "X" that
// carries an Animator.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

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
            // An "Ok" no script answers closes its window (ConnectionWindow: closing it resets the session).
            var close = x == "Ok" ? holder.GetType().GetMethod("OnCloseClick", BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null) : null;
            if (close != null) button.onClick.AddPersistent(holder, close);
        }

        public static void AddButtons(Component holder)
        {
            if (Serialized.IsEngineType(holder.GetType()) || !(holder is MonoBehaviour)) return;
            var wired = new HashSet<MethodInfo>();
            foreach (var f in Serialized.Fields(holder.GetType()))
                if (f.GetValue(holder) is UI.Button b && b)
                    foreach (var (target, method) in b.onClick.persistent)
                        if (ReferenceEquals(target, holder)) wired.Add(method);
            foreach (var m in holder.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
            {
                if (Serialized.IsEngineType(m.DeclaringType) || m.ReturnType != typeof(void) || m.GetParameters().Length != 0 || m.IsGenericMethod) continue;
                if (wired.Contains(m)) continue;
                // OnXClick, HandlerXClick and HandlerX (GDPRWarningStartupWindow's HandlerOk) stand for X.
                if (m.Name.StartsWith("On") && m.Name.EndsWith("Click"))
                    AddButton(holder, m, m.Name.Substring(2, m.Name.Length - 7) + "Button");
                else if (m.Name.StartsWith("Handler"))
                    AddButton(holder, m, (m.Name.EndsWith("Click") ? m.Name.Substring(7, m.Name.Length - 12) : m.Name.Substring(7)) + "Button");
            }
        }

        private static void AddButton(Component holder, MethodInfo m, string name)
        {
            // "XButton" stands on the prefab's block "X", which a script finds by name and animates
            // (HomeHud.OnExperienceClick: GameObject.Find("Experience") and its Animator).
            var parent = holder.transform;
            if (name != "Button")
            {
                parent = Filler.Part(parent, name.Substring(0, name.Length - "Button".Length), false, false);
                Engine.AddComponent(parent.gameObject, typeof(Animator));
            }
            else name = holder.name + name; // the holder's own OnClick: "housesButton" on the shop's tab "houses"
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
