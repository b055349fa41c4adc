// Stand-in for DOTween's TweenerCore<T1,T2,TPlugOptions> and its value plug-ins: a tween that reads its target's
// value through a getter at startup and writes the eased value through a setter.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening.Core
{
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct, IPlugOptions
    {
        public T2 startValue, endValue, changeValue;
        public TPlugOptions plugOptions;
        public DOGetter<T1> getter;
        public DOSetter<T1> setter;
        internal readonly ABSTweenPlugin<T1, T2, TPlugOptions> tweenPlugin;

        internal TweenerCore(ABSTweenPlugin<T1, T2, TPlugOptions> plugin, DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration)
        {
            tweenPlugin = plugin;
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration < 0 ? 0 : duration;
        }

        internal override bool Startup()
        {
            startValue = tweenPlugin.ConvertToStartValue(this, getter());
            if (isRelative) tweenPlugin.SetRelativeEndValue(this);
            tweenPlugin.SetChangeValue(this);
            return true;
        }

        /// <summary>
        /// useInversePosition is dropped here, while DOTween hands it to the plug-in's
        /// EvaluateAndApply together with the position. Goto has already mirrored that position for
        /// yoyo loops.
        /// </summary>
        internal override void ApplyAt(float updatePosition, bool useInversePosition) => tweenPlugin.EvaluateAndApply(this, updatePosition);
    }
}

namespace DG.Tweening.Plugins.Core
{
    public abstract class ABSTweenPlugin<T1, T2, TPlugOptions> where TPlugOptions : struct, IPlugOptions
    {
        public abstract T2 ConvertToStartValue(TweenerCore<T1, T2, TPlugOptions> t, T1 value);
        public abstract void SetRelativeEndValue(TweenerCore<T1, T2, TPlugOptions> t);
        public abstract void SetChangeValue(TweenerCore<T1, T2, TPlugOptions> t);
        public abstract void EvaluateAndApply(TweenerCore<T1, T2, TPlugOptions> t, float elapsed);
    }
}
