// Stand-in for Unity's Instantiate (engine stand-in, see README): clones a hierarchy and its serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static Object Clone(Object original, Transform parent, bool worldStays, Placement pose)
        {
            if (Object.IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject;
            if ((object)source == null && original is Component)
            {
                source = ((Component)original).gameObject;
            }
            if ((object)source == null)
            {
                return original.CloneAsset();
            }
            var map = new Dictionary<Object, Object>();
            Runtime.Build(() =>
            {
                GameObject clone = CloneTree(source, map);
                foreach (var pair in map)
                {
                    if (pair.Key is Component && !(pair.Key is Transform))
                    {
                        CopyFields(pair.Key, pair.Value, map, 0);
                    }
                }
                clone.name = source.name + "(Clone)";
                Transform t = clone.transform;
                Transform st = source.transform;
                if (parent != null)
                {
                    t.SetParent(parent, false);
                }
                if (pose != null)
                {
                    t.position = pose.position;
                    t.rotation = pose.rotation;
                }
                else if (parent == null || worldStays)
                {
                    t.position = st.position;
                    t.rotation = st.rotation;
                }
            });
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name);
            go.tag = src.tag;
            go.layer = src.layer;
            go.isStatic = src.isStatic;
            go.m_ActiveSelf = src.m_ActiveSelf;
            if (src.transform.GetType() != typeof(Transform))
            {
                Runtime.ReplaceTransform(go, src.transform.GetType());
            }
            go.transform.CopyLocal(src.transform);
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component copy = Runtime.CreateComponent(go, c.GetType());
                if (c is Behaviour)
                {
                    ((Behaviour)copy).SetEnabledRaw(((Behaviour)c).enabled);
                }
                map[c] = copy;
            }
            foreach (Transform child in src.transform.m_Children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.AttachRaw(go.transform);
            }
            return go;
        }

        // Unity's rule: public fields without [NonSerialized], and others with [SerializeField], of serializable types.
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            for (Type k = src.GetType(); k != null && k != typeof(Object) && k != typeof(object) && k != typeof(ValueType); k = k.BaseType)
            {
                foreach (FieldInfo f in k.GetFields(Flags))
                {
                    if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized)
                    {
                        continue;
                    }
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
                    {
                        continue;
                    }
                    if (!Serializable(f.FieldType))
                    {
                        continue;
                    }
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
                }
            }
        }

        static bool UserSerializable(Type t)
        {
            return t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t)
                && t.Assembly != typeof(object).Assembly && (t.Namespace == null || !t.Namespace.StartsWith("System"));
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Serializable(t.GetGenericArguments()[0]);
            }
            // Every value type passes here, so a field of a custom struct without [Serializable]
            // is still copied to the clone; Unity only serializes custom structs marked
            // [Serializable], so Instantiate leaves such fields at their default.
            return t.IsValueType || (t.IsClass && !t.IsAbstract && UserSerializable(t));
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            // A null field of a serializable custom class stays null in the clone here, while
            // Unity's serializer gives such a field a new instance when it copies it.
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
            {
                return value;
            }
            if (value is Object)
            {
                Object mapped;
                return map.TryGetValue((Object)value, out mapped) ? mapped : value;
            }
            Type t = value.GetType();
            if (t.IsArray)
            {
                var src = (Array)value;
                Array copy = Array.CreateInstance(t.GetElementType(), src.Length);
                for (int i = 0; i < src.Length; i++)
                {
                    copy.SetValue(CopyValue(src.GetValue(i), map, depth), i);
                }
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value)
                {
                    copy.Add(CopyValue(item, map, depth));
                }
                return copy;
            }
            if (!UserSerializable(t))
            {
                return value;
            }
            if (depth > 7)
            {
                return null;
            }
            object result;
            if (t.IsValueType)
            {
                result = value;
            }
            else
            {
                result = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            }
            CopyFields(value, result, map, depth + 1);
            return result;
        }
    }
}
