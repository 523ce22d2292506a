// Stand-in for Unity's UnityEngine.AnimationCurve (engine stand-in, see README).
using System;

namespace UnityEngine
{
    // Keys sorted by time; cubic Hermite between keys, clamped outside them.
    [Serializable]
    public class AnimationCurve
    {
        [SerializeField] Keyframe[] m_Keys;

        public AnimationCurve()
        {
            m_Keys = new Keyframe[0];
        }

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public Keyframe[] keys
        {
            get { return (Keyframe[])m_Keys.Clone(); }
            set
            {
                m_Keys = value == null ? new Keyframe[0] : (Keyframe[])value.Clone();
                Array.Sort(m_Keys, (a, b) => a.time.CompareTo(b.time));
            }
        }

        public float Evaluate(float time)
        {
            int n = m_Keys.Length;
            if (n == 0)
            {
                return 0f;
            }
            // This stub always clamps before the first key and after the last one, while Unity's
            // curve also has preWrapMode and postWrapMode, which can loop or ping-pong.
            if (time <= m_Keys[0].time)
            {
                return m_Keys[0].value;
            }
            if (time >= m_Keys[n - 1].time)
            {
                return m_Keys[n - 1].value;
            }
            int i = 0;
            while (time >= m_Keys[i + 1].time)
            {
                i++;
            }
            Keyframe k0 = m_Keys[i];
            Keyframe k1 = m_Keys[i + 1];
            if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent))
            {
                return k0.value;
            }
            float dt = k1.time - k0.time;
            float s = (time - k0.time) / dt;
            float s2 = s * s;
            float s3 = s2 * s;
            float h00 = 2f * s3 - 3f * s2 + 1f;
            float h10 = s3 - 2f * s2 + s;
            float h01 = -2f * s3 + 3f * s2;
            float h11 = s3 - s2;
            return h00 * k0.value + h10 * dt * k0.outTangent + h01 * k1.value + h11 * dt * k1.inTangent;
        }

        // Sets both tangents of a key to a blend of the slopes towards its neighbours: weight 0
        // averages them, 1 takes the incoming slope, -1 the outgoing one. End keys take the
        // slope towards their only neighbour.
        public void SmoothTangents(int index, float weight)
        {
            int n = m_Keys.Length;
            if (index < 0 || index >= n || n < 2)
            {
                return;
            }
            float slope;
            if (index == 0)
            {
                slope = Slope(m_Keys[0], m_Keys[1]);
            }
            else if (index == n - 1)
            {
                slope = Slope(m_Keys[n - 2], m_Keys[n - 1]);
            }
            else
            {
                float incoming = Slope(m_Keys[index - 1], m_Keys[index]);
                float outgoing = Slope(m_Keys[index], m_Keys[index + 1]);
                slope = 0.5f * (1f + weight) * incoming + 0.5f * (1f - weight) * outgoing;
            }
            m_Keys[index].inTangent = slope;
            m_Keys[index].outTangent = slope;
        }

        static float Slope(Keyframe a, Keyframe b)
        {
            float dt = b.time - a.time;
            return dt != 0f ? (b.value - a.value) / dt : 0f;
        }
    }
}
