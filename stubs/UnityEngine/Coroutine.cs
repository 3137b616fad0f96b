// Stand-in for the Unity engine's coroutines and yield instructions (null, WaitForSeconds,
// WaitForSecondsRealtime, WaitForEndOfFrame, nested IEnumerator and Coroutine).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting { get { return Time.realtimeSinceStartup < until; } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal object waitingFor;
        internal bool done;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        float resumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        bool Waiting(bool endOfFrame)
        {
            switch (waitingFor)
            {
                case null:
                    return false;
                case WaitForSeconds _:
                    return Time.time < resumeAt;
                case WaitForEndOfFrame _:
                    return !endOfFrame;
                case Coroutine other:
                    return !other.done;
                case CustomYieldInstruction custom:
                    return custom.keepWaiting;
                default:
                    return false;
            }
        }

        /// <summary>Resumes the routine if what it waits for is over, up to its next yield.</summary>
        internal void Step(bool endOfFrame)
        {
            if (done || Waiting(endOfFrame))
                return;
            waitingFor = null;
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    stack.Clear();
                    break;
                }
                if (!more)
                {
                    stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested && !(current is CustomYieldInstruction))
                {
                    stack.Push(nested);
                    continue;
                }
                waitingFor = current;
                if (current is WaitForSeconds wait)
                    resumeAt = Time.time + wait.seconds;
                if (current is CustomYieldInstruction custom && !custom.keepWaiting)
                    continue;
                if (current is Coroutine other && other.done)
                    continue;
                return;
            }
            done = true;
            Player.Finished(this);
        }
    }
}
