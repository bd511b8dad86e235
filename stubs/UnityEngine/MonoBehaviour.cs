// Stand-in for Unity's MonoBehaviour, coroutines and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool started;
        [NonSerialized] internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        [NonSerialized] internal readonly List<Engine.Timer> invokes = new List<Engine.Timer>();

        public bool useGUILayout { get; set; }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // Unlike Unity, which refuses to start a coroutine and logs an error when the game
            // object is inactive, this stub starts it whatever the object's state.
            var co = new Coroutine(this, routine);
            coroutines.Add(co);
            co.Step();
            return co;
        }

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var routine = (IEnumerator)Engine.Invoke(this, methodName, value);
            var co = StartCoroutine(routine);
            co.methodName = methodName;
            return co;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine co in coroutines.Where(c => c.Holds(routine)).ToList())
                co.Stop();
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
                routine.Stop();
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine co in coroutines.Where(c => c.methodName == methodName).ToList())
                co.Stop();
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in coroutines.ToList())
                co.Stop();
        }

        internal void StopOnDisable()
        {
            StopAllCoroutines();
        }

        public void Invoke(string methodName, float time)
        {
            invokes.Add(Engine.Later(time, () => Engine.Call(this, methodName, null, false), 0f, this, methodName));
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            invokes.Add(Engine.Later(time, () => Engine.Call(this, methodName, null, false), repeatRate, this, methodName));
        }

        public void CancelInvoke()
        {
            foreach (Engine.Timer t in invokes)
                t.cancelled = true;
            invokes.Clear();
        }

        public void CancelInvoke(string methodName)
        {
            foreach (Engine.Timer t in invokes.Where(i => i.method == methodName).ToList())
            {
                t.cancelled = true;
                invokes.Remove(t);
            }
        }

        public bool IsInvoking(string methodName)
        {
            return invokes.Any(i => i.method == methodName && !i.cancelled);
        }

        public bool IsInvoking()
        {
            return invokes.Any(i => !i.cancelled);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class YieldInstruction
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

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;

        public WaitForSecondsRealtime(float time)
        {
            until = Time.realtimeSinceStartup + time;
        }

        public override bool keepWaiting
        {
            get { return Time.realtimeSinceStartup < until; }
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;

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
        readonly Func<bool> predicate;

        public WaitWhile(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return predicate(); }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone { get; internal set; }

        public virtual float progress
        {
            // Only 0 or 1 in this stub, whereas Unity reports the progress in between as the
            // operation runs.
            get { return isDone ? 1f : 0f; }
        }

        public bool allowSceneActivation { get; set; } = true;

        public int priority { get; set; }

        public event Action<AsyncOperation> completed;

        internal void Finish()
        {
            isDone = true;
            completed?.Invoke(this);
        }
    }

    // A coroutine: a stack of enumerators stepped once a frame until what they yield is done.
    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour host;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waitingOn;
        float resumeAt;
        int yieldFrame;
        internal string methodName;
        internal bool done;

        internal Coroutine(MonoBehaviour host, IEnumerator routine)
        {
            this.host = host;
            if (routine != null)
                stack.Push(routine);
            else
                done = true;
        }

        internal bool Holds(IEnumerator routine)
        {
            return stack.Contains(routine);
        }

        internal void Stop()
        {
            done = true;
            stack.Clear();
            host.coroutines.Remove(this);
        }

        internal bool EndOfFrameWait
        {
            get { return waitingOn is WaitForEndOfFrame; }
        }

        bool Waiting()
        {
            if (waitingOn == NextFrame)
                return Time.frameCount == yieldFrame;
            switch (waitingOn)
            {
                case null:
                    return false;
                case WaitForSeconds _:
                    return Time.time < resumeAt;
                case Coroutine co:
                    return !co.done;
                case AsyncOperation op:
                    return !op.isDone;
                case CustomYieldInstruction cy:
                    return cy.keepWaiting;
                default:
                    return false;
            }
        }

        // Runs the routine until it yields something that is not yet done.
        internal void Step(bool endOfFrame = false)
        {
            if (done || (endOfFrame != EndOfFrameWait) || Waiting())
                return;
            waitingOn = null;
            while (stack.Count > 0)
            {
                if (host.destroyed || done)
                    return;
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (done)
                    return;
                if (!more)
                {
                    stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction))
                {
                    stack.Push(nested);
                    continue;
                }
                waitingOn = y ?? NextFrame;
                yieldFrame = Time.frameCount;
                if (y is WaitForSeconds w)
                    resumeAt = Time.time + w.seconds;
                return;
            }
            done = true;
            host.coroutines.Remove(this);
        }

        static readonly object NextFrame = new object();
    }
}
