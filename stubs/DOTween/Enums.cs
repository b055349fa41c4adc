// Stand-in for DOTween's enums and callback delegates (DG.Tweening, DG.Tweening.Core).
namespace DG.Tweening
{
    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack,
        /// <summary>
        /// Lacks DOTween's InFlash, OutFlash and InOutFlash.
        /// </summary>
        InBounce, OutBounce, InOutBounce, Flash
    }

    public enum LoopType { Restart, Yoyo, Incremental }
    public enum UpdateType { Normal, Late, Fixed, Manual }
    public enum RotateMode { Fast, FastBeyond360 }
    public enum ScrambleMode { None, All, Uppercase, Lowercase, Numerals, Custom }
    public enum LogBehaviour { Default, Verbose, ErrorsOnly }
    public enum AxisConstraint { None = 0, X = 2, Y = 4, Z = 8 }
    /// <summary>
    /// Lacks DOTween's CatmullRom and CubicBezier.
    /// </summary>
    public enum PathType { Linear }
    public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }

    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}
