// Stand-in for Unity's value types: AnimationCurve, Keyframe and WrapMode.
using System;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    /// <summary>
    /// Unity's Keyframe also has the constructor (time, value, inTangent, outTangent) and weight
    /// fields; here tangents can be set only through their properties, and there are no weights.
    /// </summary>
    public struct Keyframe
    {
        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = 0f; outTangent = 0f; }

        public float time { get; set; }
        public float value { get; set; }
        public float inTangent { get; set; }
        public float outTangent { get; set; }
    }

    [Serializable]
    public class AnimationCurve
    {
        Keyframe[] m_Keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            m_Keys = keys == null ? new Keyframe[0] : (Keyframe[])keys.Clone();
            Array.Sort(m_Keys, (p, q) => p.time.CompareTo(q.time));
        }

        public WrapMode preWrapMode { get; set; } = WrapMode.ClampForever;
        public WrapMode postWrapMode { get; set; } = WrapMode.ClampForever;

        public float Evaluate(float time)
        {
            int n = m_Keys.Length;
            if (n == 0) return 0f;
            if (n == 1) return m_Keys[0].value;
            float start = m_Keys[0].time, end = m_Keys[n - 1].time, span = end - start;
            if (time < start || time > end)
            {
                WrapMode mode = time < start ? preWrapMode : postWrapMode;
                if (mode == WrapMode.Loop && span > 0f) time = start + Mathf.Repeat(time - start, span);
                else if (mode == WrapMode.PingPong && span > 0f) time = start + Mathf.PingPong(time - start, span);
                else return time < start ? m_Keys[0].value : m_Keys[n - 1].value;
            }
            int i = 0;
            while (i < n - 2 && time > m_Keys[i + 1].time) i++;
            Keyframe k0 = m_Keys[i], k1 = m_Keys[i + 1];
            float dt = k1.time - k0.time;
            if (dt <= 0f) return k1.value;
            if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent)) return k0.value;
            // Each segment is a plain cubic Hermite on the two tangents; Unity switches to
            // weighted Bezier segments when a key's weightedMode is set.
            float s = (time - k0.time) / dt, s2 = s * s, s3 = s2 * s;
            return (2f * s3 - 3f * s2 + 1f) * k0.value + (s3 - 2f * s2 + s) * k0.outTangent * dt
                 + (-2f * s3 + 3f * s2) * k1.value + (s3 - s2) * k1.inTangent * dt;
        }
    }
}
