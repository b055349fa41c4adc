// Stand-in for DG.Tweening.DOTween: settings, generic tweens (To) and sequences, and control by target or id.
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public interface IDOTweenInit { }

    public class DOTween
    {
        public static bool useSafeMode = true;
        public static LogBehaviour logBehaviour = LogBehaviour.ErrorsOnly;
        public static bool defaultAutoKill = true;
        public static Ease defaultEaseType = Ease.OutQuad;

        sealed class Settings : IDOTweenInit { }

        /// <summary>
        /// The stub ignores recycleAllByDefault, whereas DOTween stores it as the default recycling
        /// setting for new tweens.
        /// </summary>
        public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
            if (useSafeMode.HasValue) DOTween.useSafeMode = useSafeMode.Value;
            if (logBehaviour.HasValue) DOTween.logBehaviour = logBehaviour.Value;
            TweenManager.EnsureInstance();
            return new Settings();
        }

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
            => new TweenerCore<float, float, FloatOptions>(FloatPlugin.Instance, getter, setter, endValue, duration);
        public static TweenerCore<Vector2, Vector2, VectorOptions> To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
            => new TweenerCore<Vector2, Vector2, VectorOptions>(Vector2Plugin.Instance, getter, setter, endValue, duration);
        public static TweenerCore<Vector3, Vector3, VectorOptions> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
            => new TweenerCore<Vector3, Vector3, VectorOptions>(Vector3Plugin.Instance, getter, setter, endValue, duration);
        public static TweenerCore<Color, Color, ColorOptions> To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
            => new TweenerCore<Color, Color, ColorOptions>(ColorPlugin.Instance, getter, setter, endValue, duration);

        // A virtual tween of a float from startValue to endValue, reported through the setter.
        public static TweenerCore<float, float, FloatOptions> To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            float v = startValue;
            return To(() => v, x => { v = x; setter(x); }, endValue, duration);
        }

        public static Sequence Sequence() => new Sequence();

        // Kills the tweens whose target or id is targetOrId (completing them first if asked); returns how many.
        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            foreach (var t in TweenManager.Live())
            {
                if (!Matches(t, targetOrId)) continue;
                if (complete) t.DoComplete();
                t.DoKill();
                n++;
            }
            return n;
        }

        public static int KillAll(bool complete = false)
        {
            int n = 0;
            foreach (var t in TweenManager.Live())
            {
                if (complete) t.DoComplete();
                t.DoKill();
                n++;
            }
            return n;
        }

        /// <summary>
        /// The stub ignores withCallbacks, whereas in DOTween it decides, for Sequences only,
        /// whether their internal callbacks fire when they are completed.
        /// </summary>
        public static int Complete(object targetOrId, bool withCallbacks = false)
        {
            int n = 0;
            foreach (var t in TweenManager.Live())
                if (Matches(t, targetOrId) && !t.isComplete && t.loops != -1) { t.DoComplete(); n++; }
            return n;
        }

        public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false)
        {
            foreach (var t in TweenManager.Live())
                if (Matches(t, targetOrId) && (!alsoCheckIfIsPlaying || t.isPlaying)) return true;
            return false;
        }

        static bool Matches(Tween t, object targetOrId)
            => targetOrId != null && (ReferenceEquals(t.target, targetOrId) || Equals(t.id, targetOrId));
    }

    public static class DOVirtual
    {
        // Calls the callback after delay seconds; by default unaffected by Time.timeScale.
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            var s = DOTween.Sequence().DoAppendInterval(delay);
            s.onStepComplete = callback;
            s.isIndependentUpdate = ignoreTimeScale;
            return s;
        }

        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            float v = from;
            return DOTween.To(() => v, x => v = x, to, duration).OnUpdate(() => onVirtualUpdate(v));
        }
    }
}
