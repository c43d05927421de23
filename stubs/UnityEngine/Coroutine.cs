// Stand-in for Unity's coroutine machinery: Coroutine and the wait types.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal enum WaitKind { Update, FixedUpdate, EndOfFrame }
        internal readonly MonoBehaviour Owner;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal bool Done, Started;
        private object _wait;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner; Stack.Push(routine);
        }

        internal void Finish() { Done = true; Stack.Clear(); }
        internal void Wait(object y) { _wait = y; Started = false; if (y is WaitForSeconds) ((WaitForSeconds)y).Begin(); }

        internal bool Ready(WaitKind phase)
        {
            if (_wait is WaitForEndOfFrame) return phase == WaitKind.EndOfFrame;
            if (_wait is WaitForFixedUpdate) return phase == WaitKind.FixedUpdate;
            if (phase != WaitKind.Update) return false;
            if (_wait is WaitForSeconds) return ((WaitForSeconds)_wait).Over;
            if (_wait is Coroutine) return ((Coroutine)_wait).Done;
            if (_wait is AsyncOperation) return ((AsyncOperation)_wait).isDone;
            if (_wait is CustomYieldInstruction) return !((CustomYieldInstruction)_wait).keepWaiting;
            return true;
        }
    }

    public sealed class WaitForSeconds
    {
        private readonly float _seconds;
        private float _end;
        public WaitForSeconds(float seconds) { _seconds = seconds; }
        internal void Begin() { _end = Time.time + _seconds; }
        internal bool Over { get { return Time.time >= _end - 1e-5f; } }
    }

    public sealed class WaitForEndOfFrame { }
    public sealed class WaitForFixedUpdate { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public class AsyncOperation
    {
        internal Func<bool> DoneWhen = () => true;
        internal Action OnDone;
        public bool isDone { get { var d = DoneWhen(); if (d && OnDone != null) { var a = OnDone; OnDone = null; a(); } return d; } }
        /// <summary>
        /// Progress is only 0 or 1 here, while Unity reports intermediate values while loading.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object Result;
        public Object asset { get { return Result; } }
    }
}
