// Stand-in for Unity's UnityEngine.Events (UnityAction, UnityEvent) (engine stand-in, see README).
// Only runtime listeners are modelled; they live in a non-serialized field, so Instantiate does not copy them.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
    public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] private List<Delegate> m_Calls;

        protected void AddCall(Delegate call)
        {
            if (m_Calls == null)
            {
                m_Calls = new List<Delegate>();
            }
            m_Calls.Add(call);
        }

        protected void RemoveCall(Delegate call)
        {
            if (m_Calls != null)
            {
                m_Calls.Remove(call);
            }
        }

        // A snapshot, so listeners may add or remove listeners while the event runs.
        protected Delegate[] GetCalls()
        {
            return m_Calls == null ? new Delegate[0] : m_Calls.ToArray();
        }

        public void RemoveAllListeners()
        {
            if (m_Calls != null)
            {
                m_Calls.Clear();
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            AddCall(call);
        }

        public void RemoveListener(UnityAction call)
        {
            RemoveCall(call);
        }

        public void Invoke()
        {
            foreach (Delegate call in GetCalls())
            {
                ((UnityAction)call)();
            }
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            AddCall(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            RemoveCall(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate call in GetCalls())
            {
                ((UnityAction<T0>)call)(arg0);
            }
        }
    }
}
