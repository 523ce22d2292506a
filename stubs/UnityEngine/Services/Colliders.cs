// Stand-in for Unity's UnityEngine.Collider, BoxCollider, SphereCollider, CapsuleCollider and Collision
// (engine stand-in, see README). Colliders keep their shape; Physics casts rays and spheres against them
// in world space through their Transform; Contacts sends the contact messages. Nothing pushes bodies apart;
// a falling Rigidbody stops on the collider below it.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private bool m_IsTrigger;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public bool isTrigger
        {
            get { return m_IsTrigger; }
            set { m_IsTrigger = value; }
        }

        public Rigidbody attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody>(); }
        }

        // Distance along the unit direction at which a sphere of the given radius (0: a ray) starting at
        // origin first touches this collider, and the surface normal there. False when it misses or
        // already overlaps at the start (Unity's casts ignore colliders they start inside).
        internal virtual bool Cast(Vector3 origin, Vector3 dir, float radius, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            return false;
        }

        internal static float MaxAbs(float a, float b)
        {
            return Math.Max(Math.Abs(a), Math.Abs(b));
        }

        // The shape in world space as the segment a..b grown by radius r (a sphere: a == b); false for a box.
        internal virtual bool Core(out Vector3 a, out Vector3 b, out float r)
        {
            a = b = Vector3.zero;
            r = 0f;
            return false;
        }
    }

    public class BoxCollider : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private Vector3 m_Size = Vector3.one;

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        public Vector3 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        internal override bool Cast(Vector3 origin, Vector3 dir, float radius, out float distance, out Vector3 normal)
        {
            Vector3 s = transform.lossyScale;
            Vector3 half = new Vector3(Math.Abs(m_Size.x * s.x), Math.Abs(m_Size.y * s.y), Math.Abs(m_Size.z * s.z)) * 0.5f;
            Quaternion rot = transform.rotation;
            Quaternion inv = Quaternion.Inverse(rot);
            Vector3 o = inv * (origin - transform.TransformPoint(m_Center));
            Vector3 d = inv * dir;
            Vector3 n;
            bool hit = ShapeCast.RoundedBox(o, d, half, radius, out distance, out n);
            normal = rot * n;
            return hit;
        }

        // The eight corners in world space; corner i has the +x half when bit 1 is set, +y bit 2, +z bit 4.
        internal Vector3[] Corners()
        {
            Vector3[] corners = new Vector3[8];
            for (int i = 0; i < 8; i++)
            {
                Vector3 half = new Vector3((i & 1) != 0 ? m_Size.x : -m_Size.x, (i & 2) != 0 ? m_Size.y : -m_Size.y, (i & 4) != 0 ? m_Size.z : -m_Size.z) * 0.5f;
                corners[i] = transform.TransformPoint(m_Center + half);
            }
            return corners;
        }
    }

    public class SphereCollider : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private float m_Radius = 0.5f;

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        public float radius
        {
            get { return m_Radius; }
            set { m_Radius = value; }
        }

        internal override bool Cast(Vector3 origin, Vector3 dir, float radius, out float distance, out Vector3 normal)
        {
            Vector3 s = transform.lossyScale;
            float r = m_Radius * MaxAbs(MaxAbs(s.x, s.y), s.z);
            return ShapeCast.Sphere(origin, dir, transform.TransformPoint(m_Center), r + radius, out distance, out normal);
        }

        internal override bool Core(out Vector3 a, out Vector3 b, out float r)
        {
            Vector3 s = transform.lossyScale;
            a = b = transform.TransformPoint(m_Center);
            r = m_Radius * MaxAbs(MaxAbs(s.x, s.y), s.z);
            return true;
        }
    }

    public class CapsuleCollider : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private float m_Radius = 0.5f;
        [SerializeField] private float m_Height = 2f;
        [SerializeField] private int m_Direction = 1;

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        public float radius
        {
            get { return m_Radius; }
            set { m_Radius = value; }
        }

        public float height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }

        // 0: X axis, 1: Y axis, 2: Z axis.
        public int direction
        {
            get { return m_Direction; }
            set { m_Direction = value; }
        }

        internal override bool Cast(Vector3 origin, Vector3 dir, float radius, out float distance, out Vector3 normal)
        {
            Vector3 s = transform.lossyScale;
            Vector3 axis;
            float axisScale, radialScale;
            if (m_Direction == 0)
            {
                axis = Vector3.right;
                axisScale = Math.Abs(s.x);
                radialScale = MaxAbs(s.y, s.z);
            }
            else if (m_Direction == 2)
            {
                axis = Vector3.forward;
                axisScale = Math.Abs(s.z);
                radialScale = MaxAbs(s.x, s.y);
            }
            else
            {
                axis = Vector3.up;
                axisScale = Math.Abs(s.y);
                radialScale = MaxAbs(s.x, s.z);
            }
            float r = m_Radius * radialScale;
            float half = Math.Max(m_Height * axisScale * 0.5f - r, 0f);
            Vector3 c = transform.TransformPoint(m_Center);
            Vector3 w = transform.rotation * axis * half;
            return ShapeCast.Capsule(origin, dir, c - w, c + w, r + radius, out distance, out normal);
        }

        internal override bool Core(out Vector3 a, out Vector3 b, out float r)
        {
            Vector3 s = transform.lossyScale;
            Vector3 axis = m_Direction == 0 ? Vector3.right : (m_Direction == 2 ? Vector3.forward : Vector3.up);
            float axisScale = Math.Abs(m_Direction == 0 ? s.x : (m_Direction == 2 ? s.z : s.y));
            r = m_Radius * (m_Direction == 0 ? MaxAbs(s.y, s.z) : (m_Direction == 2 ? MaxAbs(s.x, s.y) : MaxAbs(s.x, s.z)));
            Vector3 c = transform.TransformPoint(m_Center);
            Vector3 w = transform.rotation * axis * Math.Max(m_Height * axisScale * 0.5f - r, 0f);
            a = c - w;
            b = c + w;
            return true;
        }
    }

    public class Collision
    {
        // Made by Contacts for OnCollisionEnter/Stay/Exit (the host may send one itself too).
        public Collision(Collider collider, Vector3 relativeVelocity)
        {
            this.collider = collider;
            this.relativeVelocity = relativeVelocity;
        }

        public Collider collider { get; private set; }
        public Vector3 relativeVelocity { get; private set; }

        public GameObject gameObject
        {
            // The collider's own GameObject is always returned here; Unity returns the GameObject
            // of the Rigidbody that was hit when there is one, which can be a parent of the
            // collider's object.
            get { return collider != null ? collider.gameObject : null; }
        }

        public Transform transform
        {
            // This is always the collider's own Transform; Unity returns the hit Rigidbody's
            // Transform when the collider has one.
            get { return collider != null ? collider.transform : null; }
        }

        public Rigidbody rigidbody
        {
            get { return collider != null ? collider.attachedRigidbody : null; }
        }
    }

    // Ray (radius 0) and swept-sphere (radius > 0) intersection with convex shapes. The swept sphere is a
    // ray against the shape grown by the radius. dir is a unit vector.
    internal static class ShapeCast
    {
        public static bool Sphere(Vector3 o, Vector3 dir, Vector3 c, float r, out float t, out Vector3 n)
        {
            t = 0f;
            n = Vector3.zero;
            Vector3 oc = o - c;
            float b = Vector3.Dot(oc, dir);
            float k = Vector3.Dot(oc, oc) - r * r;
            if (k <= 0f)
            {
                return false;
            }
            float disc = b * b - k;
            if (disc < 0f)
            {
                return false;
            }
            t = -b - (float)Math.Sqrt(disc);
            if (t < 0f)
            {
                return false;
            }
            n = Vector3.Normalize(o + dir * t - c);
            return true;
        }

        public static bool Capsule(Vector3 o, Vector3 dir, Vector3 a, Vector3 b, float r, out float t, out Vector3 n)
        {
            t = 0f;
            n = Vector3.zero;
            Vector3 ab = b - a;
            float len2 = Vector3.Dot(ab, ab);
            if (SegmentDistance2(o, a, ab, len2) <= r * r)
            {
                return false;
            }
            bool hit = false;
            float best = float.PositiveInfinity;
            float ts;
            Vector3 ns;
            if (Sphere(o, dir, a, r, out ts, out ns) && ts < best)
            {
                best = ts; n = ns; hit = true;
            }
            if (len2 > 1e-12f)
            {
                if (Sphere(o, dir, b, r, out ts, out ns) && ts < best)
                {
                    best = ts; n = ns; hit = true;
                }
                // Side of the cylinder: components perpendicular to the axis.
                Vector3 u = ab * (1f / (float)Math.Sqrt(len2));
                Vector3 ao = o - a;
                Vector3 dp = dir - u * Vector3.Dot(dir, u);
                Vector3 op = ao - u * Vector3.Dot(ao, u);
                float qa = Vector3.Dot(dp, dp);
                float qb = Vector3.Dot(dp, op);
                float qc = Vector3.Dot(op, op) - r * r;
                float disc = qb * qb - qa * qc;
                if (qa > 1e-12f && disc >= 0f)
                {
                    ts = (-qb - (float)Math.Sqrt(disc)) / qa;
                    float along = Vector3.Dot(ao + dir * ts, u);
                    if (ts >= 0f && along >= 0f && along * along <= len2 && ts < best)
                    {
                        best = ts;
                        n = Vector3.Normalize(op + dp * ts);
                        hit = true;
                    }
                }
            }
            t = best;
            return hit;
        }

        // Box centred at the origin with half extents e (axis aligned), grown by r.
        public static bool RoundedBox(Vector3 o, Vector3 dir, Vector3 e, float r, out float t, out Vector3 n)
        {
            t = 0f;
            n = Vector3.zero;
            Vector3 q = new Vector3(Clamp(o.x, e.x), Clamp(o.y, e.y), Clamp(o.z, e.z));
            Vector3 dq = o - q;
            if (r <= 0f ? (Math.Abs(o.x) <= e.x && Math.Abs(o.y) <= e.y && Math.Abs(o.z) <= e.z) : Vector3.Dot(dq, dq) <= r * r)
            {
                return false;
            }
            if (r <= 0f)
            {
                return Box(o, dir, e, out t, out n);
            }
            bool hit = false;
            float best = float.PositiveInfinity;
            float ts;
            Vector3 ns;
            // The three face slabs, each grown along one axis.
            for (int i = 0; i < 3; i++)
            {
                Vector3 g = e;
                Set(ref g, i, Get(e, i) + r);
                if (Box(o, dir, g, out ts, out ns) && ts < best)
                {
                    best = ts; n = ns; hit = true;
                }
            }
            // The twelve edges, as capsules of radius r (their ends cover the corners).
            for (int axis = 0; axis < 3; axis++)
            {
                int i1 = (axis + 1) % 3, i2 = (axis + 2) % 3;
                for (int s1 = -1; s1 <= 1; s1 += 2)
                {
                    for (int s2 = -1; s2 <= 1; s2 += 2)
                    {
                        Vector3 p0 = Vector3.zero;
                        Set(ref p0, i1, s1 * Get(e, i1));
                        Set(ref p0, i2, s2 * Get(e, i2));
                        Vector3 p1 = p0;
                        Set(ref p0, axis, -Get(e, axis));
                        Set(ref p1, axis, Get(e, axis));
                        if (Capsule(o, dir, p0, p1, r, out ts, out ns) && ts < best)
                        {
                            best = ts; n = ns; hit = true;
                        }
                    }
                }
            }
            t = best;
            return hit;
        }

        private static bool Box(Vector3 o, Vector3 dir, Vector3 e, out float t, out Vector3 n)
        {
            t = 0f;
            n = Vector3.zero;
            float tNear = float.NegativeInfinity, tFar = float.PositiveInfinity;
            int nearAxis = -1;
            for (int i = 0; i < 3; i++)
            {
                float di = Get(dir, i), oi = Get(o, i), ei = Get(e, i);
                if (Math.Abs(di) < 1e-12f)
                {
                    if (Math.Abs(oi) > ei)
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (-ei - oi) / di;
                float t2 = (ei - oi) / di;
                if (t1 > t2)
                {
                    float tmp = t1; t1 = t2; t2 = tmp;
                }
                if (t1 > tNear)
                {
                    tNear = t1;
                    nearAxis = i;
                }
                tFar = Math.Min(tFar, t2);
            }
            if (nearAxis < 0 || tNear > tFar || tNear < 0f)
            {
                return false;
            }
            t = tNear;
            Set(ref n, nearAxis, Get(dir, nearAxis) > 0f ? -1f : 1f);
            return true;
        }

        private static float SegmentDistance2(Vector3 p, Vector3 a, Vector3 ab, float len2)
        {
            float k = len2 > 1e-12f ? Math.Max(0f, Math.Min(1f, Vector3.Dot(p - a, ab) / len2)) : 0f;
            Vector3 d = p - (a + ab * k);
            return Vector3.Dot(d, d);
        }

        private static float Get(Vector3 v, int i)
        {
            return i == 0 ? v.x : (i == 1 ? v.y : v.z);
        }

        private static void Set(ref Vector3 v, int i, float value)
        {
            if (i == 0)
            {
                v.x = value;
            }
            else if (i == 1)
            {
                v.y = value;
            }
            else
            {
                v.z = value;
            }
        }

        private static float Clamp(float v, float e)
        {
            return Math.Max(-e, Math.Min(e, v));
        }
    }
}
