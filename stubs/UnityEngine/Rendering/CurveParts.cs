// Stand-in for the members of UnityEngine's rendering types that take curves and gradients (AnimationCurve, Gradient).
namespace UnityEngine
{
    public partial class LineRenderer
    {
        public AnimationCurve widthCurve { get; set; } = new AnimationCurve(new Keyframe(0f, 1f));
        public Gradient colorGradient { get; set; } = new Gradient();
    }

    public sealed partial class TrailRenderer
    {
        public AnimationCurve widthCurve { get; set; } = new AnimationCurve(new Keyframe(0f, 1f));
        public Gradient colorGradient { get; set; } = new Gradient();
    }

    public sealed partial class ParticleSystem
    {
        public partial struct MinMaxCurve
        {
            public AnimationCurve curve { get; set; }
            public AnimationCurve curveMin { get; set; }
            public AnimationCurve curveMax { get; set; }
            public MinMaxCurve(float multiplier, AnimationCurve curve) : this() { mode = ParticleSystemCurveMode.Curve; curveMultiplier = multiplier; this.curve = curve; curveMax = curve; constantMax = multiplier; }
        }

        public partial struct MinMaxGradient
        {
            public Gradient gradient { get; set; }
            public MinMaxGradient(Gradient gradient) : this() { mode = ParticleSystemGradientMode.Gradient; this.gradient = gradient; colorMax = colorMin = gradient != null ? gradient.Evaluate(0f) : Color.white; }
            public static implicit operator MinMaxGradient(Gradient gradient) => new MinMaxGradient(gradient);
        }
    }
}
