// Stand-in for Unity's UnityEngine.Object (engine stand-in, see README): identity, fake null, Instantiate, Destroy, Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextId = 1;
        int m_InstanceId;
        string m_Name;
        internal bool m_Destroyed;

        public Object()
        {
            m_InstanceId = s_NextId++;
        }

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName()
        {
            return m_Name;
        }

        internal virtual void SetName(string value)
        {
            m_Name = value;
        }

        public override string ToString()
        {
            return IsNull(this) ? "null" : name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (other != null && (object)o == null)
            {
                return false;
            }
            return this == o;
        }

        public override int GetHashCode()
        {
            return m_InstanceId;
        }

        internal static bool IsNull(Object o)
        {
            return (object)o == null || o.m_Destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if ((object)a == null || (object)b == null || a.m_Destroyed || b.m_Destroyed)
            {
                return IsNull(a) && IsNull(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        // ---- Instantiate ----

        public static Object Instantiate(Object original)
        {
            return Cloner.Clone(original, null, false, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Clone(original, null, false, new Placement(position, rotation));
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return Cloner.Clone(original, parent, false, null);
        }

        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
        {
            return Cloner.Clone(original, parent, instantiateInWorldSpace, null);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original, null, false, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Clone(original, null, false, new Placement(position, rotation));
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Clone(original, parent, false, null);
        }

        // Copy of a non-scene object (Material, ScriptableObject...): a copy constructor if the type has one.
        internal Object CloneAsset()
        {
            var copyCtor = GetType().GetConstructor(new Type[] { GetType() });
            Object copy = copyCtor != null ? (Object)copyCtor.Invoke(new object[] { this }) : (Object)MemberwiseClone();
            copy.m_InstanceId = s_NextId++;
            copy.m_Destroyed = false;
            copy.m_Name = m_Name + "(Clone)";
            return copy;
        }

        // ---- Destroy ----

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj))
            {
                return;
            }
            Runtime.ScheduleDestroy(obj, Time.time + Math.Max(0f, t));
        }

        public static void DestroyImmediate(Object obj)
        {
            Runtime.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if ((object)go == null && target is Component)
            {
                go = ((Component)target).gameObject;
            }
            if (!IsNull(go))
            {
                // In this stub a child object's whole root hierarchy is marked to survive scene
                // loads. Unity only warns for a non-root GameObject and leaves it in its scene.
                go.transform.root.gameObject.m_SceneHandle = SceneManagement.SceneManager.DontDestroyHandle;
            }
        }

        // ---- Find ----

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (Object o in Runtime.FindAll(typeof(T)))
            {
                list.Add((T)o);
            }
            return list.ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Object o in Runtime.FindAll(typeof(T)))
            {
                return (T)o;
            }
            return null;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            return Runtime.FindAll(type).ToArray();
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in Runtime.FindAll(type))
            {
                return o;
            }
            return null;
        }
    }

    // Where Instantiate puts a clone (position and rotation overloads).
    internal sealed class Placement
    {
        public Vector3 position;
        public Quaternion rotation;

        public Placement(Vector3 position, Quaternion rotation)
        {
            this.position = position;
            this.rotation = rotation;
        }
    }
}
