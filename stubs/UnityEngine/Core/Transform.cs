// Stand-in for Unity's UnityEngine.Transform (engine stand-in, see README): hierarchy, local and world placement.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition = Vector3.zero;
        Quaternion m_LocalRotation = Quaternion.identity;
        Vector3 m_LocalScale = Vector3.one;

        internal Transform()
        {
        }

        // RectTransform derives its local position from its anchors.
        internal virtual Vector3 GetLocalPosition()
        {
            return m_LocalPosition;
        }

        internal virtual void SetLocalPosition(Vector3 value)
        {
            m_LocalPosition = value;
        }

        internal virtual void CopyLocal(Transform src)
        {
            m_LocalPosition = src.m_LocalPosition;
            m_LocalRotation = src.m_LocalRotation;
            m_LocalScale = src.m_LocalScale;
        }

        // This replaces old (Transform -> RectTransform) in the hierarchy.
        internal void TakeOver(Transform old)
        {
            m_LocalPosition = old.m_LocalPosition;
            m_LocalRotation = old.m_LocalRotation;
            m_LocalScale = old.m_LocalScale;
            m_Parent = old.m_Parent;
            if (m_Parent != null)
            {
                m_Parent.m_Children[m_Parent.m_Children.IndexOf(old)] = this;
            }
            m_Children.AddRange(old.m_Children);
            foreach (Transform child in m_Children)
            {
                child.m_Parent = this;
            }
        }

        internal void AttachRaw(Transform parent)
        {
            m_Parent = parent;
            parent.m_Children.Add(this);
        }

        // ---- local ----

        public Vector3 localPosition
        {
            get { return GetLocalPosition(); }
            set { SetLocalPosition(value); }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set { m_LocalRotation = value; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return m_LocalRotation.eulerAngles; }
            set { m_LocalRotation = Quaternion.Euler(value); }
        }

        // ---- world ----

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 local = Matrix4x4.TRS(localPosition, m_LocalRotation, m_LocalScale);
                return m_Parent == null ? local : m_Parent.localToWorldMatrix * local;
            }
        }

        public Matrix4x4 worldToLocalMatrix
        {
            get { return localToWorldMatrix.inverse; }
        }

        public Vector3 position
        {
            get { return m_Parent == null ? localPosition : m_Parent.localToWorldMatrix.MultiplyPoint3x4(localPosition); }
            set { localPosition = m_Parent == null ? value : m_Parent.worldToLocalMatrix.MultiplyPoint3x4(value); }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get
            {
                if (m_Parent == null)
                {
                    return m_LocalScale;
                }
                // Multiplies the scales axis by axis and ignores rotation, while Unity derives
                // lossyScale from the world matrix, so under a rotated parent with unequal scale
                // axes the two give different results.
                Vector3 p = m_Parent.lossyScale;
                return new Vector3(p.x * m_LocalScale.x, p.y * m_LocalScale.y, p.z * m_LocalScale.z);
            }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
            set { rotation = Quaternion.FromToRotation(Vector3.right, value); }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
            set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }

        public Vector3 TransformPoint(Vector3 position)
        {
            return localToWorldMatrix.MultiplyPoint3x4(position);
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            return worldToLocalMatrix.MultiplyPoint3x4(position);
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        public void Translate(Vector3 translation)
        {
            Translate(translation, Space.Self);
        }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position = position + (relativeTo == Space.Self ? TransformDirection(translation) : translation);
        }

        public void Rotate(Vector3 axis, float angle)
        {
            Rotate(axis, angle, Space.Self);
        }

        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            if (relativeTo == Space.Self)
            {
                m_LocalRotation = m_LocalRotation * Quaternion.AngleAxis(angle, axis);
            }
            else
            {
                rotation = Quaternion.AngleAxis(angle, axis) * rotation;
            }
        }

        public void LookAt(Transform target)
        {
            LookAt(target.position, Vector3.up);
        }

        public void LookAt(Transform target, Vector3 worldUp)
        {
            LookAt(target.position, worldUp);
        }

        public void LookAt(Vector3 worldPosition)
        {
            LookAt(worldPosition, Vector3.up);
        }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 dir = worldPosition - position;
            if (dir.sqrMagnitude > 0f)
            {
                rotation = Quaternion.LookRotation(dir, worldUp);
            }
        }

        // ---- hierarchy ----

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get { return m_Parent == null ? this : m_Parent.root; }
        }

        public int childCount
        {
            get { return m_Children.Count; }
        }

        public Transform GetChild(int index)
        {
            // An index out of range throws ArgumentOutOfRangeException from the list here, where
            // Unity throws a UnityException.
            return m_Children[index];
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == (object)m_Parent)
            {
                return;
            }
            if (parent != null && (parent == this || parent.IsChildOf(this)))
            {
                Debug.LogError("Cannot make a Transform a child of itself or of its own children.");
                return;
            }
            bool wasActive = gameObject.IsLiveActive;
            int sceneHandle = root.gameObject.m_SceneHandle;
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
            }
            m_Parent = parent;
            if (parent != null)
            {
                parent.m_Children.Add(this);
            }
            else
            {
                gameObject.m_SceneHandle = sceneHandle;
            }
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = parent == null ? Vector3.one : parent.lossyScale;
                m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            Runtime.ActivationChanged(gameObject, wasActive);
            // Only OnTransformParentChanged is sent here; Unity also sends
            // OnTransformChildrenChanged to the old and new parents, which this stub never does.
            foreach (Transform t in GetComponentsInChildren<Transform>(true))
            {
                foreach (Component c in t.gameObject.m_Components.ToArray())
                {
                    if (c is MonoBehaviour && ((MonoBehaviour)c).m_Awoken && !c.m_Destroyed)
                    {
                        Messages.Call(c, "OnTransformParentChanged");
                    }
                }
            }
        }

        static float Div(float a, float b)
        {
            return b == 0f ? a : a / b;
        }

        public bool IsChildOf(Transform parent)
        {
            for (Transform t = this; t != null; t = t.m_Parent)
            {
                if (t == (object)parent)
                {
                    return true;
                }
            }
            return false;
        }

        public void SetSiblingIndex(int index)
        {
            // A root transform keeps its place in this stub, while Unity reorders root objects
            // within their scene.
            if (m_Parent == null)
            {
                return;
            }
            List<Transform> list = m_Parent.m_Children;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }

        // "a/b/c" from this transform's children; empty parts (a trailing '/') are skipped.
        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0)
                {
                    continue;
                }
                Transform next = null;
                foreach (Transform child in current.m_Children)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        public Transform FindChild(string n)
        {
            return Find(n);
        }

        public IEnumerator GetEnumerator()
        {
            // Walks a copy taken at the call, so children added or removed during the loop are not
            // seen; Unity's enumerator reads the live child list by index.
            return m_Children.ToArray().GetEnumerator();
        }
    }

    public enum Space
    {
        World = 0,
        Self = 1
    }
}
