// Stand-in for DOTween's TweenSettingsExtensions and TweenExtensions: chained settings, callbacks, sequence
// building and control of a tween. Like DOTween, they do nothing on a null or killed tween.
using DG.Tweening.Core;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        static bool Usable(Tween t) => t != null && t.active;

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            // Resets overshoot to 1.70158 and period to 0 on every call, unlike DOTween, whose
            // SetEase keeps the tween's own values and only truncates overshoot to a whole number
            // for flash eases.
            if (Usable(t)) { t.easeType = ease; t.easeOvershootOrAmplitude = 1.70158f; t.easePeriod = 0; }
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween => SetLoops(t, loops, Usable(t) ? t.loopType : LoopType.Restart);

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (!Usable(t) || t.isSequenced) return t;
            t.loops = loops < -1 ? -1 : loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween => SetUpdate(t, UpdateType.Normal, isIndependentUpdate);

        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate = false) where T : Tween
        {
            if (Usable(t)) { t.updateType = updateType; t.isIndependentUpdate = isIndependentUpdate; }
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (Usable(t) && !t.isSequenced && !t.startupDone) { t.delay = delay < 0 ? 0 : delay; t.delayComplete = t.delay <= 0; }
            return t;
        }

        public static T SetId<T>(this T t, object id) where T : Tween { if (Usable(t)) t.id = id; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { if (Usable(t)) t.target = target; return t; }

        public static T SetRelative<T>(this T t) where T : Tween => SetRelative(t, true);

        public static T SetRelative<T>(this T t, bool isRelative) where T : Tween
        {
            if (Usable(t) && !t.startupDone) t.isRelative = isRelative;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { if (Usable(t)) t.onStart = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { if (Usable(t)) t.onUpdate = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (Usable(t)) t.onComplete = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { if (Usable(t)) t.onKill = action; return t; }

        public static Sequence Append(this Sequence s, Tween t) => Usable(s) ? s.DoAppend(t) : s;
        public static Sequence Join(this Sequence s, Tween t) => Usable(s) ? s.DoJoin(t) : s;
        public static Sequence Insert(this Sequence s, float atPosition, Tween t) => Usable(s) ? s.DoInsert(atPosition, t) : s;
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active || t.isSequenced) return;
            if (complete) t.DoComplete();
            t.DoKill();
        }

        /// <summary>
        /// This method tests only for null; DOTween's Complete also does nothing on a killed or
        /// nested tween.
        /// </summary>
        public static void Complete(this Tween t) => t?.DoComplete();

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null && t.active && !t.isSequenced) t.isPlaying = false;
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null && t.active && !t.isSequenced && !t.isComplete) t.isPlaying = true;
            return t;
        }

        public static bool IsActive(this Tween t) => t != null && t.active;

        public static float Elapsed(this Tween t, bool includeLoops = true)
            => t == null || !t.active ? 0 : includeLoops ? t.FullPosition : t.position;

        public static float Duration(this Tween t, bool includeLoops = true)
            => t == null || !t.active ? 0 : includeLoops ? t.FullDuration : t.duration;
    }
}
