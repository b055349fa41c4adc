// Stand-in for DOTween's value plug-ins (DG.Tweening.Plugins): how each value type is interpolated from its
// start to its end value (floats, vectors, colours, rotations, strings, waypoint lists, paths and jumps).
using System;
using System.Text;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;
using DG.Tweening.Plugins.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening.Plugins
{
    internal sealed class FloatPlugin : ABSTweenPlugin<float, float, FloatOptions>
    {
        public static readonly FloatPlugin Instance = new FloatPlugin();
        public override float ConvertToStartValue(TweenerCore<float, float, FloatOptions> t, float value) => value;
        public override void SetRelativeEndValue(TweenerCore<float, float, FloatOptions> t) => t.endValue = t.startValue + t.endValue;
        public override void SetChangeValue(TweenerCore<float, float, FloatOptions> t) => t.changeValue = t.endValue - t.startValue;
        public override void EvaluateAndApply(TweenerCore<float, float, FloatOptions> t, float elapsed)
        {
            float v = t.startValue + t.changeValue * (t.IncrementalLoops + t.Eased(elapsed));
            t.setter(t.plugOptions.snapping ? (float)Math.Round(v) : v);
        }
    }

    internal sealed class Vector2Plugin : ABSTweenPlugin<Vector2, Vector2, VectorOptions>
    {
        public static readonly Vector2Plugin Instance = new Vector2Plugin();
        public override Vector2 ConvertToStartValue(TweenerCore<Vector2, Vector2, VectorOptions> t, Vector2 value) => value;
        public override void SetRelativeEndValue(TweenerCore<Vector2, Vector2, VectorOptions> t) => t.endValue = t.startValue + t.endValue;
        public override void SetChangeValue(TweenerCore<Vector2, Vector2, VectorOptions> t)
        {
            var c = t.endValue - t.startValue;
            switch (t.plugOptions.axisConstraint)
            {
                case AxisConstraint.X: c.y = 0; break;
                case AxisConstraint.Y: c.x = 0; break;
            }
            t.changeValue = c;
        }
        public override void EvaluateAndApply(TweenerCore<Vector2, Vector2, VectorOptions> t, float elapsed)
        {
            var o = t.plugOptions;
            var v = t.startValue + t.changeValue * (t.IncrementalLoops + t.Eased(elapsed));
            if (o.axisConstraint != AxisConstraint.None)
            {
                var cur = t.getter();
                if (o.axisConstraint == AxisConstraint.X) cur.x = v.x; else cur.y = v.y;
                v = cur;
            }
            if (o.snapping) { v.x = (float)Math.Round(v.x); v.y = (float)Math.Round(v.y); }
            t.setter(v);
        }
    }

    internal sealed class Vector3Plugin : ABSTweenPlugin<Vector3, Vector3, VectorOptions>
    {
        public static readonly Vector3Plugin Instance = new Vector3Plugin();
        public override Vector3 ConvertToStartValue(TweenerCore<Vector3, Vector3, VectorOptions> t, Vector3 value) => value;
        public override void SetRelativeEndValue(TweenerCore<Vector3, Vector3, VectorOptions> t) => t.endValue = t.startValue + t.endValue;
        public override void SetChangeValue(TweenerCore<Vector3, Vector3, VectorOptions> t)
        {
            var c = t.endValue - t.startValue;
            switch (t.plugOptions.axisConstraint)
            {
                case AxisConstraint.X: c.y = c.z = 0; break;
                case AxisConstraint.Y: c.x = c.z = 0; break;
                case AxisConstraint.Z: c.x = c.y = 0; break;
            }
            t.changeValue = c;
        }
        public override void EvaluateAndApply(TweenerCore<Vector3, Vector3, VectorOptions> t, float elapsed)
        {
            var o = t.plugOptions;
            var v = t.startValue + t.changeValue * (t.IncrementalLoops + t.Eased(elapsed));
            if (o.axisConstraint != AxisConstraint.None)
            {
                var cur = t.getter();
                switch (o.axisConstraint)
                {
                    case AxisConstraint.X: cur.x = v.x; break;
                    case AxisConstraint.Y: cur.y = v.y; break;
                    case AxisConstraint.Z: cur.z = v.z; break;
                }
                v = cur;
            }
            t.setter(o.snapping ? Snap(v) : v);
        }
        internal static Vector3 Snap(Vector3 v) => new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z));
    }

    internal sealed class ColorPlugin : ABSTweenPlugin<Color, Color, ColorOptions>
    {
        public static readonly ColorPlugin Instance = new ColorPlugin();
        public override Color ConvertToStartValue(TweenerCore<Color, Color, ColorOptions> t, Color value) => value;
        public override void SetRelativeEndValue(TweenerCore<Color, Color, ColorOptions> t) => t.endValue = t.startValue + t.endValue;
        public override void SetChangeValue(TweenerCore<Color, Color, ColorOptions> t) => t.changeValue = t.endValue - t.startValue;
        public override void EvaluateAndApply(TweenerCore<Color, Color, ColorOptions> t, float elapsed)
        {
            var v = t.startValue + t.changeValue * (t.IncrementalLoops + t.Eased(elapsed));
            if (t.plugOptions.alphaOnly)
            {
                var cur = t.getter();
                cur.a = v.a;
                v = cur;
            }
            t.setter(v);
        }
    }

    internal sealed class Color2Plugin : ABSTweenPlugin<Color2, Color2, ColorOptions>
    {
        public static readonly Color2Plugin Instance = new Color2Plugin();
        public override Color2 ConvertToStartValue(TweenerCore<Color2, Color2, ColorOptions> t, Color2 value) => value;
        public override void SetRelativeEndValue(TweenerCore<Color2, Color2, ColorOptions> t) => t.endValue = t.startValue + t.endValue;
        public override void SetChangeValue(TweenerCore<Color2, Color2, ColorOptions> t) => t.changeValue = t.endValue - t.startValue;
        public override void EvaluateAndApply(TweenerCore<Color2, Color2, ColorOptions> t, float elapsed)
            => t.setter(t.startValue + t.changeValue * (t.IncrementalLoops + t.Eased(elapsed)));
    }

    // Rotations tween their euler angles; RotateMode.Fast takes the shortest way on each axis.
    internal sealed class QuaternionPlugin : ABSTweenPlugin<Quaternion, Vector3, QuaternionOptions>
    {
        public static readonly QuaternionPlugin Instance = new QuaternionPlugin();
        public override Vector3 ConvertToStartValue(TweenerCore<Quaternion, Vector3, QuaternionOptions> t, Quaternion value) => value.eulerAngles;
        public override void SetRelativeEndValue(TweenerCore<Quaternion, Vector3, QuaternionOptions> t) => t.endValue = t.startValue + t.endValue;
        public override void SetChangeValue(TweenerCore<Quaternion, Vector3, QuaternionOptions> t)
        {
            var c = t.endValue - t.startValue;
            if (t.plugOptions.rotateMode == RotateMode.Fast && !t.isRelative)
                c = new Vector3(Shortest(t.endValue.x - t.startValue.x), Shortest(t.endValue.y - t.startValue.y), Shortest(t.endValue.z - t.startValue.z));
            t.changeValue = c;
        }
        static float Shortest(float d)
        {
            d %= 360;
            if (d > 180) d -= 360; else if (d < -180) d += 360;
            return d;
        }
        public override void EvaluateAndApply(TweenerCore<Quaternion, Vector3, QuaternionOptions> t, float elapsed)
            => t.setter(Quaternion.Euler(t.startValue + t.changeValue * (t.IncrementalLoops + t.Eased(elapsed))));
    }

    // Text that types out: the end text's characters replace the start text's one by one; with a scramble mode the
    // characters still to come show as random ones. Rich-text tags count as no characters.
    internal sealed class StringPlugin : ABSTweenPlugin<string, string, StringOptions>
    {
        public static readonly StringPlugin Instance = new StringPlugin();
        static readonly System.Random random = new System.Random();

        public override string ConvertToStartValue(TweenerCore<string, string, StringOptions> t, string value) => value ?? "";
        public override void SetRelativeEndValue(TweenerCore<string, string, StringOptions> t) => t.endValue = t.startValue + t.endValue;
        public override void SetChangeValue(TweenerCore<string, string, StringOptions> t) { t.endValue ??= ""; t.changeValue = t.endValue; }

        public override void EvaluateAndApply(TweenerCore<string, string, StringOptions> t, float elapsed)
        {
            var o = t.plugOptions;
            float e = Math.Clamp(t.Eased(elapsed), 0f, 1f);
            int endLen = Visible(t.endValue, o.richTextEnabled, int.MaxValue, null);
            int n = (int)Math.Round(endLen * e);
            var sb = new StringBuilder();
            Visible(t.endValue, o.richTextEnabled, n, sb);
            if (n < endLen)
            {
                if (o.scrambleMode != ScrambleMode.None)
                {
                    var chars = ScrambleChars(o);
                    for (int i = n; i < endLen; i++) sb.Append(chars[random.Next(chars.Length)]);
                }
                else if (t.startValue.Length > n) sb.Append(t.startValue, n, t.startValue.Length - n);
            }
            t.setter(sb.ToString());
        }

        // Counts (and copies into sb) up to max visible characters of s, tags included as they come.
        static int Visible(string s, bool rich, int max, StringBuilder sb)
        {
            int count = 0;
            for (int i = 0; i < s.Length; i++)
            {
                if (rich && s[i] == '<')
                {
                    int close = s.IndexOf('>', i);
                    if (close > i)
                    {
                        sb?.Append(s, i, close - i + 1);
                        i = close;
                        continue;
                    }
                }
                if (count >= max) break;
                sb?.Append(s[i]);
                count++;
            }
            return count;
        }

        static char[] ScrambleChars(StringOptions o)
        {
            switch (o.scrambleMode)
            {
                case ScrambleMode.Numerals: return "0123456789".ToCharArray();
                case ScrambleMode.Uppercase: return "ABCDEFGHIJKLMNOPQRSTUVWXYZ".ToCharArray();
                case ScrambleMode.Lowercase: return "abcdefghijklmnopqrstuvwxyz".ToCharArray();
                case ScrambleMode.Custom when o.scrambledChars != null && o.scrambledChars.Length > 0: return o.scrambledChars;
                default: return "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789".ToCharArray();
            }
        }
    }

    // Punch and shake: offsets from the start value through a list of waypoints, one segment after the other,
    // the tween's ease applied within each segment; the last waypoint is the start value again.
    internal sealed class Vector3ArrayPlugin : ABSTweenPlugin<Vector3, Vector3[], Vector3ArrayOptions>
    {
        public static readonly Vector3ArrayPlugin Instance = new Vector3ArrayPlugin();
        public override Vector3[] ConvertToStartValue(TweenerCore<Vector3, Vector3[], Vector3ArrayOptions> t, Vector3 value) => new[] { value };
        public override void SetRelativeEndValue(TweenerCore<Vector3, Vector3[], Vector3ArrayOptions> t) { }
        public override void SetChangeValue(TweenerCore<Vector3, Vector3[], Vector3ArrayOptions> t) => t.changeValue = t.endValue;
        public override void EvaluateAndApply(TweenerCore<Vector3, Vector3[], Vector3ArrayOptions> t, float elapsed)
        {
            var durations = t.plugOptions.durations;
            var wps = t.endValue;
            Vector3 offset = wps[wps.Length - 1];
            float segStart = 0;
            for (int i = 0; i < wps.Length; i++)
            {
                float d = durations[i];
                if (elapsed < segStart + d)
                {
                    var from = i == 0 ? Vector3.zero : wps[i - 1];
                    float e = EaseManager.Evaluate(t.easeType, elapsed - segStart, d, t.easeOvershootOrAmplitude, t.easePeriod);
                    offset = Vector3.LerpUnclamped(from, wps[i], e);
                    break;
                }
                segStart += d;
            }
            var v = t.startValue[0] + offset;
            t.setter(t.plugOptions.snapping ? Vector3Plugin.Snap(v) : v);
        }
    }

    // A path through waypoints from the start position, travelled at constant speed.
    internal sealed class PathPlugin : ABSTweenPlugin<Vector3, Path, PathOptions>
    {
        public static readonly PathPlugin Instance = new PathPlugin();
        public override Path ConvertToStartValue(TweenerCore<Vector3, Path, PathOptions> t, Vector3 value)
        {
            var wps = new Vector3[t.endValue.wps.Length + 1];
            wps[0] = value;
            Array.Copy(t.endValue.wps, 0, wps, 1, t.endValue.wps.Length);
            return new Path(wps);
        }
        public override void SetRelativeEndValue(TweenerCore<Vector3, Path, PathOptions> t)
        {
            var wps = t.startValue.wps;
            for (int i = 1; i < wps.Length; i++) wps[i] += wps[0];
        }
        public override void SetChangeValue(TweenerCore<Vector3, Path, PathOptions> t) { t.startValue.Measure(); t.changeValue = t.startValue; }
        public override void EvaluateAndApply(TweenerCore<Vector3, Path, PathOptions> t, float elapsed)
            => t.setter(t.startValue.PointAt(Math.Clamp(t.Eased(elapsed), 0f, 1f)));
    }

    // DOJump: moves linearly to the end while hopping up by jumpPower numJumps times (each half hop eased OutQuad).
    internal sealed class JumpPlugin : ABSTweenPlugin<Vector3, Vector3, VectorOptions>
    {
        readonly float jumpPower;
        readonly int numJumps;
        public JumpPlugin(float jumpPower, int numJumps) { this.jumpPower = jumpPower; this.numJumps = Math.Max(1, numJumps); }

        public override Vector3 ConvertToStartValue(TweenerCore<Vector3, Vector3, VectorOptions> t, Vector3 value) => value;
        public override void SetRelativeEndValue(TweenerCore<Vector3, Vector3, VectorOptions> t) => t.endValue = t.startValue + t.endValue;
        public override void SetChangeValue(TweenerCore<Vector3, Vector3, VectorOptions> t) => t.changeValue = t.endValue - t.startValue;
        public override void EvaluateAndApply(TweenerCore<Vector3, Vector3, VectorOptions> t, float elapsed)
        {
            // Progress is plain elapsed over duration, so an ease set on this tween is ignored;
            // DOTween's DOJump returns a sequence whose ease shapes the whole jump.
            float p = t.duration <= 0 ? 1 : Math.Clamp(elapsed / t.duration, 0f, 1f);
            var v = t.startValue + t.changeValue * p;
            float phase = p * numJumps * 2;
            int half = Math.Min((int)phase, numJumps * 2 - 1);
            float f = phase - half;
            v.y = t.startValue.y + t.changeValue.y * OutQuad(p) + jumpPower * OutQuad(half % 2 == 0 ? f : 1 - f);
            t.setter(t.plugOptions.snapping ? Vector3Plugin.Snap(v) : v);
        }
        static float OutQuad(float x) => -x * (x - 2);
    }
}

namespace DG.Tweening.Plugins.Core.PathCore
{
    public class Path
    {
        internal readonly Vector3[] wps;
        float[] cumulative;
        float length;

        internal Path(Vector3[] wps) { this.wps = wps; }

        internal void Measure()
        {
            cumulative = new float[wps.Length];
            for (int i = 1; i < wps.Length; i++) cumulative[i] = cumulative[i - 1] + Vector3.Distance(wps[i - 1], wps[i]);
            length = cumulative[wps.Length - 1];
        }

        internal Vector3 PointAt(float percentage)
        {
            if (wps.Length == 1 || length <= 0) return wps[wps.Length - 1];
            float d = percentage * length;
            for (int i = 1; i < wps.Length; i++)
            {
                if (d <= cumulative[i] || i == wps.Length - 1)
                {
                    float seg = cumulative[i] - cumulative[i - 1];
                    return seg <= 0 ? wps[i] : Vector3.LerpUnclamped(wps[i - 1], wps[i], (d - cumulative[i - 1]) / seg);
                }
            }
            return wps[wps.Length - 1];
        }
    }
}
