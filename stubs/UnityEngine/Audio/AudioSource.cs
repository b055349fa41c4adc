// Stand-in for UnityEngine.AudioSource, AudioClip and AudioListener: no sound is made; a source keeps its settings
// and counts as playing from Play until its clip's length has passed on the unscaled clock (forever when looping);
// it plays on awake when set to.
namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic, Linear, Custom }
    public enum AudioVelocityUpdateMode { Auto, Fixed, Dynamic }
    public enum AudioDataLoadState { Unloaded, Loading, Loaded, Failed }
    public enum AudioClipLoadType { DecompressOnLoad, CompressedInMemory, Streaming }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }
        public int samples { get; private set; }
        public int channels { get; private set; } = 1;
        public int frequency { get; private set; } = 44100;
        public AudioDataLoadState loadState => AudioDataLoadState.Loaded;
        public AudioClipLoadType loadType => AudioClipLoadType.DecompressOnLoad;
        public bool preloadAudioData => true;
        public bool LoadAudioData() => true;
        public bool UnloadAudioData() => true;

        float[] data = new float[0];

        /// <summary>A clip of the given length in samples (per channel); its sample data is held and can be read back.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, length = frequency > 0 ? (float)lengthSamples / frequency : 0f, data = new float[System.Math.Max(0, lengthSamples * channels)] };
        public bool SetData(float[] data, int offsetSamples)
        {
            int start = offsetSamples * channels;
            if (data == null || start < 0 || start > this.data.Length) return false;
            System.Array.Copy(data, 0, this.data, start, System.Math.Min(data.Length, this.data.Length - start));
            return true;
        }
        public bool GetData(float[] data, int offsetSamples)
        {
            int start = offsetSamples * channels;
            if (data == null || start < 0 || start > this.data.Length) return false;
            System.Array.Clear(data, 0, data.Length);
            System.Array.Copy(this.data, start, data, 0, System.Math.Min(data.Length, this.data.Length - start));
            return true;
        }

    }

    public sealed class AudioSource : Behaviour, IMediaTick
    {
        public AudioSource() { MediaClock.Add(this); }
        [System.NonSerialized] bool wasLive;
        // Plays on awake: each time the source becomes active in a loaded scene, as the engine does on enable.
        bool IMediaTick.Tick()
        {
            bool live = MediaClock.Live(this);
            if (live && !wasLive && playOnAwake && !playing) Play();
            wasLive = live;
            return true;
        }

        [SerializeField] AudioClip m_Clip;
        [SerializeField] float m_Volume = 1f;
        [SerializeField] float m_Pitch = 1f;
        bool playing, paused;
        float startedAt, pausedTime;

        public AudioClip clip { get => m_Clip; set => m_Clip = value; }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public float pitch { get => m_Pitch; set => m_Pitch = Mathf.Clamp(value, -3f, 3f); }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool bypassEffects { get; set; }
        public bool bypassListenerEffects { get; set; }
        public bool bypassReverbZones { get; set; }
        public bool ignoreListenerPause { get; set; }
        public bool ignoreListenerVolume { get; set; }
        public int priority { get; set; } = 128;
        public float panStereo { get; set; }
        public float spatialBlend { get; set; }
        public float spread { get; set; }
        public float dopplerLevel { get; set; } = 1f;
        public float reverbZoneMix { get; set; } = 1f;
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public AudioRolloffMode rolloffMode { get; set; }
        public AudioVelocityUpdateMode velocityUpdateMode { get; set; }
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }

        float Elapsed => paused ? pausedTime : (Time.unscaledTime - startedAt) * Mathf.Abs(pitch);

        public bool isPlaying
        {
            get
            {
                if (!paused && Time.unscaledTime < oneShotsUntil) return true;
                if (!playing || paused || clip == null) return false;
                if (!loop && Elapsed >= clip.length) playing = false;
                return playing;
            }
        }

        public float time
        {
            get { if (clip == null || !playing) return 0f; var t = Elapsed; return loop && clip.length > 0 ? t % clip.length : Mathf.Min(t, clip.length); }
            set { startedAt = Time.unscaledTime - value / Mathf.Max(0.0001f, Mathf.Abs(pitch)); if (paused) pausedTime = value; }
        }
        public int timeSamples { get => clip == null ? 0 : (int)(time * clip.frequency); set => time = clip == null ? 0 : (float)value / clip.frequency; }

        public void Play() { if (clip == null) return; playing = true; paused = false; startedAt = Time.unscaledTime; }
        /// <summary>
        /// The delay is ignored and playback starts at once; PlayScheduled below likewise ignores
        /// its time, whereas Unity waits before starting.
        /// </summary>
        public void Play(ulong delay) => Play();
        public void PlayDelayed(float delay) { Play(); startedAt += delay; }
        public void PlayScheduled(double time) => Play();
        public void Stop() { playing = false; paused = false; oneShotsUntil = 0f; }
        public void Pause() { if (!playing || paused) return; pausedTime = Elapsed; paused = true; }
        public void UnPause() { if (!paused) return; paused = false; startedAt = Time.unscaledTime - pausedTime / Mathf.Max(0.0001f, Mathf.Abs(pitch)); }
        // One-shots keep the source playing until the longest of them has ended.
        float oneShotsUntil;
        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null) return;
            oneShotsUntil = Mathf.Max(oneShotsUntil, Time.unscaledTime + clip.length / Mathf.Max(0.0001f, Mathf.Abs(pitch)));
        }
        /// <summary>
        /// Nothing happens in this stub, whereas Unity creates a temporary object with its own
        /// source that plays the clip at that position and is destroyed afterwards.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
        /// <summary>
        /// The buffer is only zeroed in this stub, and GetSpectrumData below does the same, whereas
        /// Unity fills it with the playing output or its spectrum.
        /// </summary>
        public void GetOutputData(float[] samples, int channel) => System.Array.Clear(samples, 0, samples.Length);
        public void GetSpectrumData(float[] samples, int channel, FFTWindow window) => System.Array.Clear(samples, 0, samples.Length);
    }

    public enum FFTWindow { Rectangular, Triangle, Hamming, Hanning, Blackman, BlackmanHarris }

    public sealed class AudioListener : Behaviour
    {
        static float volumeField = 1f;
        public static float volume { get => volumeField; set => volumeField = Mathf.Clamp01(value); }
        public static bool pause { get; set; }
    }
}
