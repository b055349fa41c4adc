// Stand-in for UnityEngine.Video: a VideoPlayer shows nothing but keeps time: once its clip's length has passed on the
// unscaled clock it raises loopPointReached (and stops, unless looping). It plays on awake when set to.
using System;

namespace UnityEngine.Video
{
    /// <summary>
    /// Each VideoPlayer joins MediaClock when it is built, and its Tick starts play on the first
    /// tick that MediaClock.Live allows, unless Play came first. Position is (unscaled time −
    /// startedAt) × playbackSpeed, so at speed 2 a 10-second clip ends 5 seconds after Play;
    /// looping then resets startedAt to now.
    /// </summary>
    public enum VideoRenderMode { CameraFarPlane, CameraNearPlane, RenderTexture, MaterialOverride, APIOnly }
    public enum VideoSource { VideoClip, Url }
    public enum VideoAudioOutputMode { None, AudioSource, Direct, APIOnly }
    public enum VideoAspectRatio { NoScaling, FitVertically, FitHorizontally, FitInside, FitOutside, Stretch }
    public enum VideoTimeReference { Freerun, InternalTime, ExternalTime }

    public sealed class VideoClip : Object
    {
        /// <summary>Length in seconds (set by whoever builds the clip; the stand-in decodes no files).</summary>
        public double length { get; set; }
        public double frameRate { get; set; } = 30;
        public ulong frameCount => (ulong)(length * frameRate);
        public uint width { get; set; } = 1920;
        public uint height { get; set; } = 1080;
        public string originalPath { get; set; } = "";
    }

    public sealed class VideoPlayer : Behaviour, IMediaTick
    {
        public delegate void EventHandler(VideoPlayer source);
        public delegate void ErrorEventHandler(VideoPlayer source, string message);
        public delegate void FrameReadyEventHandler(VideoPlayer source, long frameIdx);
        public delegate void TimeEventHandler(VideoPlayer source, double seconds);

        public event EventHandler loopPointReached, prepareCompleted, started, seekCompleted;
        public event ErrorEventHandler errorReceived;
        public event FrameReadyEventHandler frameReady;

        [NonSerialized] bool playing, paused, prepared, awoken;
        double startedAt, pausedAt;

        public VideoPlayer() { MediaClock.Add(this); }

        public VideoSource source { get; set; }
        public VideoClip clip { get; set; }
        public string url { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool waitForFirstFrame { get; set; } = true;
        public bool isLooping { get; set; }
        public bool skipOnDrop { get; set; } = true;
        public float playbackSpeed { get; set; } = 1f;
        public VideoRenderMode renderMode { get; set; }
        public Camera targetCamera { get; set; }
        public float targetCameraAlpha { get; set; } = 1f;
        public RenderTexture targetTexture { get; set; }
        public Renderer targetMaterialRenderer { get; set; }
        public string targetMaterialProperty { get; set; } = "_MainTex";
        public VideoAspectRatio aspectRatio { get; set; } = VideoAspectRatio.FitHorizontally;
        public VideoAudioOutputMode audioOutputMode { get; set; }
        public VideoTimeReference timeReference { get; set; }
        /// <summary>
        /// Always null here; Unity gives the texture the player renders into.
        /// </summary>
        public Texture texture => null;
        public bool isPrepared => prepared;
        public bool isPlaying => playing && !paused;
        public bool isPaused => paused;
        public bool canSetTime => true;
        public double length => clip != null ? clip.length : 0;
        public float frameRate => clip != null ? (float)clip.frameRate : 0f;
        public ulong frameCount => clip != null ? clip.frameCount : 0;
        public uint width => clip != null ? clip.width : 0;
        public uint height => clip != null ? clip.height : 0;

        static double Now => Time.unscaledTime;
        public double time
        {
            get => !playing ? 0 : paused ? pausedAt : (Now - startedAt) * playbackSpeed;
            set { if (paused) pausedAt = value; else startedAt = Now - value / Math.Max(0.0001, playbackSpeed); seekCompleted?.Invoke(this); }
        }
        public long frame { get => (long)(time * frameRate); set => time = frameRate > 0 ? value / (double)frameRate : 0; }

        /// <summary>
        /// Prepares at once and raises prepareCompleted before returning; Unity prepares
        /// asynchronously and raises it later.
        /// </summary>
        public void Prepare() { if (prepared) return; prepared = true; prepareCompleted?.Invoke(this); }
        public void Play()
        {
            awoken = true;
            if (clip == null && string.IsNullOrEmpty(url)) { errorReceived?.Invoke(this, "No clip or url to play."); return; }
            Prepare();
            if (paused) { paused = false; startedAt = Now - pausedAt / Math.Max(0.0001, playbackSpeed); return; }
            if (playing) return;
            playing = true; startedAt = Now;
            started?.Invoke(this);
        }
        public void Pause() { if (!playing || paused) { Prepare(); return; } pausedAt = time; paused = true; }
        public void Stop() { playing = false; paused = false; prepared = false; }
        /// <summary>
        /// Does nothing here; Unity advances the video by one frame.
        /// </summary>
        public void StepForward() { }

        bool IMediaTick.Tick()
        {
            if (!awoken && playOnAwake && MediaClock.Live(this)) Play();
            if (!isPlaying || clip == null || clip.length <= 0) return true;
            if (!MediaClock.Live(this)) return true;
            if (time < clip.length) return true;
            if (isLooping) startedAt = Now;
            else { playing = false; paused = false; }
            loopPointReached?.Invoke(this);
            return true;
        }
    }
}
