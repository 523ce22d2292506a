// Stand-in for Unity's UnityEngine.Animator, AnimatorStateInfo, StateMachineBehaviour,
// RuntimeAnimatorController and Avatar (engine stand-in, see README). The Animator keeps its parameters and
// follows the controller the host gives it, which the host fills as the controller asset would hold it
// (AddState, AddTransition; its states have no motion). EngineHost.Frame calls Animator.UpdateAll() after
// Update: each active animator with a controller enters the controller's first state the first time, calls
// OnStateUpdate of its current state's behaviours (each animator has its own instances), then takes the first
// transition out of that state whose conditions hold and whose exit time has passed: OnStateExit of the old
// state's behaviours, OnStateEnter of the new state's. Then the IK pass (OnAnimatorIK of the scripts beside each animator).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // The controller asset: its states with their behaviours' types, the first being the entry, and its
    // transitions, in the order they are tried.
    public class RuntimeAnimatorController : Object
    {
        internal readonly Dictionary<string, Type[]> m_States = new Dictionary<string, Type[]>();
        internal readonly List<AnimatorTransition> m_Transitions = new List<AnimatorTransition>();
        internal string m_EntryState;

        // ---- host API ----
        public void AddState(string name, params Type[] behaviours)
        {
            m_States[name] = behaviours;
            if (m_EntryState == null)
            {
                m_EntryState = name;
            }
        }

        // From one state to another once exitTime seconds were spent in it (0: at once) and while every
        // condition holds.
        public void AddTransition(string from, string to, float exitTime, params AnimatorCondition[] conditions)
        {
            m_Transitions.Add(new AnimatorTransition { from = from, to = to, exitTime = exitTime, conditions = conditions });
        }
    }

    internal class AnimatorTransition
    {
        public string from;
        public string to;
        public float exitTime;
        public AnimatorCondition[] conditions;
    }

    public enum AnimatorConditionMode
    {
        If, IfNot, Greater, Less, Equals, NotEqual
    }

    // A transition's test of a parameter: If and IfNot for a bool, the others against the threshold.
    public struct AnimatorCondition
    {
        public string parameter;
        public AnimatorConditionMode mode;
        public float threshold;

        public AnimatorCondition(string parameter, AnimatorConditionMode mode, float threshold = 0f)
        {
            this.parameter = parameter;
            this.mode = mode;
            this.threshold = threshold;
        }

        internal bool Holds(Animator animator)
        {
            float value = animator.GetFloat(parameter);
            switch (mode)
            {
                case AnimatorConditionMode.If:
                    return value != 0f;
                case AnimatorConditionMode.IfNot:
                    return value == 0f;
                case AnimatorConditionMode.Greater:
                    return value > threshold;
                case AnimatorConditionMode.Less:
                    return value < threshold;
                case AnimatorConditionMode.Equals:
                    return value == threshold;
                default:
                    return value != threshold;
            }
        }
    }

    public class Avatar : Object
    {
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    public struct AnimatorStateInfo
    {
    }

    public class Animator : Behaviour
    {
        [SerializeField] private RuntimeAnimatorController m_Controller;
        [SerializeField] private Avatar m_Avatar;
        private Dictionary<string, float> m_Parameters;
        private Dictionary<string, StateMachineBehaviour[]> m_Behaviours;
        private string m_State;
        private float m_StateTime;
        private Vector3 m_LookAtPosition;
        private float m_LookAtWeight;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_Controller; }
            set
            {
                // Another controller starts again from its first state, with its own behaviours.
                if (value != m_Controller)
                {
                    m_Behaviours = null;
                    m_State = null;
                }
                m_Controller = value;
            }
        }

        public Avatar avatar
        {
            get { return m_Avatar; }
            set { m_Avatar = value; }
        }

        private Dictionary<string, float> Parameters
        {
            get { return m_Parameters ?? (m_Parameters = new Dictionary<string, float>()); }
        }

        // This animator's own instances of its controller's behaviours, by state.
        private Dictionary<string, StateMachineBehaviour[]> Behaviours
        {
            get
            {
                if (m_Behaviours == null)
                {
                    m_Behaviours = new Dictionary<string, StateMachineBehaviour[]>();
                    if (m_Controller != null)
                    {
                        foreach (KeyValuePair<string, Type[]> state in m_Controller.m_States)
                        {
                            m_Behaviours[state.Key] = Array.ConvertAll(state.Value, t => (StateMachineBehaviour)ScriptableObject.CreateInstance(t));
                        }
                    }
                }
                return m_Behaviours;
            }
        }

        public void SetFloat(string name, float value)
        {
            Parameters[name] = value;
        }

        public float GetFloat(string name)
        {
            float v;
            return Parameters.TryGetValue(name, out v) ? v : 0f;
        }

        public void SetInteger(string name, int value)
        {
            Parameters[name] = value;
        }

        public int GetInteger(string name)
        {
            return (int)GetFloat(name);
        }

        public void SetBool(string name, bool value)
        {
            Parameters[name] = value ? 1f : 0f;
        }

        public bool GetBool(string name)
        {
            return GetFloat(name) != 0f;
        }

        public void SetLookAtPosition(Vector3 lookAtPosition)
        {
            m_LookAtPosition = lookAtPosition;
        }

        public void SetLookAtWeight(float weight)
        {
            m_LookAtWeight = weight;
        }

        // ---- host API ----
        // Where the IK pass last aimed the head, and at which weight.
        public Vector3 lookAtPosition
        {
            get { return m_LookAtPosition; }
        }

        public float lookAtWeight
        {
            get { return m_LookAtWeight; }
        }

        private void EnterState(string stateName)
        {
            string old = m_State;
            if (old != null)
            {
                foreach (StateMachineBehaviour b in BehavioursOf(old))
                {
                    b.OnStateExit(this, new AnimatorStateInfo(), 0);
                }
            }
            m_State = stateName;
            m_StateTime = 0f;
            foreach (StateMachineBehaviour b in BehavioursOf(stateName))
            {
                b.OnStateEnter(this, new AnimatorStateInfo(), 0);
            }
        }

        // Called by EngineHost.Frame after Update: the controller's first state the first time, OnStateUpdate
        // of the current state's behaviours, then the first transition out of it that may be taken.
        internal static void UpdateAll()
        {
            foreach (Animator a in UnityEngine.Object.FindObjectsOfType<Animator>())
            {
                if (a == null || !a.enabled || !a.gameObject.activeInHierarchy)
                {
                    continue;
                }
                if (a.m_State == null && a.m_Controller != null && a.m_Controller.m_EntryState != null)
                {
                    a.EnterState(a.m_Controller.m_EntryState);
                }
                if (a.m_State != null)
                {
                    a.m_StateTime += Time.deltaTime;
                    foreach (StateMachineBehaviour b in a.BehavioursOf(a.m_State))
                    {
                        b.OnStateUpdate(a, new AnimatorStateInfo(), 0);
                    }
                    a.FollowTransition();
                }
            }
        }

        private void FollowTransition()
        {
            if (m_Controller == null)
            {
                return;
            }
            foreach (AnimatorTransition t in m_Controller.m_Transitions)
            {
                if (t.from == m_State && m_StateTime >= t.exitTime && Array.TrueForAll(t.conditions, c => c.Holds(this)))
                {
                    EnterState(t.to);
                    return;
                }
            }
        }

        // The IK pass, after the state updates: OnAnimatorIK(layer 0) of the started scripts beside each active animator.
        internal static void AnimatorIKAll()
        {
            foreach (Animator a in UnityEngine.Object.FindObjectsOfType<Animator>())
            {
                if (a != null && a.isActiveAndEnabled)
                {
                    foreach (Component c in a.gameObject.m_Components.ToArray())
                    {
                        if (c is MonoBehaviour && ((Behaviour)c).m_Started && ((Behaviour)c).isActiveAndEnabled)
                        {
                            Messages.Send(c, "OnAnimatorIK", new object[] { 0 });
                        }
                    }
                }
            }
        }

        private StateMachineBehaviour[] BehavioursOf(string stateName)
        {
            StateMachineBehaviour[] list;
            return Behaviours.TryGetValue(stateName, out list) ? list : new StateMachineBehaviour[0];
        }
    }
}
