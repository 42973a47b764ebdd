// Stand-in for Unity's engine (not Unity's code): coroutines and what they can wait for.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Always done unless set otherwise, whereas in Unity it turns true only when the operation
        /// finishes.
        /// </summary>
        public bool isDone { get; internal set; } = true;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal string methodName;
        internal bool done;
        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        private object _waitingFor;
        private float _waitUntil;
        private int _startFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            root = routine;
            _stack.Push(routine);
            _startFrame = -1;
        }

        internal void Stop() { done = true; _stack.Clear(); }

        private bool Waiting()
        {
            switch (_waitingFor)
            {
                case null: return _startFrame == Time.frameCount;
                case WaitForSeconds _: return _startFrame == Time.frameCount || Time.time < _waitUntil;
                case Coroutine c: return !c.done;
                case CustomYieldInstruction y: return y.keepWaiting;
                case AsyncOperation op: return !op.isDone;
                // Anything else, WaitForEndOfFrame included, waits until a later frame here; Unity
                // resumes after WaitForEndOfFrame at the end of the same frame.
                default: return _startFrame == Time.frameCount;
            }
        }

        internal void Tick()
        {
            if (done) return;
            if (owner != null && (owner.destroyed || !owner.gameObject.activeInHierarchy)) { Stop(); return; }
            if (_startFrame >= 0 && Waiting()) return;
            while (_stack.Count > 0)
            {
                var top = _stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Stop(); return; }
                if (done) return; // the step stopped its own coroutine (StopCoroutine, object deactivated)
                if (!more)
                {
                    _stack.Pop();
                    continue;
                }
                var y = top.Current;
                _startFrame = Time.frameCount;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction))
                {
                    _stack.Push(nested);
                    continue;
                }
                _waitingFor = y;
                if (y is WaitForSeconds w) _waitUntil = Time.time + w.seconds;
                if (!Waiting()) continue;
                return;
            }
            done = true;
        }
    }
}
