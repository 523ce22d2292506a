// Stand-in for PUN classic's PhotonAnimatorView (an observed component that syncs Animator parameters) (Photon stand-in, see README).
using System.Collections.Generic;
using UnityEngine;

public class PhotonAnimatorView : MonoBehaviour
{
    public enum ParameterType
    {
        Float = 1,
        Int = 3,
        Bool = 4,
        Trigger = 9
    }

    public enum SynchronizeType
    {
        Disabled = 0,
        Discrete = 1,
        Continuous = 2
    }

    [System.Serializable]
    public class SynchronizedParameter
    {
        public ParameterType Type;
        public SynchronizeType SynchronizeType;
        public string Name;
    }

    [SerializeField]
    private List<SynchronizedParameter> m_SynchronizeParameters = new List<SynchronizedParameter>();

    public void SetParameterSynchronized(string name, ParameterType type, SynchronizeType synchronizeType)
    {
        SynchronizedParameter parameter = m_SynchronizeParameters.Find(p => p.Name == name);
        if (parameter == null)
        {
            parameter = new SynchronizedParameter();
            parameter.Name = name;
            m_SynchronizeParameters.Add(parameter);
        }
        parameter.Type = type;
        parameter.SynchronizeType = synchronizeType;
    }

    // The owner writes the synchronized parameters' values, in list order; copies read them back.
    private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        Animator animator = GetComponent<Animator>();
        if (animator == null)
        {
            return;
        }
        foreach (SynchronizedParameter parameter in m_SynchronizeParameters)
        {
            if (parameter.SynchronizeType == SynchronizeType.Disabled)
            {
                continue;
            }
            // Unlike PUN's view, Continuous parameters are written once per call here, the same as
            // Discrete; PUN samples them into a queue over several frames. Layer weights are not
            // synchronized here either.
            if (stream.isWriting)
            {
                switch (parameter.Type)
                {
                    case ParameterType.Float:
                        stream.SendNext(animator.GetFloat(parameter.Name));
                        break;
                    case ParameterType.Int:
                        stream.SendNext(animator.GetInteger(parameter.Name));
                        break;
                    default:
                        stream.SendNext(animator.GetBool(parameter.Name));
                        break;
                }
            }
            else
            {
                object value = stream.ReceiveNext();
                if (value is float)
                {
                    animator.SetFloat(parameter.Name, (float)value);
                }
                else if (value is int)
                {
                    animator.SetInteger(parameter.Name, (int)value);
                }
                else if (value is bool)
                {
                    animator.SetBool(parameter.Name, (bool)value);
                }
            }
        }
    }
}
