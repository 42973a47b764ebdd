// Stand-in for Unity's engine (not Unity's code): calls the messages (Awake, Update, ...) that
// a script declares, by name, as the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.StandIn
{
    public static class Messages
    {
        private static readonly Dictionary<(Type, string), MethodInfo> _cache = new Dictionary<(Type, string), MethodInfo>();

        private static MethodInfo Find(Type type, string name)
        {
            var key = (type, name);
            if (_cache.TryGetValue(key, out var found)) return found;
            MethodInfo m = null;
            for (var t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (var candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (candidate.Name == name && candidate.GetParameters().Length <= 1 && !candidate.IsGenericMethod) { m = candidate; break; }
            }
            _cache[key] = m;
            return m;
        }

        /// <summary>Calls the method by name; an exception in it is logged, as the engine does.</summary>
        public static object Call(object target, string name, object arg = null)
        {
            var m = Find(target.GetType(), name);
            if (m == null) return null;
            var ps = m.GetParameters();
            try
            {
                return m.Invoke(target, ps.Length == 0 ? null : new[] { arg ?? (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        internal static void CallStart(MonoBehaviour mb)
        {
            if (Call(mb, "Start") is IEnumerator routine) mb.StartCoroutine(routine);
        }
    }
}
