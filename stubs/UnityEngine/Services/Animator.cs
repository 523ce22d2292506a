// Stand-in for Unity's UnityEngine.Animator, AnimatorStateInfo, StateMachineBehaviour,
// RuntimeAnimatorController and Avatar (engine stand-in, see README). The Animator keeps its parameters;
// controller assets are not read: the host registers StateMachineBehaviours per state
// (AddStateBehaviour) and enters states (EnterState), which calls OnStateExit of the old state's
// behaviours and OnStateEnter of the new state's. EngineHost.Frame calls Animator.UpdateAll() after
// Update, which calls OnStateUpdate of each active animator's current state's behaviours, then the IK pass (OnAnimatorIK of the scripts beside each animator).
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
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
        private string m_Name;

        internal AnimatorStateInfo(string name)
        {
            m_Name = name;
        }

        // The state's name, or its "Layer.State" path.
        public bool IsName(string name)
        {
            return m_Name != null && (name == m_Name || name.EndsWith("." + m_Name));
        }
    }

    public class Animator : Behaviour
    {
        [SerializeField] private RuntimeAnimatorController m_Controller;
        [SerializeField] private Avatar m_Avatar;
        private Dictionary<string, float> m_Parameters;
        private Dictionary<string, List<StateMachineBehaviour>> m_Behaviours;
        private string m_State;
        private Vector3 m_LookAtPosition;
        private float m_LookAtWeight;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_Controller; }
            set { m_Controller = value; }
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

        private Dictionary<string, List<StateMachineBehaviour>> Behaviours
        {
            get { return m_Behaviours ?? (m_Behaviours = new Dictionary<string, List<StateMachineBehaviour>>()); }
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

        public void SetTrigger(string name)
        {
            SetBool(name, true);
        }

        public void ResetTrigger(string name)
        {
            SetBool(name, false);
        }

        public void SetLookAtPosition(Vector3 lookAtPosition)
        {
            m_LookAtPosition = lookAtPosition;
        }

        public void SetLookAtWeight(float weight)
        {
            m_LookAtWeight = weight;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(m_State);
        }

        public T GetBehaviour<T>() where T : StateMachineBehaviour
        {
            foreach (List<StateMachineBehaviour> list in Behaviours.Values)
            {
                foreach (StateMachineBehaviour b in list)
                {
                    T t = b as T;
                    if (t != null)
                    {
                        return t;
                    }
                }
            }
            return null;
        }

        // ---- host API ----
        public void AddStateBehaviour(string stateName, StateMachineBehaviour behaviour)
        {
            List<StateMachineBehaviour> list;
            if (!Behaviours.TryGetValue(stateName, out list))
            {
                list = new List<StateMachineBehaviour>();
                Behaviours[stateName] = list;
            }
            list.Add(behaviour);
        }

        // Where the IK pass last aimed the head, and at which weight.
        public Vector3 lookAtPosition
        {
            get { return m_LookAtPosition; }
        }

        public float lookAtWeight
        {
            get { return m_LookAtWeight; }
        }

        public string currentStateName
        {
            get { return m_State; }
        }

        public void EnterState(string stateName)
        {
            string old = m_State;
            if (old != null)
            {
                foreach (StateMachineBehaviour b in BehavioursOf(old))
                {
                    b.OnStateExit(this, new AnimatorStateInfo(old), 0);
                }
            }
            m_State = stateName;
            foreach (StateMachineBehaviour b in BehavioursOf(stateName))
            {
                b.OnStateEnter(this, new AnimatorStateInfo(stateName), 0);
            }
        }

        // Called by EngineHost.Frame after Update: OnStateUpdate of the current state's behaviours.
        internal static void UpdateAll()
        {
            foreach (Animator a in UnityEngine.Object.FindObjectsOfType<Animator>())
            {
                if (a != null && a.enabled && a.gameObject.activeInHierarchy && a.m_State != null)
                {
                    foreach (StateMachineBehaviour b in a.BehavioursOf(a.m_State))
                    {
                        b.OnStateUpdate(a, new AnimatorStateInfo(a.m_State), 0);
                    }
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
            List<StateMachineBehaviour> list;
            return Behaviours.TryGetValue(stateName, out list) ? list.ToArray() : new StateMachineBehaviour[0];
        }
    }
}
