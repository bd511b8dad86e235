// Stand-in for Unity's UnityEngine.Events: UnityAction delegates and UnityEvent with runtime listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// Only runtime listeners are kept here; unlike Unity's UnityEventBase, there are no persistent
    /// listeners set in the Inspector, so Invoke calls just those added with AddListener.
    /// </summary>
    public abstract class UnityEventBase
    {
        readonly List<Delegate> calls = new List<Delegate>();

        internal void Add(Delegate call)
        {
            if (call == null)
                throw new ArgumentNullException(nameof(call));
            calls.Add(call);
        }

        internal void Remove(Delegate call)
        {
            calls.RemoveAll(c => c.Equals(call));
        }

        internal Delegate[] Calls()
        {
            return calls.ToArray();
        }

        public void RemoveAllListeners()
        {
            calls.Clear();
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            Remove(call);
        }

        public void Invoke()
        {
            foreach (Delegate call in Calls())
                ((UnityAction)call)();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            Add(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            Remove(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate call in Calls())
                ((UnityAction<T0>)call)(arg0);
        }
    }
}
