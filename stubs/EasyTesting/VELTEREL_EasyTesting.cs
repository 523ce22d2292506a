// Stand-in for the Easy Testing library's SolveTia.VELTEREL_EasyTesting manager: registers the
// fields of the objects that VELTEREL_EasyTestingMember announces and makes a field widget for
// each field whose type has a widget prefab.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace SolveTia
{
    public class VELTEREL_EasyTesting : MonoBehaviour
    {
        public enum FieldType
        {
            Bool,
            Int,
            Float,
            Double,
            String,
            Char,
            Byte,
            SByte,
            Enum,
            Vector2,
            Vector3,
            Color,
            UnityObject,
            Array,
            List,
            Dictionary,
            Other
        }

        public class RegisteredField
        {
            public GameObject Owner;
            public Component Script;
            public FieldInfo Field;
            public FieldType Type;
            public VELTEREL_ET_PrimitiveField Widget;
        }

        public VELTEREL_ET_PrimitiveField BoolFieldPrefab;
        public Transform FieldsContainer;

        private readonly List<GameObject> m_objects = new List<GameObject>();
        private readonly List<RegisteredField> m_fields = new List<RegisteredField>();

        public IList<RegisteredField> Fields
        {
            get { return m_fields.AsReadOnly(); }
        }

        private void Awake()
        {
            VELTEREL_EasyTestingMember.registerTestObject += RegisterTestObject;
        }

        private void OnDestroy()
        {
            VELTEREL_EasyTestingMember.registerTestObject -= RegisterTestObject;
        }

        public void RegisterTestObject(GameObject testObject)
        {
            if (testObject == null || m_objects.Contains(testObject))
            {
                return;
            }
            m_objects.Add(testObject);
            foreach (MonoBehaviour script in testObject.GetComponents<MonoBehaviour>())
            {
                if (script is VELTEREL_EasyTestingMember)
                {
                    continue;
                }
                for (Type type = script.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!field.IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute), false))
                        {
                            AddField(testObject, script, field);
                        }
                    }
                }
            }
        }

        private void AddField(GameObject owner, MonoBehaviour script, FieldInfo field)
        {
            RegisteredField entry = new RegisteredField();
            entry.Owner = owner;
            entry.Script = script;
            entry.Field = field;
            entry.Type = TypeOf(field.FieldType);
            if (entry.Type == FieldType.Bool && BoolFieldPrefab != null)
            {
                entry.Widget = Instantiate(BoolFieldPrefab);
                entry.Widget.transform.SetParent(FieldsContainer != null ? FieldsContainer : transform, false);
                entry.Widget.Initialize(field, PathOf(owner.transform) + "/" + script.GetType().Name, entry.Type, script, !field.IsInitOnly);
            }
            m_fields.Add(entry);
        }

        private static string PathOf(Transform t)
        {
            return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
        }

        private static FieldType TypeOf(Type t)
        {
            if (t == typeof(bool)) return FieldType.Bool;
            if (t == typeof(int)) return FieldType.Int;
            if (t == typeof(float)) return FieldType.Float;
            if (t == typeof(double)) return FieldType.Double;
            if (t == typeof(string)) return FieldType.String;
            if (t == typeof(char)) return FieldType.Char;
            if (t == typeof(byte)) return FieldType.Byte;
            if (t == typeof(sbyte)) return FieldType.SByte;
            if (t.IsEnum) return FieldType.Enum;
            if (t == typeof(Vector2)) return FieldType.Vector2;
            if (t == typeof(Vector3)) return FieldType.Vector3;
            if (t == typeof(Color)) return FieldType.Color;
            if (typeof(UnityEngine.Object).IsAssignableFrom(t)) return FieldType.UnityObject;
            if (t.IsArray) return FieldType.Array;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return FieldType.List;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>)) return FieldType.Dictionary;
            return FieldType.Other;
        }
    }
}
