// Stand-in for UnityEngine's coroutine types: Coroutine, YieldInstruction and the yield instructions (WaitForSeconds,
// WaitForSecondsRealtime, WaitUntil, WaitWhile, WaitForEndOfFrame, WaitForFixedUpdate, CustomYieldInstruction) and
// AsyncOperation. EngineLoop resumes the coroutines at the points of the frame where Unity does.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float until = -1;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }

        public override bool keepWaiting
        {
            get
            {
                if (until < 0) until = Time.realtimeSinceStartup + waitTime;
                if (Time.realtimeSinceStartup < until) return true;
                until = -1;
                return false;
            }
        }

        public override void Reset() => until = -1;
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }

    /// <summary>An operation that finishes on a later frame; a coroutine can yield it.</summary>
    public class AsyncOperation : YieldInstruction
    {
        Action<AsyncOperation> completedHandlers;
        public bool isDone { get; private set; }
        /// <summary>
        /// Only 0 before completion and 1 after it in this stub; Unity's AsyncOperation reports
        /// values in between while the operation is under way.
        /// </summary>
        public float progress => isDone ? 1f : 0f;
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; } = true;

        public event Action<AsyncOperation> completed
        {
            add { if (isDone) value(this); else completedHandlers += value; }
            remove { completedHandlers -= value; }
        }

        internal void Complete()
        {
            if (isDone) return;
            isDone = true;
            var h = completedHandlers;
            completedHandlers = null;
            h?.Invoke(this);
        }
    }

    /// <summary>A running coroutine: a stack of nested enumerators and what the top one waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { None, NextFrame, Seconds, Custom, Async, EndOfFrame, Fixed, Child }

        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal readonly string methodName;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        readonly List<Coroutine> waiters = new List<Coroutine>();
        internal bool done;
        Wait wait;
        object waitObject;
        int frame;
        float until;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner; root = routine; this.methodName = methodName;
            stack.Push(routine);
        }

        /// <summary>Runs the coroutine until it yields something to wait for, or ends.</summary>
        internal void Advance()
        {
            while (!done)
            {
                var top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(); return; }
                if (done) return;
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0) { Finish(); return; }
                    continue;
                }
                if (SetWait(top.Current)) return;
            }
        }

        /// <summary>Records what to wait for; false if there is nothing to wait for and the coroutine goes on at once.</summary>
        bool SetWait(object y)
        {
            waitObject = y;
            frame = Time.frameCount;
            switch (y)
            {
                case CustomYieldInstruction c:
                    if (!c.keepWaiting) return false;
                    wait = Wait.Custom; return true;
                case IEnumerator e:
                    stack.Push(e); return false;
                case WaitForSeconds w:
                    wait = Wait.Seconds; until = Time.time + w.seconds; return true;
                case WaitForEndOfFrame _:
                    wait = Wait.EndOfFrame; if (EngineLoop.phase == EngineLoop.Phase.EndOfFrame) frame++; return true;
                case WaitForFixedUpdate _:
                    wait = Wait.Fixed; frame = EngineLoop.fixedSteps; return true;
                case Coroutine child:
                    if (child.done) return false;
                    wait = Wait.Child; child.waiters.Add(this); return true;
                case AsyncOperation op:
                    if (op.isDone) return false;
                    wait = Wait.Async; return true;
                default:
                    wait = Wait.NextFrame; return true;
            }
        }

        /// <summary>Called by EngineLoop at each resumption point of the frame; resumes the coroutine if its wait is over.</summary>
        internal void Tick(EngineLoop.Phase phase)
        {
            if (done) return;
            bool ready;
            switch (wait)
            {
                case Wait.NextFrame: ready = phase == EngineLoop.Phase.Update && Time.frameCount > frame; break;
                case Wait.Seconds: ready = phase == EngineLoop.Phase.Update && Time.frameCount > frame && Time.time >= until; break;
                case Wait.Custom: ready = phase == EngineLoop.Phase.Update && Time.frameCount > frame && !((CustomYieldInstruction)waitObject).keepWaiting; break;
                case Wait.Async: ready = phase == EngineLoop.Phase.Update && ((AsyncOperation)waitObject).isDone; break;
                case Wait.EndOfFrame: ready = phase == EngineLoop.Phase.EndOfFrame && Time.frameCount >= frame; break;
                case Wait.Fixed: ready = phase == EngineLoop.Phase.Fixed && EngineLoop.fixedSteps > frame; break;
                default: ready = false; break;
            }
            if (!ready) return;
            wait = Wait.None; waitObject = null;
            Advance();
        }

        internal void Stop()
        {
            done = true;
            owner.coroutines.Remove(this);
        }

        void Finish()
        {
            Stop();
            foreach (var w in waiters.ToArray())
                if (!w.done && w.wait == Wait.Child && w.waitObject == this) { w.wait = Wait.None; w.waitObject = null; w.Advance(); }
            waiters.Clear();
        }
    }
}
