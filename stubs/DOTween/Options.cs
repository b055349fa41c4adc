// Stand-in for DOTween's plug-in options (DG.Tweening.Plugins.Options): per-tween settings of each value plug-in.
using UnityEngine;

namespace DG.Tweening.Plugins.Options
{
    public interface IPlugOptions { }

    public struct FloatOptions : IPlugOptions { public bool snapping; }
    public struct VectorOptions : IPlugOptions { public AxisConstraint axisConstraint; public bool snapping; }
    public struct ColorOptions : IPlugOptions { public bool alphaOnly; }
    public struct QuaternionOptions : IPlugOptions { public RotateMode rotateMode; }
    public struct StringOptions : IPlugOptions
    {
        public bool richTextEnabled;
        public ScrambleMode scrambleMode;
        public char[] scrambledChars;
    }
    // Durations of the segments between the waypoints of a punch or shake.
    public struct Vector3ArrayOptions : IPlugOptions { public float[] durations; public bool snapping; }
    public struct PathOptions : IPlugOptions { public PathMode mode; }
}
