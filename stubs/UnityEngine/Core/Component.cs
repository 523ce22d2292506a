// Stand-in for Unity's UnityEngine.Component and Behaviour (engine stand-in, see README).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        /// <summary>
        /// In this stub the stored GameObject is returned even after the component is destroyed.
        /// Unity instead throws a MissingReferenceException when a destroyed component's gameObject
        /// is read.
        /// </summary>
        public GameObject gameObject
        {
            get { return m_GameObject; }
        }

        public Transform transform
        {
            get { return (object)m_GameObject == null ? null : m_GameObject.transform; }
        }

        internal override string GetName()
        {
            return (object)m_GameObject == null ? base.GetName() : m_GameObject.name;
        }

        internal override void SetName(string value)
        {
            if ((object)m_GameObject == null)
            {
                base.SetName(value);
            }
            else
            {
                m_GameObject.name = value;
            }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return gameObject.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return gameObject.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return gameObject.GetComponents<T>();
        }

        public Component[] GetComponents(Type type)
        {
            return gameObject.GetComponents(type);
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return gameObject.GetComponentInChildren<T>(includeInactive);
        }

        public Component GetComponentInChildren(Type type)
        {
            return gameObject.GetComponentInChildren(type, false);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return gameObject.GetComponentInParent<T>();
        }

        public Component GetComponentInParent(Type type)
        {
            return gameObject.GetComponentInParent(type);
        }

        public void SendMessage(string methodName)
        {
            gameObject.SendMessage(methodName);
        }

        public void SendMessage(string methodName, object value)
        {
            gameObject.SendMessage(methodName, value);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            gameObject.SendMessage(methodName, value, options);
        }

        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            gameObject.SendMessageUpwards(methodName, value, options);
        }

        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            gameObject.BroadcastMessage(methodName, parameter, options);
        }
    }

    public class Behaviour : Component
    {
        bool m_Enabled = true;
        internal bool m_Awoken;
        internal bool m_Started;
        internal bool m_EnableSent;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                Runtime.EnabledChanged(this);
            }
        }

        // Set by Instantiate without messages.
        internal void SetEnabledRaw(bool value)
        {
            m_Enabled = value;
        }

        public bool isActiveAndEnabled
        {
            get { return m_Enabled && !m_Destroyed && (object)m_GameObject != null && m_GameObject.activeInHierarchy; }
        }
    }
}
