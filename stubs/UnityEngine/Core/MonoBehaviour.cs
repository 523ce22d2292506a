// Stand-in for Unity's UnityEngine.MonoBehaviour (engine stand-in, see README): coroutines.
using System;
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (m_Destroyed || (object)gameObject == null || !gameObject.IsLiveActive)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Coroutines.Stop(routine);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal bool m_Done;
        internal Coroutines.Wait m_Wait;
        internal object m_WaitObject;
        internal float m_WaitTime;
        internal int m_WaitFrame;
        internal System.Collections.Generic.List<Coroutine> m_Waiters;

        internal Coroutine()
        {
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    // Yielded: the coroutine waits while keepWaiting is true (checked once per frame).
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

        public virtual void Reset()
        {
        }
    }

    // An operation the engine or a service finishes later; yielded, it waits until isDone.
    public class AsyncOperation : YieldInstruction
    {
        internal bool m_IsDone;
        internal float m_Progress;

        public bool isDone
        {
            get { return CheckDone(); }
        }

        /// <summary>
        /// This reads 1 once isDone is true; otherwise it gives the stored value, which only
        /// Complete or code in this assembly changes. Unity's own operations move progress forward
        /// while they run.
        /// </summary>
        public float progress
        {
            get { return isDone ? 1f : m_Progress; }
        }

        // Services in this assembly that finish on their own may override this or set m_IsDone.
        internal virtual bool CheckDone()
        {
            return m_IsDone;
        }

        internal void Complete()
        {
            m_IsDone = true;
            m_Progress = 1f;
        }
    }
}
