// Stand-in for Unity's engine (not Unity's code): UnityEvent keeps its listeners and calls them. The
// persistent ones stand for the calls a scene or prefab wires (StandIn.Wiring adds them by name); they
// come first, are copied by Instantiate (pointed at the clone) and stay through RemoveAllListeners; one may
// carry its own argument, as a prefab's call does. One that the code also adds itself with AddListener runs
// once, as the code's.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        protected readonly List<Delegate> listeners = new List<Delegate>();
        internal readonly List<(Object target, MethodInfo method, object arg)> persistent = new List<(Object, MethodInfo, object)>();

        public void RemoveAllListeners() { listeners.Clear(); }

        internal void AddPersistent(Object target, MethodInfo method, object arg = null) { persistent.Add((target, method, arg)); }

        protected void InvokePersistent(object[] args)
        {
            foreach (var (target, method, arg) in persistent.ToArray())
            {
                if (!target || listeners.Exists(l => ReferenceEquals(l.Target, target) && l.Method == method)) continue;
                try { method.Invoke(target, method.GetParameters().Length == 0 ? null : arg != null ? new[] { arg } : args); }
                catch (TargetInvocationException e) when (e.InnerException != null)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke()
        {
            InvokePersistent(null);
            foreach (UnityAction l in listeners.ToArray()) l();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
            foreach (UnityAction<T0> l in listeners.ToArray()) l(arg0);
        }
    }
}
