// Stand-in for DG.Tweening.Sequence: a timeline of nested tweens (and intervals) played as one tween.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        internal readonly List<Tween> sequencedTweens = new List<Tween>();
        float lastTweenInsertTime;

        internal Sequence()
        {
            easeType = Ease.Linear;
            TweenManager.Add(this);
        }

        internal Sequence DoInsert(float atPosition, Tween t)
        {
            if (!active || t == null || !t.active || t.isSequenced || t == this) return this;
            if (t.loops == -1) t.loops = 1; // infinite loops are not allowed inside a sequence
            t.isSequenced = true;
            t.sequencedPosition = atPosition + t.delay;
            t.delay = 0;
            t.delayComplete = true;
            t.isPlaying = true;
            sequencedTweens.Add(t);
            lastTweenInsertTime = atPosition;
            duration = Math.Max(duration, t.sequencedPosition + t.FullDuration);
            return this;
        }

        internal Sequence DoAppendInterval(float interval)
        {
            lastTweenInsertTime = duration;
            duration += Math.Max(0, interval);
            return this;
        }

        internal Sequence DoAppend(Tween t) => DoInsert(duration, t);
        internal Sequence DoJoin(Tween t) => DoInsert(lastTweenInsertTime, t);

        internal override bool Startup() => true;

        // Puts every nested tween where the sequence's (eased) time says, in play order (reverse when going back).
        internal override void ApplyAt(float updatePosition, bool useInversePosition)
        {
            float p = duration <= 0 ? updatePosition : Eased(updatePosition) * duration;
            int n = sequencedTweens.Count;
            for (int k = 0; k < n && active; k++)
            {
                var t = sequencedTweens[useInversePosition ? n - 1 - k : k];
                if (!t.active) continue;
                if (DOTween.useSafeMode && t.TargetGone) { t.DoKill(); continue; }
                float local = Math.Clamp(p - t.sequencedPosition, 0, t.FullDuration);
                bool reached = p >= t.sequencedPosition;
                if (!t.startupDone && !reached) continue;
                // a nested tween is only moved when its own time changes (so a finished one does not overwrite later ones)
                if (t.startupDone && local == t.FullPosition && t.isComplete == (reached && local >= t.FullDuration)) continue;
                t.Goto(local);
            }
        }

        internal override void DoKill()
        {
            if (!active) return;
            base.DoKill();
            foreach (var t in sequencedTweens) t.DoKill();
        }
    }
}
