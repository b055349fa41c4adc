// Stand-in for DOTween's ease functions (DG.Tweening.Core.Easing.EaseManager): maps elapsed time to eased progress.
using System;

namespace DG.Tweening.Core.Easing
{
    public static class EaseManager
    {
        const float PiOver2 = (float)(Math.PI / 2), TwoPi = (float)(Math.PI * 2);

        // Returns the eased progress (0 at time 0, 1 at time == duration; may overshoot for Back and Elastic).
        public static float Evaluate(Ease ease, float time, float duration, float overshootOrAmplitude, float period)
        {
            // DOTween's Evaluate can also take a custom ease function; this stub has no such
            // parameter and knows only the eases handled below.
            if (duration <= 0) return 1;
            float t = time / duration;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1 - MathF.Cos(t * PiOver2);
                case Ease.OutSine: return MathF.Sin(t * PiOver2);
                case Ease.InOutSine: return -0.5f * (MathF.Cos(MathF.PI * t) - 1);
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return -t * (t - 2);
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : -0.5f * ((2 * t - 1) * (2 * t - 3) - 1);
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: t -= 1; return t * t * t + 1;
                case Ease.InOutCubic: t *= 2; if (t < 1) return 0.5f * t * t * t; t -= 2; return 0.5f * (t * t * t + 2);
                case Ease.InQuart: return t * t * t * t;
                case Ease.OutQuart: t -= 1; return -(t * t * t * t - 1);
                case Ease.InOutQuart: t *= 2; if (t < 1) return 0.5f * t * t * t * t; t -= 2; return -0.5f * (t * t * t * t - 2);
                case Ease.InQuint: return t * t * t * t * t;
                case Ease.OutQuint: t -= 1; return t * t * t * t * t + 1;
                case Ease.InOutQuint: t *= 2; if (t < 1) return 0.5f * t * t * t * t * t; t -= 2; return 0.5f * (t * t * t * t * t + 2);
                case Ease.InExpo: return t == 0 ? 0 : MathF.Pow(2, 10 * (t - 1));
                case Ease.OutExpo: return t >= 1 ? 1 : 1 - MathF.Pow(2, -10 * t);
                case Ease.InOutExpo:
                    if (t == 0) return 0;
                    if (t >= 1) return 1;
                    t *= 2;
                    return t < 1 ? 0.5f * MathF.Pow(2, 10 * (t - 1)) : 0.5f * (2 - MathF.Pow(2, -10 * (t - 1)));
                case Ease.InCirc: return -(MathF.Sqrt(1 - t * t) - 1);
                case Ease.OutCirc: t -= 1; return MathF.Sqrt(1 - t * t);
                case Ease.InOutCirc: t *= 2; if (t < 1) return -0.5f * (MathF.Sqrt(1 - t * t) - 1); t -= 2; return 0.5f * (MathF.Sqrt(1 - t * t) + 1);
                case Ease.InElastic: case Ease.OutElastic: case Ease.InOutElastic:
                    return Elastic(ease, time, duration, overshootOrAmplitude, period);
                case Ease.InBack: { float s = overshootOrAmplitude; return t * t * ((s + 1) * t - s); }
                case Ease.OutBack: { float s = overshootOrAmplitude; t -= 1; return t * t * ((s + 1) * t + s) + 1; }
                case Ease.InOutBack:
                    {
                        float s = overshootOrAmplitude * 1.525f;
                        t *= 2;
                        if (t < 1) return 0.5f * (t * t * ((s + 1) * t - s));
                        t -= 2;
                        return 0.5f * (t * t * ((s + 1) * t + s) + 2);
                    }
                case Ease.InBounce: return 1 - OutBounce(1 - t);
                case Ease.OutBounce: return OutBounce(t);
                case Ease.InOutBounce: return t < 0.5f ? 0.5f * (1 - OutBounce(1 - 2 * t)) : 0.5f * OutBounce(2 * t - 1) + 0.5f;
                case Ease.Flash: return Flash(t, overshootOrAmplitude, period);
                default: return -t * (t - 2); // Unset: DOTween's default ease, OutQuad
            }
        }

        // Elastic (Penner): a sine oscillation under an exponential envelope; amplitude >= 1 scales it, the period
        // (in seconds) defaults to 0.3 of the duration (0.45 for InOut).
        static float Elastic(Ease ease, float time, float duration, float amplitude, float period)
        {
            if (time <= 0) return 0;
            bool inOut = ease == Ease.InOutElastic;
            float t = time / (inOut ? duration / 2 : duration);
            if (t >= (inOut ? 2 : 1)) return 1;
            if (period == 0) period = duration * (inOut ? 0.45f : 0.3f);
            float s;
            if (amplitude < 1) { amplitude = 1; s = period / 4; }
            else s = period / TwoPi * MathF.Asin(1 / amplitude);
            if (ease == Ease.OutElastic)
                return amplitude * MathF.Pow(2, -10 * t) * MathF.Sin((t * duration - s) * TwoPi / period) + 1;
            if (ease == Ease.InElastic || t < 1)
            {
                t -= 1;
                float v = -(amplitude * MathF.Pow(2, 10 * t) * MathF.Sin((t * duration - s) * TwoPi / period));
                return inOut ? 0.5f * v : v;
            }
            t -= 1;
            return amplitude * MathF.Pow(2, -10 * t) * MathF.Sin((t * duration - s) * TwoPi / period) * 0.5f + 1;
        }

        static float OutBounce(float t)
        {
            if (t < 1 / 2.75f) return 7.5625f * t * t;
            if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }

        // Flash: the value jumps back and forth between start and end a number of times (overshootOrAmplitude,
        // rounded up to an odd count so that it ends on the end value); period in -1..1 weakens the later (>0)
        // or the earlier (<0) flashes, i.e. how far the value falls back towards the start.
        static float Flash(float t, float flashes, float period)
        {
            if (t >= 1) return 1;
            int n = Math.Max(1, (int)MathF.Ceiling(flashes));
            if (n % 2 == 0) n++;
            int step = Math.Min(n - 1, (int)(t * n));        // 0-based flash index
            float local = t * n - step;
            bool rising = step % 2 == 0;
            float res = rising ? local : 1 - local;
            if (!rising && period != 0)
            {
                float weight = period > 0 ? (float)step / n * period : (1 - (float)step / n) * -period;
                res = weight + res * (1 - weight);
            }
            return res;
        }
    }
}
