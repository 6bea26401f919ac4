// Stand-in for the Unity engine (UnityEngine): Keyframe and AnimationCurve.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Keyframe
    {
        private float m_Time;
        private float m_Value;
        private float m_InTangent;
        private float m_OutTangent;

        public Keyframe(float time, float value) { m_Time = time; m_Value = value; m_InTangent = 0f; m_OutTangent = 0f; }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            m_Time = time; m_Value = value; m_InTangent = inTangent; m_OutTangent = outTangent;
        }

        public float time { get { return m_Time; } set { m_Time = value; } }
        public float value { get { return m_Value; } set { m_Value = value; } }
        public float inTangent { get { return m_InTangent; } set { m_InTangent = value; } }
        public float outTangent { get { return m_OutTangent; } set { m_OutTangent = value; } }
    }

    [Serializable]
    public class AnimationCurve
    {
        private List<Keyframe> m_Keys = new List<Keyframe>();

        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public Keyframe[] keys
        {
            get { return m_Keys.ToArray(); }
            set
            {
                m_Keys = new List<Keyframe>(value ?? new Keyframe[0]);
                // Stable sort by time.
                for (int i = 1; i < m_Keys.Count; i++)
                {
                    Keyframe k = m_Keys[i];
                    int j = i - 1;
                    while (j >= 0 && m_Keys[j].time > k.time) { m_Keys[j + 1] = m_Keys[j]; j--; }
                    m_Keys[j + 1] = k;
                }
            }
        }

        public int length { get { return m_Keys.Count; } }

        public Keyframe this[int index] { get { return m_Keys[index]; } }

        public int AddKey(Keyframe key)
        {
            int i = 0;
            while (i < m_Keys.Count && m_Keys[i].time < key.time) i++;
            if (i < m_Keys.Count && m_Keys[i].time == key.time) return -1;
            m_Keys.Insert(i, key);
            return i;
        }

        public int AddKey(float time, float value)
        {
            int i = AddKey(new Keyframe(time, value));
            if (i < 0 || m_Keys.Count < 2) return i;
            // Smooth tangent from the neighbours, as Unity does for keys added by time and value.
            float slope;
            if (i == 0) slope = Slope(m_Keys[0], m_Keys[1]);
            else if (i == m_Keys.Count - 1) slope = Slope(m_Keys[i - 1], m_Keys[i]);
            else slope = 0.5f * Slope(m_Keys[i - 1], m_Keys[i]) + 0.5f * Slope(m_Keys[i], m_Keys[i + 1]);
            m_Keys[i] = new Keyframe(time, value, slope, slope);
            return i;
        }

        private static float Slope(Keyframe a, Keyframe b)
        {
            float dx = b.time - a.time;
            return dx != 0f ? (b.value - a.value) / dx : 0f;
        }

        public float Evaluate(float time)
        {
            int n = m_Keys.Count;
            if (n == 0) return 0f;
            // Times before the first key and after the last one always clamp to the end values in
            // this stub. Unity's curve applies its preWrapMode and postWrapMode, which clamp only
            // by default.
            if (time <= m_Keys[0].time) return m_Keys[0].value;
            if (time >= m_Keys[n - 1].time) return m_Keys[n - 1].value;
            int i = 0;
            while (i < n - 2 && time >= m_Keys[i + 1].time) i++;
            Keyframe lhs = m_Keys[i], rhs = m_Keys[i + 1];
            float dx = rhs.time - lhs.time;
            if (dx <= 0f) return rhs.value;
            if (float.IsInfinity(lhs.outTangent) || float.IsInfinity(rhs.inTangent)) return lhs.value;
            float t = (time - lhs.time) / dx;
            float m0 = lhs.outTangent * dx, m1 = rhs.inTangent * dx;
            float t2 = t * t, t3 = t2 * t;
            float a = 2f * t3 - 3f * t2 + 1f, b = t3 - 2f * t2 + t, c = t3 - t2, d = -2f * t3 + 3f * t2;
            return a * lhs.value + b * m0 + c * m1 + d * rhs.value;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            // With equal start and end times, this stub divides by zero and builds two keys at one
            // time with infinite tangents. Unity returns a curve holding only the start key in
            // that case.
            float tangent = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0f));
        }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            // With equal times, this stub builds two keys at one time, where Unity returns a
            // single start key.
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
        }
    }
}
