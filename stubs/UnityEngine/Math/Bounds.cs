// Stand-in for Unity's UnityEngine.Bounds (engine stand-in, see README).
using System;

namespace UnityEngine
{
    // Axis-aligned box.
    [Serializable]
    public struct Bounds
    {
        Vector3 m_Center;
        Vector3 m_Extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            m_Center = center;
            m_Extents = size * 0.5f;
        }

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public Vector3 extents { get { return m_Extents; } set { m_Extents = value; } }
        public Vector3 size { get { return m_Extents * 2f; } set { m_Extents = value * 0.5f; } }
        public Vector3 min { get { return m_Center - m_Extents; } }
        public Vector3 max { get { return m_Center + m_Extents; } }

        void SetMinMax(Vector3 min, Vector3 max)
        {
            m_Extents = (max - min) * 0.5f;
            m_Center = min + m_Extents;
        }

        public bool Contains(Vector3 point)
        {
            Vector3 lo = min;
            Vector3 hi = max;
            return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y && point.z >= lo.z && point.z <= hi.z;
        }

        public void Encapsulate(Vector3 point)
        {
            SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point));
        }

        public bool IntersectRay(Ray ray)
        {
            float distance;
            return IntersectRay(ray, out distance);
        }

        // Slab test. distance is where the ray enters the box (0 when it starts inside).
        public bool IntersectRay(Ray ray, out float distance)
        {
            Vector3 l = min, h = max, ro = ray.origin, rd = ray.direction;
            float[] lo = { l.x, l.y, l.z };
            float[] hi = { h.x, h.y, h.z };
            float[] o = { ro.x, ro.y, ro.z };
            float[] d = { rd.x, rd.y, rd.z };
            double tNear = double.NegativeInfinity;
            double tFar = double.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-12f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i])
                    {
                        distance = 0f;
                        return false;
                    }
                    continue;
                }
                double t1 = (lo[i] - o[i]) / (double)d[i];
                double t2 = (hi[i] - o[i]) / (double)d[i];
                if (t1 > t2)
                {
                    double tmp = t1;
                    t1 = t2;
                    t2 = tmp;
                }
                tNear = Math.Max(tNear, t1);
                tFar = Math.Min(tFar, t2);
            }
            if (tNear > tFar || tFar < 0.0)
            {
                distance = 0f;
                return false;
            }
            distance = (float)Math.Max(tNear, 0.0);
            return true;
        }

        public override string ToString()
        {
            return "Center: " + m_Center + ", Extents: " + m_Extents;
        }
    }
}
