// Stand-in for DOTween's Tween and Tweener: the timeline every tween and sequence shares (delay, loops, ease,
// callbacks, play state), advanced by the update runner on the engine's player loop.
using System;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;

namespace DG.Tweening
{
    public abstract class Tween
    {
        public float timeScale = 1;
        public object id;
        public object target;
        public bool isRelative;
        public TweenCallback onUpdate, onStepComplete, onComplete, onKill;

        internal TweenCallback onStart;
        internal UpdateType updateType = UpdateType.Normal;
        internal bool isIndependentUpdate;
        internal bool autoKill = DOTween.defaultAutoKill;
        internal float delay, duration;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease easeType = DOTween.defaultEaseType;
        /// <summary>
        /// These are fixed at 1.70158 and 0 in this stub. DOTween sets them from
        /// DOTween.defaultEaseOvershootOrAmplitude and DOTween.defaultEasePeriod, so changing those
        /// defaults has no effect here.
        /// </summary>
        internal float easeOvershootOrAmplitude = 1.70158f, easePeriod;

        internal bool active = true, isPlaying = true, isComplete, startupDone, playedOnce, delayComplete;
        internal float elapsedDelay, position;
        internal int completedLoops;
        internal bool isSequenced;
        internal float sequencedPosition;

        internal float FullDuration => loops == -1 ? float.PositiveInfinity : duration * loops;
        internal float FullPosition => (position >= duration && completedLoops > 0 ? completedLoops - 1 : completedLoops) * duration + position;
        // For incremental loops: how many whole changes the start value has moved by.
        internal int IncrementalLoops => loopType != LoopType.Incremental ? 0 : isComplete ? completedLoops - 1 : completedLoops;

        internal float Eased(float elapsed) => EaseManager.Evaluate(easeType, elapsed, duration, easeOvershootOrAmplitude, easePeriod);

        // Reads the start values from the target (first time the tween runs); false if the target is gone.
        internal abstract bool Startup();
        // Sets the target's value for the given position inside one loop (already mirrored for yoyo).
        internal abstract void ApplyAt(float updatePosition, bool useInversePosition);

        internal bool TargetGone => target is UnityEngine.Object o && o == null;

        // One step of the player loop for a top-level tween.
        internal void Update(float dt)
        {
            if (!active || !isPlaying) return;
            if (DOTween.useSafeMode && TargetGone) { DoKill(); return; }
            if (!delayComplete)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay) return;
                dt = elapsedDelay - delay;
                elapsedDelay = delay;
                delayComplete = true;
            }
            Goto(FullPosition + dt);
            if (active && isComplete && autoKill) DoKill();
        }

        // Moves the tween to the given position (loops included, delay excluded), applying the value and firing callbacks.
        internal void Goto(float to)
        {
            if (!active) return;
            if (!startupDone)
            {
                startupDone = true;
                if (!SafeStartup()) { DoKill(); return; }
            }
            if (!playedOnce)
            {
                playedOnce = true;
                Fire(onStart);
                if (!active) return;
            }
            int prevLoops = completedLoops;
            bool wasComplete = isComplete;
            if (to < 0) to = 0;
            if (loops != -1 && to >= duration * loops)
            {
                completedLoops = loops;
                position = duration;
                isComplete = true;
            }
            else
            {
                if (duration <= 0) { completedLoops++; position = 0; }
                else { completedLoops = (int)(to / duration); position = to - completedLoops * duration; }
                isComplete = false;
            }
            bool inverse = loopType == LoopType.Yoyo && (position < duration ? completedLoops % 2 != 0 : completedLoops % 2 == 0);
            if (!SafeApply(inverse ? duration - position : position, inverse)) { DoKill(); return; }

            Fire(onUpdate);
            for (int i = prevLoops; i < completedLoops && active; i++) Fire(onStepComplete);
            if (!active) return;
            if (isComplete && !wasComplete)
            {
                isPlaying = false;
                Fire(onComplete);
            }
        }

        internal void DoComplete()
        {
            if (!active || isSequenced || loops == -1 || isComplete) return;
            delayComplete = true;
            elapsedDelay = delay;
            Goto(FullDuration);
            if (active && autoKill) DoKill();
        }

        internal virtual void DoKill()
        {
            if (!active) return;
            active = false;
            isPlaying = false;
            Fire(onKill);
        }

        bool SafeStartup()
        {
            if (!DOTween.useSafeMode) return Startup();
            if (TargetGone) return false;
            try { return Startup(); }
            catch (Exception) { return false; }
        }

        bool SafeApply(float updatePosition, bool inverse)
        {
            if (!DOTween.useSafeMode) { ApplyAt(updatePosition, inverse); return true; }
            if (TargetGone) return false;
            try { ApplyAt(updatePosition, inverse); return true; }
            catch (Exception e) { UnityEngine.Debug.LogWarning("DOTween: a tween's target or setter failed, the tween was killed: " + e.Message); return false; }
        }

        internal static void Fire(TweenCallback callback)
        {
            if (callback == null) return;
            if (!DOTween.useSafeMode) { callback(); return; }
            try { callback(); }
            catch (Exception e) { UnityEngine.Debug.LogWarning("DOTween: an error inside a tween callback was taken care of: " + e); }
        }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener() { TweenManager.Add(this); }
    }
}
