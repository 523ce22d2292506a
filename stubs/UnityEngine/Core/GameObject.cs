// Stand-in for Unity's UnityEngine.GameObject (engine stand-in, see README): components, activation, tags, Find.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;
        internal int m_SceneHandle;
        string m_Tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            SetName(name);
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            Runtime.Register(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag
        {
            get { return m_Tag; }
            // In this stub any string is accepted, and null becomes Untagged. Unity throws a
            // UnityException for a tag that is not defined in the project.
            set { m_Tag = value ?? "Untagged"; }
        }

        /// <summary>
        /// Any int is stored here. Unity rejects a layer outside 0 to 31 with an error and keeps
        /// the old one.
        /// </summary>
        public int layer { get; set; }

        public bool isStatic { get; set; }

        public Scene scene
        {
            get { return SceneManager.GetSceneByHandle(transform.root.gameObject.m_SceneHandle); }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = m_Transform.parent;
                return m_ActiveSelf && (parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        // In the running world (not a prefab template, not destroyed) and active.
        internal bool IsLiveActive
        {
            get { return !m_Destroyed && !transform.root.gameObject.m_IsAsset && activeInHierarchy; }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value || m_Destroyed)
            {
                return;
            }
            bool was = IsLiveActive;
            m_ActiveSelf = value;
            Runtime.ActivationChanged(this, was);
        }

        public bool CompareTag(string tag)
        {
            // In this stub the strings are only compared, with no check on the tag. Unity logs an
            // error when the tag is not defined in the project.
            return m_Tag == tag;
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            return Runtime.AddComponent(this, componentType);
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in m_Components)
            {
                if (c is T)
                {
                    list.Add((T)(object)c);
                }
            }
            return list.ToArray();
        }

        public Component[] GetComponents(Type type)
        {
            return m_Components.FindAll(c => type.IsInstanceOfType(c)).ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        public Component GetComponentInChildren(Type type)
        {
            return GetComponentInChildren(type, false);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            var list = new List<Component>();
            CollectInChildren(type, includeInactive, list, true);
            return list.Count > 0 ? list[0] : null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<Component>();
            CollectInChildren(typeof(T), includeInactive, list, false);
            var result = new T[list.Count];
            for (int i = 0; i < list.Count; i++)
            {
                result[i] = (T)(object)list[i];
            }
            return result;
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            var list = new List<Component>();
            CollectInChildren(type, includeInactive, list, false);
            return list.ToArray();
        }

        void CollectInChildren(Type type, bool includeInactive, List<Component> list, bool firstOnly)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c))
                {
                    list.Add(c);
                    if (firstOnly)
                    {
                        return;
                    }
                }
            }
            foreach (Transform child in m_Transform.m_Children.ToArray())
            {
                child.gameObject.CollectInChildren(type, includeInactive, list, firstOnly);
                if (firstOnly && list.Count > 0)
                {
                    return;
                }
            }
        }

        public T GetComponentInParent<T>()
        {
            return (T)(object)GetComponentInParent(typeof(T));
        }

        public Component GetComponentInParent(Type type)
        {
            for (Transform t = m_Transform; t != null; t = t.parent)
            {
                if (t.gameObject.activeInHierarchy)
                {
                    Component c = t.gameObject.GetComponent(type);
                    if (c != null)
                    {
                        return c;
                    }
                }
            }
            return null;
        }

        // ---- messages ----

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = Messages.SendTo(this, methodName, value);
            Messages.CheckReceiver(received, methodName, options);
        }

        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            for (Transform t = m_Transform; t != null; t = t.parent)
            {
                received |= Messages.SendTo(t.gameObject, methodName, value);
            }
            Messages.CheckReceiver(received, methodName, options);
        }

        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (Transform t in GetComponentsInChildren<Transform>())
            {
                received |= Messages.SendTo(t.gameObject, methodName, parameter);
            }
            Messages.CheckReceiver(received, methodName, options);
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            BroadcastMessage(methodName, null, options);
        }

        // ---- static finds (active, loaded objects) ----

        public static GameObject Find(string name)
        {
            if (name == null)
            {
                return null;
            }
            bool rootOnly = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            string rest = string.Join("/", parts, 1, parts.Length - 1);
            foreach (GameObject go in Runtime.LiveObjects())
            {
                if (go.name != parts[0] || !go.activeInHierarchy || (rootOnly && go.transform.parent != null))
                {
                    continue;
                }
                Transform found = parts.Length == 1 ? go.transform : go.transform.Find(rest);
                if (found != null && found.gameObject.activeInHierarchy)
                {
                    return found.gameObject;
                }
            }
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            return FindGameObjectWithTag(tag);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }

        /// <summary>
        /// In this stub a tag that is not defined gives an empty array. Unity throws a
        /// UnityException for it.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (GameObject go in Runtime.LiveObjects())
            {
                if (go.activeInHierarchy && go.m_Tag == tag)
                {
                    list.Add(go);
                }
            }
            return list.ToArray();
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }
}
