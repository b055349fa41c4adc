// Stand-in for UnityEngine.Playables: a PlayableDirector keeps the time of its asset (a timeline of some duration)
// without animating anything; it raises played, paused and stopped, and stops at the end unless it holds or loops.
using System;

namespace UnityEngine.Playables
{
    public enum PlayState { Paused, Playing, Delayed }
    public enum DirectorWrapMode { Hold, Loop, None }
    public enum DirectorUpdateMode { DSPClock, GameTime, UnscaledGameTime, Manual }

    public interface IPlayableAsset { double duration { get; } }

    public abstract class PlayableAsset : ScriptableObject, IPlayableAsset
    {
        public virtual double duration { get; set; }
    }

    public class PlayableDirector : Behaviour, IMediaTick
    {
        public event Action<PlayableDirector> played, paused, stopped;

        [NonSerialized] bool awoken, playing;
        double timeField;

        public PlayableDirector() { MediaClock.Add(this); }

        public PlayableAsset playableAsset { get; set; }
        public double duration => playableAsset != null ? playableAsset.duration : 0;
        public double initialTime { get; set; }
        public double time { get => timeField; set => timeField = value; }
        public bool playOnAwake { get; set; } = true;
        public DirectorWrapMode extrapolationMode { get; set; } = DirectorWrapMode.Hold;
        public DirectorUpdateMode timeUpdateMode { get; set; } = DirectorUpdateMode.GameTime;
        public PlayState state { get; private set; } = PlayState.Paused;

        public void Play() { awoken = true; if (!playing) { playing = true; timeField = initialTime; } state = PlayState.Playing; played?.Invoke(this); }
        public void Play(PlayableAsset asset) { playableAsset = asset; Play(); }
        public void Pause() { if (state != PlayState.Playing) return; state = PlayState.Paused; paused?.Invoke(this); }
        public void Resume() { if (playing && state == PlayState.Paused) { state = PlayState.Playing; played?.Invoke(this); } }
        public void Stop() { bool was = playing; playing = false; state = PlayState.Paused; timeField = initialTime; if (was) stopped?.Invoke(this); }
        /// <summary>
        /// Empty in this stub, unlike Unity, which evaluates the playable graph at the current
        /// time; nothing here is ever sampled or animated.
        /// </summary>
        public void Evaluate() { }
        public void RebuildGraph() { }
        /// <summary>
        /// The binding is dropped, so GetGenericBinding gives null for every key, unlike Unity,
        /// which returns the object bound to that track.
        /// </summary>
        public void SetGenericBinding(Object key, Object value) { }
        public Object GetGenericBinding(Object key) => null;

        bool IMediaTick.Tick()
        {
            if (!awoken && playOnAwake && MediaClock.Live(this)) Play();
            if (!playing || state != PlayState.Playing || timeUpdateMode == DirectorUpdateMode.Manual || !MediaClock.Live(this)) return true;
            timeField += timeUpdateMode == DirectorUpdateMode.GameTime ? Time.deltaTime : Time.unscaledDeltaTime;
            if (timeField < duration) return true;
            switch (extrapolationMode)
            {
                case DirectorWrapMode.Loop: timeField = duration > 0 ? timeField % duration : 0; break;
                case DirectorWrapMode.Hold: timeField = duration; break;
                default: Stop(); break;
            }
            return true;
        }
    }
}
