// Stand-in for Unity's coroutine scheduler (engine stand-in, see README).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    internal static class Coroutines
    {
        internal enum Wait
        {
            NextFrame,
            Seconds,
            EndOfFrame,
            FixedUpdate,
            Routine,
            Poll
        }

        static readonly List<Coroutine> s_All = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { m_Owner = owner, m_Routine = routine };
            s_All.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            while (!c.m_Done)
            {
                bool more;
                try
                {
                    more = c.m_Routine.MoveNext();
                }
                catch (Exception e)
                {
                    c.m_Done = true;
                    Debug.LogException(e);
                    // When EngineHost.RethrowExceptions is set, the exception leaves the scheduler
                    // and reaches whoever called Start or Resume. Unity only logs the exception
                    // and ends the coroutine.
                    if (EngineHost.RethrowExceptions)
                    {
                        ExceptionDispatchInfo.Capture(e).Throw();
                    }
                    return;
                }
                if (!more)
                {
                    Finish(c);
                    return;
                }
                if (c.m_Done || SetWait(c, c.m_Routine.Current))
                {
                    return;
                }
            }
        }

        // Returns false when the coroutine can go on at once (a nested routine already finished).
        static bool SetWait(Coroutine c, object y)
        {
            c.m_WaitObject = y;
            c.m_Wait = Wait.NextFrame;
            c.m_WaitFrame = Time.frameCount;
            if (y is WaitForSeconds)
            {
                c.m_Wait = Wait.Seconds;
                c.m_WaitTime = Time.time + ((WaitForSeconds)y).m_Seconds;
            }
            else if (y is WaitForEndOfFrame)
            {
                c.m_Wait = Wait.EndOfFrame;
            }
            else if (y is WaitForFixedUpdate)
            {
                c.m_Wait = Wait.FixedUpdate;
            }
            else if (y is Coroutine || (y is IEnumerator && !(y is CustomYieldInstruction)))
            {
                Coroutine child = y as Coroutine ?? Start(c.m_Owner, (IEnumerator)y);
                if (child.m_Done)
                {
                    return false;
                }
                c.m_Wait = Wait.Routine;
                if (child.m_Waiters == null)
                {
                    child.m_Waiters = new List<Coroutine>();
                }
                child.m_Waiters.Add(c);
            }
            else if (y != null && (y is CustomYieldInstruction || y is AsyncOperation || PollProperty(y) != null))
            {
                c.m_Wait = Wait.Poll;
            }
            return true;
        }

        static PropertyInfo PollProperty(object y)
        {
            return y.GetType().GetProperty("keepWaiting") ?? y.GetType().GetProperty("isDone");
        }

        static bool PollReady(object y)
        {
            if (y is CustomYieldInstruction)
            {
                return !((CustomYieldInstruction)y).keepWaiting;
            }
            if (y is AsyncOperation)
            {
                return ((AsyncOperation)y).isDone;
            }
            PropertyInfo p = PollProperty(y);
            bool value = (bool)p.GetValue(y);
            return p.Name == "isDone" ? value : !value;
        }

        static void Finish(Coroutine c)
        {
            c.m_Done = true;
            if (c.m_Waiters != null)
            {
                foreach (Coroutine w in c.m_Waiters)
                {
                    if (!w.m_Done && !OwnerGone(w))
                    {
                        Step(w);
                    }
                }
            }
        }

        static bool OwnerGone(Coroutine c)
        {
            return c.m_Owner.m_Destroyed || !c.m_Owner.gameObject.IsLiveActive;
        }

        // One scheduling point of the frame: NextFrame also resumes timed and polled waits.
        internal static void Resume(Wait phase)
        {
            foreach (Coroutine c in s_All.ToArray())
            {
                if (c.m_Done)
                {
                    continue;
                }
                if (OwnerGone(c))
                {
                    c.m_Done = true;
                    continue;
                }
                bool ready;
                switch (c.m_Wait)
                {
                    case Wait.NextFrame:
                        ready = phase == Wait.NextFrame && c.m_WaitFrame < Time.frameCount;
                        break;
                    case Wait.Seconds:
                        ready = phase == Wait.NextFrame && Time.time >= c.m_WaitTime;
                        break;
                    case Wait.Poll:
                        ready = phase == Wait.NextFrame && PollReady(c.m_WaitObject);
                        break;
                    default:
                        ready = c.m_Wait == phase;
                        break;
                }
                if (ready)
                {
                    Step(c);
                }
            }
            s_All.RemoveAll(c => c.m_Done);
        }

        internal static void Stop(Coroutine c)
        {
            if (c != null)
            {
                c.m_Done = true;
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in s_All)
            {
                if (c.m_Owner == (object)owner)
                {
                    c.m_Done = true;
                }
            }
        }

        internal static void Clear()
        {
            s_All.Clear();
        }
    }
}
