// Stand-in for Unity's UnityEngine.Events (UnityAction, UnityEvent) (engine stand-in, see README).
// Runtime listeners live in a non-serialized field, so Instantiate does not copy them; persistent calls
// (a target and a method name, as a scene or prefab saves them) are copied, pointing at the clones.
using System;
using System.Collections.Generic;
using System.Reflection;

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
        [SerializeField] private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        [Serializable]
        private class PersistentCall
        {
            [SerializeField] public Object target;
            [SerializeField] public string methodName;
        }

        // Host API (the editor's part): saves a call to the target's method, given the event's argument if it takes one.
        public void AddPersistentListener(Object target, string methodName)
        {
            m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName });
        }

        protected void InvokePersistent(params object[] args)
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
            {
                if (call.target != null)
                {
                    MethodInfo method = call.target.GetType().GetMethod(call.methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    method.Invoke(call.target, method.GetParameters().Length == 0 ? null : args);
                }
            }
        }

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
            InvokePersistent();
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
            InvokePersistent(arg0);
            foreach (Delegate call in GetCalls())
            {
                ((UnityAction<T0>)call)(arg0);
            }
        }
    }
}
