// Stand-in for Unity's coroutine types (Coroutine and the yield instructions).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly IEnumerator Root;
        internal bool done;
        internal bool endOfFrame;
        private Func<bool> ready;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            Root = routine;
            stack.Push(routine);
        }

        internal bool Ready()
        {
            return ready == null || ready();
        }

        internal void ClearWait()
        {
            ready = null;
            endOfFrame = false;
        }

        internal void Wait(object instruction)
        {
            int frame = Time.frameCount;
            switch (instruction)
            {
                case WaitForSeconds w:
                    float at = Time.time + w.seconds;
                    ready = () => Time.time >= at;
                    break;
                case WaitForEndOfFrame _:
                    endOfFrame = true;
                    break;
                case Coroutine other:
                    ready = () => other.done;
                    break;
                case AsyncOperation op:
                    ready = () => op.isDone;
                    break;
                default:
                    ready = () => Time.frameCount > frame;
                    break;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly float until;

        public WaitForSecondsRealtime(float time)
        {
            until = Time.realtimeSinceStartup + time;
        }

        public override bool keepWaiting
        {
            get { return Time.realtimeSinceStartup < until; }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return !predicate(); }
        }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;

        public WaitWhile(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return predicate(); }
        }
    }

    /// <summary>
    /// progress and isDone are plain fields that keep whatever value they are given, and
    /// allowSceneActivation changes nothing. In Unity the engine updates the read-only progress and
    /// isDone, and it holds a scene load at 0.9 while allowSceneActivation is false.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool allowSceneActivation = true;
        public float progress;
        public bool isDone;
    }
}
