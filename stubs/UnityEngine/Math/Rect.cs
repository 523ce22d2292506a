// Stand-in for Unity's UnityEngine.Rect (engine stand-in, see README).
using System;
using System.Globalization;

namespace UnityEngine
{
    [Serializable]
    public struct Rect : IEquatable<Rect>
    {
        float m_XMin;
        float m_YMin;
        float m_Width;
        float m_Height;

        public Rect(float x, float y, float width, float height)
        {
            m_XMin = x;
            m_YMin = y;
            m_Width = width;
            m_Height = height;
        }

        public float x { get { return m_XMin; } set { m_XMin = value; } }
        public float y { get { return m_YMin; } set { m_YMin = value; } }
        public float width { get { return m_Width; } set { m_Width = value; } }
        public float height { get { return m_Height; } set { m_Height = value; } }

        public Vector2 position
        {
            get { return new Vector2(m_XMin, m_YMin); }
            set { m_XMin = value.x; m_YMin = value.y; }
        }

        public Vector2 size
        {
            get { return new Vector2(m_Width, m_Height); }
            set { m_Width = value.x; m_Height = value.y; }
        }

        public Vector2 center
        {
            get { return new Vector2(m_XMin + m_Width / 2f, m_YMin + m_Height / 2f); }
            set { m_XMin = value.x - m_Width / 2f; m_YMin = value.y - m_Height / 2f; }
        }

        /// <summary>
        /// xMin, yMin, xMax and yMax are read-only in this stub, unlike Unity, where setting them
        /// moves that edge and keeps the opposite one fixed.
        /// </summary>
        public float xMin { get { return Math.Min(m_XMin, m_XMin + m_Width); } }
        public float yMin { get { return Math.Min(m_YMin, m_YMin + m_Height); } }
        public float xMax { get { return Math.Max(m_XMin, m_XMin + m_Width); } }
        public float yMax { get { return Math.Max(m_YMin, m_YMin + m_Height); } }

        public bool Contains(Vector2 point)
        {
            return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
        }

        public static bool operator ==(Rect a, Rect b) { return a.Equals(b); }
        public static bool operator !=(Rect a, Rect b) { return !a.Equals(b); }

        public bool Equals(Rect other)
        {
            return m_XMin.Equals(other.m_XMin) && m_YMin.Equals(other.m_YMin) && m_Width.Equals(other.m_Width) && m_Height.Equals(other.m_Height);
        }

        public override bool Equals(object other) { return other is Rect && Equals((Rect)other); }
        public override int GetHashCode() { return HashCode.Combine(m_XMin, m_YMin, m_Width, m_Height); }

        public override string ToString()
        {
            CultureInfo c = CultureInfo.InvariantCulture;
            return "(x:" + m_XMin.ToString("F2", c) + ", y:" + m_YMin.ToString("F2", c) + ", width:" + m_Width.ToString("F2", c) + ", height:" + m_Height.ToString("F2", c) + ")";
        }
    }
}
