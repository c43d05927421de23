// Stand-in for Unity's coroutine machinery: Coroutine, YieldInstruction and the wait types.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum WaitKind { Update, FixedUpdate, EndOfFrame }
        internal readonly MonoBehaviour Owner;
        internal readonly IEnumerator Routine;
        internal readonly string MethodName;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal bool Done, Started;
        private object _wait;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Owner = owner; Routine = routine; MethodName = methodName; Stack.Push(routine);
        }

        internal void Finish() { Done = true; Stack.Clear(); }
        internal void Wait(object y) { _wait = y; Started = false; if (y is WaitForSeconds) ((WaitForSeconds)y).Begin(); if (y is WaitForSecondsRealtime) ((WaitForSecondsRealtime)y).Begin(); }

        internal bool Ready(WaitKind phase)
        {
            if (_wait is WaitForEndOfFrame) return phase == WaitKind.EndOfFrame;
            if (_wait is WaitForFixedUpdate) return phase == WaitKind.FixedUpdate;
            if (phase != WaitKind.Update) return false;
            if (_wait is WaitForSeconds) return ((WaitForSeconds)_wait).Over;
            if (_wait is WaitForSecondsRealtime) return ((WaitForSecondsRealtime)_wait).Over;
            if (_wait is Coroutine) return ((Coroutine)_wait).Done;
            if (_wait is AsyncOperation) return ((AsyncOperation)_wait).isDone;
            if (_wait is CustomYieldInstruction) return !((CustomYieldInstruction)_wait).keepWaiting;
            return true;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        private readonly float _seconds;
        private float _end;
        public WaitForSeconds(float seconds) { _seconds = seconds; }
        internal void Begin() { _end = Time.time + _seconds; }
        internal bool Over { get { return Time.time >= _end - 1e-5f; } }
    }

    public class WaitForSecondsRealtime : YieldInstruction
    {
        private readonly float _seconds;
        private float _end;
        public WaitForSecondsRealtime(float time) { _seconds = time; }
        internal void Begin() { _end = Time.realtimeSinceStartup + _seconds; }
        internal bool Over { get { return Time.realtimeSinceStartup >= _end - 1e-5f; } }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> _predicate;
        public WaitUntil(Func<bool> predicate) { _predicate = predicate; }
        public override bool keepWaiting { get { return !_predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> _predicate;
        public WaitWhile(Func<bool> predicate) { _predicate = predicate; }
        public override bool keepWaiting { get { return _predicate(); } }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal Func<bool> DoneWhen = () => true;
        internal Action OnDone;
        public bool isDone { get { var d = DoneWhen(); if (d && OnDone != null) { var a = OnDone; OnDone = null; a(); } return d; } }
        public float progress { get { return isDone ? 1f : 0f; } }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object Result;
        public Object asset { get { return Result; } }
    }
}
