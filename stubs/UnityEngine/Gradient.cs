// Stand-in for UnityEngine.Gradient, GradientColorKey and GradientAlphaKey: colour and alpha keys evaluated for real.
using System;

namespace UnityEngine
{
    public enum GradientMode { Blend = 0, Fixed = 1 }

    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    [Serializable]
    public class Gradient
    {
        [SerializeField] GradientColorKey[] m_ColorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        [SerializeField] GradientAlphaKey[] m_AlphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        [SerializeField] GradientMode m_Mode;
        public GradientMode mode { get => m_Mode; set => m_Mode = value; }

        public GradientColorKey[] colorKeys
        {
            get => (GradientColorKey[])m_ColorKeys.Clone();
            // Any number of keys is kept; Unity's Gradient allows at most eight colour and eight
            // alpha keys.
            set { m_ColorKeys = (GradientColorKey[])value.Clone(); Array.Sort(m_ColorKeys, (a, b) => a.time.CompareTo(b.time)); }
        }

        public GradientAlphaKey[] alphaKeys
        {
            get => (GradientAlphaKey[])m_AlphaKeys.Clone();
            set { m_AlphaKeys = (GradientAlphaKey[])value.Clone(); Array.Sort(m_AlphaKeys, (a, b) => a.time.CompareTo(b.time)); }
        }

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys) { this.colorKeys = colorKeys; this.alphaKeys = alphaKeys; }

        public Color Evaluate(float time)
        {
            var c = Sample(m_ColorKeys.Length, i => m_ColorKeys[i].time, i => (Vector4)m_ColorKeys[i].color, time);
            var a = Sample(m_AlphaKeys.Length, i => m_AlphaKeys[i].time, i => new Vector4(m_AlphaKeys[i].alpha, 0, 0, 0), time);
            return new Color(c.x, c.y, c.z, a.x);
        }

        Vector4 Sample(int n, Func<int, float> timeOf, Func<int, Vector4> valueOf, float t)
        {
            if (n == 0) return Vector4.one;
            if (t <= timeOf(0)) return valueOf(0);
            for (var i = 1; i < n; i++)
            {
                if (t > timeOf(i)) continue;
                if (mode == GradientMode.Fixed) return valueOf(i);
                float t0 = timeOf(i - 1), t1 = timeOf(i);
                return Vector4.LerpUnclamped(valueOf(i - 1), valueOf(i), t1 > t0 ? (t - t0) / (t1 - t0) : 1f);
            }
            return valueOf(n - 1);
        }
    }
}
