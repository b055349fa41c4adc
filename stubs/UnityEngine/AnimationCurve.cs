// Stand-in for UnityEngine.AnimationCurve and Keyframe (WrapMode is in Animation/Animation.cs): a curve of keys evaluated for real
// (cubic Hermite between keys with their tangents, infinite tangents step; wrap modes before and after the keys).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WeightedMode { None = 0, In = 1, Out = 2, Both = 3 }

    [Serializable]
    public struct Keyframe
    {
        [SerializeField] float m_Time, m_Value, m_InTangent, m_OutTangent, m_InWeight, m_OutWeight;
        [SerializeField] WeightedMode m_WeightedMode;

        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            m_Time = time; m_Value = value; m_InTangent = inTangent; m_OutTangent = outTangent;
            m_InWeight = m_OutWeight = 1f / 3f; m_WeightedMode = WeightedMode.None;
        }

        public Keyframe(float time, float value, float inTangent, float outTangent, float inWeight, float outWeight) : this(time, value, inTangent, outTangent)
        {
            m_InWeight = inWeight; m_OutWeight = outWeight; m_WeightedMode = WeightedMode.Both;
        }

        public float time { get => m_Time; set => m_Time = value; }
        public float value { get => m_Value; set => m_Value = value; }
        public float inTangent { get => m_InTangent; set => m_InTangent = value; }
        public float outTangent { get => m_OutTangent; set => m_OutTangent = value; }
        public float inWeight { get => m_InWeight; set => m_InWeight = value; }
        public float outWeight { get => m_OutWeight; set => m_OutWeight = value; }
        public WeightedMode weightedMode { get => m_WeightedMode; set => m_WeightedMode = value; }
    }

    [Serializable]
    public class AnimationCurve
    {
        [SerializeField] List<Keyframe> m_Keys = new List<Keyframe>();
        [SerializeField] WrapMode m_PreInfinity = WrapMode.ClampForever, m_PostInfinity = WrapMode.ClampForever;

        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public WrapMode preWrapMode { get => m_PreInfinity; set => m_PreInfinity = value; }
        public WrapMode postWrapMode { get => m_PostInfinity; set => m_PostInfinity = value; }

        public Keyframe[] keys
        {
            get => m_Keys.ToArray();
            set { m_Keys.Clear(); if (value != null) m_Keys.AddRange(value); m_Keys.Sort((a, b) => a.time.CompareTo(b.time)); }
        }

        public int length => m_Keys.Count;
        public Keyframe this[int index] => m_Keys[index];

        // Returns the index of the new key, or -1 when a key already sits at that time.
        public int AddKey(Keyframe key)
        {
            var i = 0;
            while (i < m_Keys.Count && m_Keys[i].time < key.time) i++;
            if (i < m_Keys.Count && m_Keys[i].time == key.time) return -1;
            m_Keys.Insert(i, key);
            return i;
        }

        // Unity gives a key added by time and value smooth tangents.
        public int AddKey(float time, float value)
        {
            var i = AddKey(new Keyframe(time, value));
            if (i >= 0) SmoothTangents(i, 0f);
            return i;
        }

        public int MoveKey(int index, Keyframe key) { m_Keys.RemoveAt(index); var i = AddKey(key); if (i < 0) { m_Keys.Insert(index, key); i = index; } return i; }
        public void RemoveKey(int index) => m_Keys.RemoveAt(index);
        public void ClearKeys() => m_Keys.Clear();

        /// <summary>
        /// The weight argument is ignored in this stub, and the first and last keys get flat
        /// tangents, whereas Unity uses the weight to shape the smoothed tangents.
        /// </summary>
        public void SmoothTangents(int index, float weight)
        {
            var k = m_Keys[index];
            float slope = 0f;
            if (index > 0 && index < m_Keys.Count - 1)
            {
                Keyframe p = m_Keys[index - 1], n = m_Keys[index + 1];
                slope = (float)(((double)n.value - p.value) / ((double)n.time - p.time));
            }
            k.inTangent = k.outTangent = slope;
            m_Keys[index] = k;
        }

        public float Evaluate(float time)
        {
            var n = m_Keys.Count;
            if (n == 0) return 0f;
            if (n == 1) return m_Keys[0].value;
            double t0 = m_Keys[0].time, t1 = m_Keys[n - 1].time, t = time, len = t1 - t0;
            if (t < t0) t = Wrap(preWrapMode, t, t0, len);
            else if (t > t1) t = Wrap(postWrapMode, t, t0, len);
            if (t <= t0) return m_Keys[0].value;
            if (t >= t1) return m_Keys[n - 1].value;

            int lo = 0, hi = n - 1;
            while (hi - lo > 1) { var mid = (lo + hi) / 2; if (m_Keys[mid].time <= t) lo = mid; else hi = mid; }
            Keyframe a = m_Keys[lo], b = m_Keys[hi];
            if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
            // Evaluation ignores inWeight, outWeight and weightedMode, so every segment is the
            // plain cubic Hermite; Unity bends the segment by those weights when a key is
            // weighted.
            double dt = (double)b.time - a.time, s = (t - a.time) / dt, s2 = s * s, s3 = s2 * s;
            double m0 = a.outTangent * dt, m1 = b.inTangent * dt;
            return (float)((2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * m0 + (-2 * s3 + 3 * s2) * b.value + (s3 - s2) * m1);
        }

        static double Wrap(WrapMode mode, double t, double t0, double len)
        {
            if (len <= 0) return t0;
            var r = t - t0;
            if (mode == WrapMode.Loop) return t0 + (r - Math.Floor(r / len) * len);
            if (mode == WrapMode.PingPong) { var p = r - Math.Floor(r / (2 * len)) * 2 * len; return t0 + (p > len ? 2 * len - p : p); }
            return t;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            var slope = timeStart == timeEnd ? 0f : (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, slope), new Keyframe(timeEnd, valueEnd, slope, 0f));
        }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
            => new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));

        public static AnimationCurve Constant(float timeStart, float timeEnd, float value)
            => new AnimationCurve(new Keyframe(timeStart, value, 0f, 0f), new Keyframe(timeEnd, value, 0f, 0f));
    }
}
