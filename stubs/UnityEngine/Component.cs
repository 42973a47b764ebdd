// Stand-in for Unity's engine (not Unity's code): components, behaviours and MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject gameObjectField;

        public GameObject gameObject { get { return gameObjectField; } }
        public Transform transform { get { return gameObjectField == null ? null : gameObjectField.transform; } }
        public override string name { get { return gameObjectField == null ? base.name : gameObjectField.name; } set { if (gameObjectField != null) gameObjectField.name = value; else base.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }

        /// <summary>What a built-in component sets up for itself once it is on its object.</summary>
        internal virtual void Added() { }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            // Destroying the Transform here destroys its whole GameObject; Unity refuses to
            // destroy a Transform and logs an error instead.
            if (this is Transform) { gameObject.DestroyNow(); return; }
            if (this is Behaviour b && b.enabled && gameObject.activeInHierarchy && this is MonoBehaviour) StandIn.Messages.Call(this, "OnDisable");
            if (this is MonoBehaviour) StandIn.Messages.Call(this, "OnDestroy");
            destroyed = true;
            gameObject.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;
        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (this is MonoBehaviour && gameObject != null && gameObject.activeInHierarchy && !destroyed)
                    StandIn.Engine.EnabledChanged((MonoBehaviour)(object)this, value);
            }
        }
        public bool isActiveAndEnabled { get { return _enabled && gameObject != null && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) { return StandIn.Engine.StartCoroutine(this, routine); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var routine = StandIn.Messages.Call(this, methodName, value) as IEnumerator;
            if (routine == null) throw new ArgumentException("Coroutine '" + methodName + "' couldn't be started!");
            var c = StartCoroutine(routine);
            if (c != null) c.methodName = methodName;
            return c;
        }
        public void StopCoroutine(Coroutine routine) { StandIn.Engine.StopCoroutine(this, routine); }
        public void StopCoroutine(IEnumerator routine) { StandIn.Engine.StopCoroutine(this, routine); }
        public void StopCoroutine(string methodName) { StandIn.Engine.StopCoroutine(this, methodName); }
        public void StopAllCoroutines() { StandIn.Engine.StopAllCoroutines(this); }
        /// <summary>Calls the method by name after the delay, while the behaviour lives.</summary>
        public void Invoke(string methodName, float time) { StandIn.Engine.ScheduleInvoke(this, methodName, time); }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    /// <summary>
    /// The minimum and maximum are dropped in this stub, where Unity keeps them in the attribute's
    /// min and max fields; the header text below is dropped the same way.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class CreateAssetMenuAttribute : Attribute { public string fileName; public string menuName; public int order; }
}
