// Stand-in for UnityEngine.ParticleSystem and its modules: holds the settings set on it and counts the particles
// emitted (each lives for the start lifetime on the game clock); it plays on awake when set to; nothing is simulated or drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }
    public enum ParticleSystemSimulationSpace { Local, World, Custom }
    public enum ParticleSystemScalingMode { Hierarchy, Local, Shape }
    public enum ParticleSystemCurveMode { Constant, Curve, TwoCurves, TwoConstants }
    public enum ParticleSystemGradientMode { Color, Gradient, TwoColors, TwoGradients, RandomColor }
    public enum ParticleSystemShapeType { Sphere = 0, Hemisphere = 2, Cone = 4, Box = 5, Mesh = 6, ConeVolume = 7, Circle = 10, SingleSidedEdge = 12, MeshRenderer = 13, SkinnedMeshRenderer = 14, BoxShell = 15, BoxEdge = 16, Donut = 17, Rectangle = 18, Sprite = 19, SpriteRenderer = 20 }
    public enum ParticleSystemRenderMode { Billboard, Stretch, HorizontalBillboard, VerticalBillboard, Mesh, None }
    public enum ParticleSystemSortMode { None, Distance, OldestInFront, YoungestInFront }

    public sealed class ParticleSystem : Component, IMediaTick
    {
        public ParticleSystem() { MediaClock.Add(this); }
        [System.NonSerialized] bool wasLive;
        // Plays on awake: each time the system becomes active in a loaded scene, as the engine does on enable.
        bool IMediaTick.Tick()
        {
            bool live = MediaClock.Live(this);
            if (live && !wasLive && settings.playOnAwake && !playing) Play(false);
            wasLive = live;
            return true;
        }

        // The module structs of the real API are views onto the system: they all write to this one settings object.
        internal sealed class Settings
        {
            public float duration = 5f, startSizeMultiplier = 1f, startSpeedMultiplier = 1f, startLifetimeMultiplier = 1f, gravityModifierMultiplier, simulationSpeed = 1f, startRotationMultiplier;
            public bool loop = true, playOnAwake = true, useUnscaledTime, prewarm;
            public int maxParticles = 1000;
            public MinMaxCurve startLifetime = 5f, startSpeed = 5f, startSize = 1f, startRotation = 0f, startDelay = 0f, gravityModifier = 0f;
            public MinMaxGradient startColor = Color.white;
            public ParticleSystemSimulationSpace simulationSpace;
            public ParticleSystemScalingMode scalingMode = ParticleSystemScalingMode.Local;
            public bool emissionEnabled = true;
            public MinMaxCurve rateOverTime = 10f, rateOverDistance = 0f;
            public readonly List<Burst> bursts = new List<Burst>();
            public bool shapeEnabled = true;
            public ParticleSystemShapeType shapeType = ParticleSystemShapeType.Cone;
            public float radius = 1f, angle = 25f, arc = 360f, radiusThickness = 1f;
            public Vector3 shapeScale = Vector3.one, shapePosition, shapeRotation;
            public bool velocityEnabled;
            public MinMaxCurve velX = 0f, velY = 0f, velZ = 0f, speedModifier = 1f;
            public ParticleSystemSimulationSpace velSpace;
            public bool sheetEnabled;
            public int numTilesX = 1, numTilesY = 1, cycleCount = 1;
            public MinMaxCurve frameOverTime = 0f, startFrame = 0f;
        }

        internal readonly Settings settings = new Settings();
        readonly List<float> births = new List<float>();
        bool playing, paused;
        float playStart;

        float Now => settings.useUnscaledTime ? Time.unscaledTime : Time.time;
        float Lifetime => settings.startLifetime.constantMax * settings.startLifetimeMultiplier;

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);
        public ShapeModule shape => new ShapeModule(this);
        public VelocityOverLifetimeModule velocityOverLifetime => new VelocityOverLifetimeModule(this);
        public TextureSheetAnimationModule textureSheetAnimation => new TextureSheetAnimationModule(this);

        public bool isPlaying { get { if (playing && !paused && !settings.loop && Now - playStart >= settings.duration) playing = false; return playing && !paused; } }
        public bool isEmitting => isPlaying;
        public bool isPaused => paused;
        public bool isStopped => !isPlaying && !paused && particleCount == 0;
        /// <summary>
        /// withChildren is ignored, so only this system is checked; Unity's IsAlive(true) also
        /// reports true when a child system still has live particles.
        /// </summary>
        public bool isAlive(bool withChildren = true) => isPlaying || particleCount > 0;
        public float time { get => playing ? Now - playStart : 0f; set => playStart = Now - value; }
        /// <summary>
        /// Only particles added through Emit are counted, since nothing here emits from
        /// rateOverTime or bursts as Unity does. Each counted particle lives exactly
        /// startLifetime.constantMax times startLifetimeMultiplier, whatever the curve mode, where
        /// Unity picks a lifetime per particle. The maxParticles limit only caps the count
        /// reported: Unity stops emitting at the limit, but here extra births are still stored.
        /// </summary>
        public int particleCount { get { float now = Now, life = Lifetime; births.RemoveAll(b => now - b >= life); return System.Math.Min(births.Count, settings.maxParticles); } }
        public uint randomSeed { get; set; }
        public bool useAutoRandomSeed { get; set; } = true;

        IEnumerable<ParticleSystem> Targets(bool withChildren) => withChildren ? (IEnumerable<ParticleSystem>)GetComponentsInChildren<ParticleSystem>(true) : new[] { this };

        public void Play() => Play(true);
        public void Play(bool withChildren) { foreach (var p in Targets(withChildren)) p.PlaySelf(); }
        /// <summary>
        /// Resuming from a pause leaves playStart unchanged, so time keeps growing during the pause
        /// and stored particles age on the game clock. A paused system in Unity holds its time and
        /// particles still.
        /// </summary>
        void PlaySelf() { if (!paused) playStart = Now; playing = true; paused = false; }
        public void Pause(bool withChildren = true) { foreach (var p in Targets(withChildren)) if (p.playing) p.paused = true; }
        public void Stop() => Stop(true, ParticleSystemStopBehavior.StopEmitting);
        public void Stop(bool withChildren) => Stop(withChildren, ParticleSystemStopBehavior.StopEmitting);
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            foreach (var p in Targets(withChildren))
            {
                p.playing = false; p.paused = false;
                if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear) p.births.Clear();
            }
        }
        public void Clear(bool withChildren = true) { foreach (var p in Targets(withChildren)) p.births.Clear(); }
        /// <summary>
        /// Empty body: no time is advanced and no particles are added, unlike Unity, which
        /// fast-forwards the system by t.
        /// </summary>
        public void Simulate(float t, bool withChildren = true, bool restart = true) { }
        public void Emit(int count) { float now = Now; for (int i = 0; i < count; i++) births.Add(now); }
        /// <summary>
        /// The EmitParams are ignored, so overrides such as startLifetime or startColor have no
        /// effect; Unity applies them to the emitted particles.
        /// </summary>
        public void Emit(EmitParams emitParams, int count) => Emit(count);

        public struct Burst
        {
            public float time { get; set; }
            public MinMaxCurve count { get; set; }
            public short minCount { get => (short)count.constantMin; set => count = new MinMaxCurve(value, count.constantMax); }
            public short maxCount { get => (short)count.constantMax; set => count = new MinMaxCurve(count.constantMin, value); }
            public int cycleCount { get; set; }
            public float repeatInterval { get; set; }
            public float probability { get; set; }
            public Burst(float _time, short _count) : this(_time, new MinMaxCurve(_count)) { }
            public Burst(float _time, short _minCount, short _maxCount) : this(_time, new MinMaxCurve(_minCount, _maxCount)) { }
            public Burst(float _time, MinMaxCurve _count) { time = _time; count = _count; cycleCount = 1; repeatInterval = 0.01f; probability = 1f; }
            public Burst(float _time, float _count) : this(_time, new MinMaxCurve(_count)) { }
        }

        public struct MinMaxCurve
        {
            public ParticleSystemCurveMode mode { get; set; }
            public float constant { get => constantMax; set { constantMax = value; constantMin = value; } }
            public float constantMin { get; set; }
            public float constantMax { get; set; }
            public float curveMultiplier { get; set; }
            public MinMaxCurve(float constant) : this() { mode = ParticleSystemCurveMode.Constant; this.constant = constant; curveMultiplier = 1f; }
            public MinMaxCurve(float min, float max) : this() { mode = ParticleSystemCurveMode.TwoConstants; constantMin = min; constantMax = max; curveMultiplier = 1f; }
            public float Evaluate(float time) => Evaluate(time, 0.5f);
            public float Evaluate(float time, float lerpFactor) => mode switch
            {
                ParticleSystemCurveMode.Curve => curve != null ? curve.Evaluate(time) * curveMultiplier : curveMultiplier,
                ParticleSystemCurveMode.TwoCurves => Mathf.Lerp(curveMin != null ? curveMin.Evaluate(time) : 0f, curveMax != null ? curveMax.Evaluate(time) : 0f, lerpFactor) * curveMultiplier,
                ParticleSystemCurveMode.TwoConstants => Mathf.Lerp(constantMin, constantMax, lerpFactor),
                _ => constantMax
            };
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);

            public AnimationCurve curve { get; set; }
            public AnimationCurve curveMin { get; set; }
            public AnimationCurve curveMax { get; set; }
            public MinMaxCurve(float multiplier, AnimationCurve curve) : this() { mode = ParticleSystemCurveMode.Curve; curveMultiplier = multiplier; this.curve = curve; curveMax = curve; constantMax = multiplier; }
        }

        public struct MinMaxGradient
        {
            public ParticleSystemGradientMode mode { get; set; }
            public Color color { get => colorMax; set { colorMax = value; colorMin = value; } }
            public Color colorMin { get; set; }
            public Color colorMax { get; set; }
            public MinMaxGradient(Color color) : this() { mode = ParticleSystemGradientMode.Color; this.color = color; }
            public MinMaxGradient(Color min, Color max) : this() { mode = ParticleSystemGradientMode.TwoColors; colorMin = min; colorMax = max; }
            public Color Evaluate(float time) => Evaluate(time, 0.5f);
            public Color Evaluate(float time, float lerpFactor) => mode switch
            {
                ParticleSystemGradientMode.Gradient => gradient != null ? gradient.Evaluate(time) : colorMax,
                ParticleSystemGradientMode.TwoColors => Color.Lerp(colorMin, colorMax, lerpFactor),
                _ => colorMax
            };
            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);

            public Gradient gradient { get; set; }
            public MinMaxGradient(Gradient gradient) : this() { mode = ParticleSystemGradientMode.Gradient; this.gradient = gradient; colorMax = colorMin = gradient != null ? gradient.Evaluate(0f) : Color.white; }
            public static implicit operator MinMaxGradient(Gradient gradient) => new MinMaxGradient(gradient);
        }

        public struct EmitParams
        {
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
            public float startLifetime { get; set; }
            public float startSize { get; set; }
            public Vector3 startSize3D { get; set; }
            public float rotation { get; set; }
            public Vector3 rotation3D { get; set; }
            public float angularVelocity { get; set; }
            public uint randomSeed { get; set; }
            public bool applyShapeToPosition { get; set; }
            public void ResetPosition() => position = Vector3.zero;
            public void ResetStartColor() { }

            public Color32 startColor { get; set; }
        }

        public struct MainModule
        {
            readonly ParticleSystem ps;
            Settings s => ps.settings;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public float duration { get => s.duration; set => s.duration = value; }
            public bool loop { get => s.loop; set => s.loop = value; }
            public bool prewarm { get => s.prewarm; set => s.prewarm = value; }
            public bool playOnAwake { get => s.playOnAwake; set => s.playOnAwake = value; }
            public bool useUnscaledTime { get => s.useUnscaledTime; set => s.useUnscaledTime = value; }
            public int maxParticles { get => s.maxParticles; set => s.maxParticles = value; }
            public MinMaxCurve startDelay { get => s.startDelay; set => s.startDelay = value; }
            public MinMaxCurve startLifetime { get => s.startLifetime; set => s.startLifetime = value; }
            public float startLifetimeMultiplier { get => s.startLifetimeMultiplier; set => s.startLifetimeMultiplier = value; }
            public MinMaxCurve startSpeed { get => s.startSpeed; set => s.startSpeed = value; }
            public float startSpeedMultiplier { get => s.startSpeedMultiplier; set => s.startSpeedMultiplier = value; }
            public MinMaxCurve startSize { get => s.startSize; set => s.startSize = value; }
            public float startSizeMultiplier { get => s.startSizeMultiplier; set => s.startSizeMultiplier = value; }
            public MinMaxCurve startRotation { get => s.startRotation; set => s.startRotation = value; }
            public float startRotationMultiplier { get => s.startRotationMultiplier; set => s.startRotationMultiplier = value; }
            public MinMaxGradient startColor { get => s.startColor; set => s.startColor = value; }
            public MinMaxCurve gravityModifier { get => s.gravityModifier; set => s.gravityModifier = value; }
            public float gravityModifierMultiplier { get => s.gravityModifierMultiplier; set => s.gravityModifierMultiplier = value; }
            public float simulationSpeed { get => s.simulationSpeed; set => s.simulationSpeed = value; }
            public ParticleSystemSimulationSpace simulationSpace { get => s.simulationSpace; set => s.simulationSpace = value; }
            public ParticleSystemScalingMode scalingMode { get => s.scalingMode; set => s.scalingMode = value; }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            Settings s => ps.settings;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get => s.emissionEnabled; set => s.emissionEnabled = value; }
            public MinMaxCurve rateOverTime { get => s.rateOverTime; set => s.rateOverTime = value; }
            /// <summary>
            /// Only constantMax is read or written, so in curve modes the multiplier does not scale
            /// the curve as it does in Unity.
            /// </summary>
            public float rateOverTimeMultiplier { get => s.rateOverTime.constantMax; set { var c = s.rateOverTime; c.constantMax = value; s.rateOverTime = c; } }
            public MinMaxCurve rateOverDistance { get => s.rateOverDistance; set => s.rateOverDistance = value; }
            public int burstCount { get => s.bursts.Count; set { while (s.bursts.Count < value) s.bursts.Add(default); if (s.bursts.Count > value) s.bursts.RemoveRange(value, s.bursts.Count - value); } }
            public void SetBurst(int index, Burst burst) { if (index >= s.bursts.Count) burstCount = index + 1; s.bursts[index] = burst; }
            public Burst GetBurst(int index) => s.bursts[index];
            public void SetBursts(Burst[] bursts) { s.bursts.Clear(); s.bursts.AddRange(bursts); }
            public void SetBursts(Burst[] bursts, int size) { s.bursts.Clear(); for (int i = 0; i < size; i++) s.bursts.Add(bursts[i]); }
            public int GetBursts(Burst[] bursts) { int n = System.Math.Min(bursts.Length, s.bursts.Count); s.bursts.CopyTo(0, bursts, 0, n); return n; }
        }

        public struct ShapeModule
        {
            readonly ParticleSystem ps;
            Settings s => ps.settings;
            internal ShapeModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get => s.shapeEnabled; set => s.shapeEnabled = value; }
            public ParticleSystemShapeType shapeType { get => s.shapeType; set => s.shapeType = value; }
            public float radius { get => s.radius; set => s.radius = value; }
            public float radiusThickness { get => s.radiusThickness; set => s.radiusThickness = value; }
            public float angle { get => s.angle; set => s.angle = value; }
            public float arc { get => s.arc; set => s.arc = value; }
            public Vector3 scale { get => s.shapeScale; set => s.shapeScale = value; }
            public Vector3 position { get => s.shapePosition; set => s.shapePosition = value; }
            public Vector3 rotation { get => s.shapeRotation; set => s.shapeRotation = value; }
        }

        public struct VelocityOverLifetimeModule
        {
            readonly ParticleSystem ps;
            Settings s => ps.settings;
            internal VelocityOverLifetimeModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get => s.velocityEnabled; set => s.velocityEnabled = value; }
            public MinMaxCurve x { get => s.velX; set => s.velX = value; }
            public MinMaxCurve y { get => s.velY; set => s.velY = value; }
            public MinMaxCurve z { get => s.velZ; set => s.velZ = value; }
            public MinMaxCurve speedModifier { get => s.speedModifier; set => s.speedModifier = value; }
            /// <summary>
            /// As with rateOverTimeMultiplier, only constantMax is touched, not the curve
            /// multiplier that Unity uses in curve modes.
            /// </summary>
            public float speedModifierMultiplier { get => s.speedModifier.constantMax; set { var c = s.speedModifier; c.constantMax = value; s.speedModifier = c; } }
            public ParticleSystemSimulationSpace space { get => s.velSpace; set => s.velSpace = value; }
        }

        public struct TextureSheetAnimationModule
        {
            readonly ParticleSystem ps;
            Settings s => ps.settings;
            internal TextureSheetAnimationModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get => s.sheetEnabled; set => s.sheetEnabled = value; }
            public int numTilesX { get => s.numTilesX; set => s.numTilesX = value; }
            public int numTilesY { get => s.numTilesY; set => s.numTilesY = value; }
            public int cycleCount { get => s.cycleCount; set => s.cycleCount = value; }
            public MinMaxCurve frameOverTime { get => s.frameOverTime; set => s.frameOverTime = value; }
            public MinMaxCurve startFrame { get => s.startFrame; set => s.startFrame = value; }
        }
    }

    public sealed class ParticleSystemRenderer : Renderer
    {
        public ParticleSystemRenderMode renderMode { get; set; }
        public ParticleSystemSortMode sortMode { get; set; }
        public float sortingFudge { get; set; }
        public float minParticleSize { get; set; }
        public float maxParticleSize { get; set; } = 0.5f;
        public float lengthScale { get; set; } = 2f;
        public float velocityScale { get; set; }
        public Material trailMaterial { get; set; }
        public bool allowRoll { get; set; } = true;
        public Vector3 pivot { get; set; }
        public SpriteMaskInteraction maskInteraction { get; set; }
    }
}
