// Stand-in for DG.Tweening.ShortcutExtensions: the DO... shortcuts on engine objects (Transform here), each a tween
// of one of the object's values with the object as the tween's target.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        // ---- Transform ----
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => Tw.V3(target, () => target.position, x => target.position = x, endValue, duration, AxisConstraint.None, snapping);
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
            => Tw.V3(target, () => target.position, x => target.position = x, new Vector3(endValue, 0, 0), duration, AxisConstraint.X, snapping);
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
            => Tw.V3(target, () => target.position, x => target.position = x, new Vector3(0, endValue, 0), duration, AxisConstraint.Y, snapping);
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => Tw.V3(target, () => target.localPosition, x => target.localPosition = x, endValue, duration, AxisConstraint.None, snapping);
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
            => Tw.V3(target, () => target.localPosition, x => target.localPosition = x, new Vector3(0, endValue, 0), duration, AxisConstraint.Y, snapping);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
            => Tw.V3(target, () => target.localScale, x => target.localScale = x, endValue, duration);
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
            => Tw.V3(target, () => target.localScale, x => target.localScale = x, new Vector3(endValue, endValue, endValue), duration);
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleY(this Transform target, float endValue, float duration)
            => Tw.V3(target, () => target.localScale, x => target.localScale = x, new Vector3(0, endValue, 0), duration, AxisConstraint.Y);

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            var t = new TweenerCore<Quaternion, Vector3, QuaternionOptions>(QuaternionPlugin.Instance, () => target.rotation, x => target.rotation = x, endValue, duration);
            t.plugOptions.rotateMode = mode;
            t.target = target;
            return t;
        }

        // Jumps to endValue in numJumps hops of jumpPower height (a sequence eased like a tween by default).
        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            // A single tween driven by JumpPlugin does the whole jump here. DOTween's DOJump
            // builds its sequence differently: it joins a linear X move, a linear Z move and a
            // relative Y move of jumpPower that loops numJumps * 2 times as a yoyo. Easing,
            // snapping or callbacks set on the inner tween can therefore act differently than they
            // do in DOTween.
            var jump = new TweenerCore<Vector3, Vector3, VectorOptions>(new JumpPlugin(jumpPower, numJumps), () => target.position, x => target.position = x, endValue, duration);
            jump.plugOptions.snapping = snapping;
            jump.target = target;
            var s = DOTween.Sequence().DoAppend(jump);
            s.target = target;
            s.easeType = DOTween.defaultEaseType;
            return s;
        }

        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1, bool snapping = false)
            => Tw.Waypoints(target, () => target.localPosition, x => target.localPosition = x, Tw.Punch(punch, duration, vibrato, elasticity), duration, Ease.OutQuad, snapping);
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
            => Tw.Waypoints(target, () => target.localScale, x => target.localScale = x, Tw.Punch(punch, duration, vibrato, elasticity), duration, Ease.OutQuad, false);

        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
            => DOShakePosition(target, duration, new Vector3(strength, strength, 0), vibrato, randomness, snapping, fadeOut);
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
            => Tw.Waypoints(target, () => target.localPosition, x => target.localPosition = x, Tw.Shake(strength, duration, vibrato, randomness, fadeOut), duration, Ease.Linear, snapping);
        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool fadeOut = true)
            => DOShakeScale(target, duration, new Vector3(strength, strength, strength), vibrato, randomness, fadeOut);
        public static Tweener DOShakeScale(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool fadeOut = true)
            => Tw.Waypoints(target, () => target.localScale, x => target.localScale = x, Tw.Shake(strength, duration, vibrato, randomness, fadeOut), duration, Ease.Linear, false);

        // Moves along the waypoints (after the current position) at constant speed.
        public static TweenerCore<Vector3, Path, PathOptions> DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            // pathType, resolution and gizmoColor are ignored here, and the Path receives only a
            // copy of the points. DOTween passes all three into the Path it builds, so choosing a
            // pathType other than Linear has no effect in this stub.
            var t = new TweenerCore<Vector3, Path, PathOptions>(PathPlugin.Instance, () => target.position, x => target.position = x, new Path((Vector3[])path.Clone()), duration);
            t.plugOptions.mode = pathMode;
            t.target = target;
            return t;
        }

        // ---- Camera ----
        public static TweenerCore<float, float, FloatOptions> DOOrthoSize(this Camera target, float endValue, float duration)
            => Tw.F(target, () => target.orthographicSize, x => target.orthographicSize = x, endValue, duration);

        // ---- Material ----
        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Material target, Color endValue, float duration)
            => Tw.Col(target, () => target.color, x => target.color = x, endValue, duration);

        // ---- LineRenderer ----
        public static Tweener DOColor(this LineRenderer target, Color2 startValue, Color2 endValue, float duration)
        {
            var t = new TweenerCore<Color2, Color2, ColorOptions>(Color2Plugin.Instance, () => startValue, x => { target.startColor = x.ca; target.endColor = x.cb; }, endValue, duration);
            t.target = target;
            return t;
        }

        // ---- Any component ----
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
    }

    // Shared helpers of the shortcut classes.
    internal static class Tw
    {
        static readonly System.Random random = new System.Random();

        internal static T Targeted<T>(T t, object target) where T : Tween { t.target = target; return t; }

        internal static TweenerCore<Vector3, Vector3, VectorOptions> V3(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration,
            AxisConstraint axis = AxisConstraint.None, bool snapping = false)
        {
            var t = DOTween.To(getter, setter, endValue, duration);
            t.plugOptions.axisConstraint = axis;
            t.plugOptions.snapping = snapping;
            t.target = target;
            return t;
        }

        internal static TweenerCore<Vector2, Vector2, VectorOptions> V2(object target, DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration,
            AxisConstraint axis = AxisConstraint.None, bool snapping = false)
        {
            var t = DOTween.To(getter, setter, endValue, duration);
            t.plugOptions.axisConstraint = axis;
            t.plugOptions.snapping = snapping;
            t.target = target;
            return t;
        }

        internal static TweenerCore<float, float, FloatOptions> F(object target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration, bool snapping = false)
        {
            var t = DOTween.To(getter, setter, endValue, duration);
            t.plugOptions.snapping = snapping;
            t.target = target;
            return t;
        }

        internal static TweenerCore<Color, Color, ColorOptions> Col(object target, DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
            => Targeted(DOTween.To(getter, setter, endValue, duration), target);

        // Tweens only the alpha of a colour.
        internal static TweenerCore<Color, Color, ColorOptions> Alpha(object target, DOGetter<Color> getter, DOSetter<Color> setter, float endAlpha, float duration)
        {
            var t = DOTween.To(getter, setter, new Color(0, 0, 0, endAlpha), duration);
            t.plugOptions.alphaOnly = true;
            t.target = target;
            return t;
        }

        // A colour change added on top of whatever else tweens the same colour (blendable tweens).
        internal static Tweener BlendableColor(object target, DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            var applied = new Color(0, 0, 0, 0);
            var t = DOTween.To(() => applied, x => { var diff = x - applied; applied = x; setter(getter() + diff); }, endValue - getter(), duration);
            t.target = target;
            return t;
        }

        internal static TweenerCore<string, string, StringOptions> Text(object target, DOGetter<string> getter, DOSetter<string> setter, string endValue, float duration,
            bool richTextEnabled, ScrambleMode scrambleMode, string scrambleChars)
        {
            var t = new TweenerCore<string, string, StringOptions>(StringPlugin.Instance, getter, setter, endValue, duration);
            t.plugOptions.richTextEnabled = richTextEnabled;
            t.plugOptions.scrambleMode = scrambleMode;
            t.plugOptions.scrambledChars = scrambleChars?.ToCharArray();
            t.target = target;
            return t;
        }

        internal static Tweener Waypoints(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3[] offsets, float duration, Ease ease, bool snapping)
        {
            var durations = new float[offsets.Length];
            // Each waypoint gets an equal share of the duration here: 10 hops over 1 s take 0.1 s
            // each. DOTween's punch and shake weight hop i by (i + 1) / n and rescale the total to
            // the duration. With the same 10 hops over 1 s, the first hop takes about 0.018 s and
            // the last about 0.18 s, so its later hops are slower.
            for (int i = 0; i < durations.Length; i++) durations[i] = duration / offsets.Length;
            var t = new TweenerCore<Vector3, Vector3[], Vector3ArrayOptions>(Vector3ArrayPlugin.Instance, getter, setter, offsets, duration);
            t.plugOptions.durations = durations;
            t.plugOptions.snapping = snapping;
            t.easeType = ease;
            t.target = target;
            return t;
        }

        // A punch: out along the vector, then back and forth past the start (scaled by elasticity) with a
        // decaying amplitude, vibrato times a second, ending at the start.
        internal static Vector3[] Punch(Vector3 punch, float duration, int vibrato, float elasticity)
        {
            int n = Math.Max(2, (int)(vibrato * duration));
            elasticity = Math.Clamp(elasticity, 0f, 1f);
            var wps = new Vector3[n];
            for (int i = 0; i < n - 1; i++)
            {
                float decay = (float)(n - 1 - i) / (n - 1);
                wps[i] = i % 2 == 0 ? punch * decay : punch * (-elasticity * decay);
            }
            wps[n - 1] = Vector3.zero;
            return wps;
        }

        // A shake: random offsets up to strength, each turned from the last by 180 degrees give or take randomness,
        // vibrato times a second, fading out if asked, ending at the start.
        internal static Vector3[] Shake(Vector3 strength, float duration, int vibrato, float randomness, bool fadeOut)
        {
            int n = Math.Max(2, (int)(vibrato * duration));
            randomness = Math.Clamp(randomness, 0f, 180f);
            var wps = new Vector3[n];
            double angle;
            lock (random) angle = random.NextDouble() * 360;
            for (int i = 0; i < n - 1; i++)
            {
                float r, rz;
                lock (random) { r = (float)(random.NextDouble() * 2 - 1); rz = (float)(random.NextDouble() * 2 - 1); }
                if (i > 0) angle = angle - 180 + r * randomness;
                float factor = fadeOut ? (float)(n - 1 - i) / (n - 1) : 1;
                double rad = angle * Math.PI / 180;
                wps[i] = new Vector3((float)Math.Cos(rad) * strength.x, (float)Math.Sin(rad) * strength.y, rz * strength.z) * factor;
            }
            wps[n - 1] = Vector3.zero;
            return wps;
        }
    }
}
