// Stand-in for UnityEngine.Animation (legacy), AnimationClip, AnimationState and AnimationEvent: hold clips and what was
// asked to play; a clip counts as playing until its length has passed on the game clock (unless it wraps); a clip's
// curves set the properties they animate when it is sampled.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
    public enum AnimationCullingType { AlwaysAnimate, BasedOnRenderers }

    public sealed class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
        public float frameRate { get; set; } = 60f;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; }
        public bool isLooping => wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong;
        /// <summary>
        /// Always false here, even for a clip with no curves or events; Unity reports true for such
        /// a clip.
        /// </summary>
        public bool empty => false;
        public AnimationEvent[] events { get; set; } = new AnimationEvent[0];
        public void AddEvent(AnimationEvent evt) { var l = new List<AnimationEvent>(events) { evt }; events = l.ToArray(); }
        internal readonly List<(string path, System.Type type, string property, AnimationCurve curve)> curves = new List<(string, System.Type, string, AnimationCurve)>();
        /// <summary>Animates a property ("m_Alpha", "m_Interactable"...) of the component of the type on the object at the path.</summary>
        public void SetCurve(string relativePath, System.Type type, string propertyName, AnimationCurve curve) => curves.Add((relativePath, type, propertyName, curve));
        /// <summary>Sets the animated properties to their values at the time (a bool is on above 0.5).</summary>
        public void SampleAnimation(GameObject go, float time) => SampleAnimation(go, time, null);

        /// <summary>As SampleAnimation, keeping in <paramref name="before"/> each property's value before it was first animated.</summary>
        internal void SampleAnimation(GameObject go, float time, Dictionary<(Component, System.Reflection.PropertyInfo), object> before)
        {
            foreach (var (path, type, property, curve) in curves)
            {
                var target = string.IsNullOrEmpty(path) ? go.transform : go.transform.Find(path);
                var component = target != null ? target.GetComponent(type) : null;
                if (component == null) continue;
                var name = property.StartsWith("m_") ? char.ToLowerInvariant(property[2]) + property.Substring(3) : property;
                var member = type.GetProperty(name);
                float value = curve.Evaluate(time);
                if (member == null) continue;
                if (before != null && !before.ContainsKey((component, member))) before[(component, member)] = member.GetValue(component);
                member.SetValue(component, member.PropertyType == typeof(bool) ? (object)(value > 0.5f) : value);
            }
        }
    }

    public sealed class AnimationEvent
    {
        public string functionName { get; set; } = "";
        public string stringParameter { get; set; } = "";
        public float floatParameter { get; set; }
        public int intParameter { get; set; }
        public Object objectReferenceParameter { get; set; }
        public float time { get; set; }
    }

    public sealed class AnimationState
    {
        internal float startedAt;
        internal bool playing;
        public AnimationClip clip { get; internal set; }
        public string name { get; internal set; }
        public bool enabled { get => playing; set => playing = value; }
        public float weight { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
        public float speed { get; set; } = 1f;
        public float length => clip != null ? clip.length : 0f;
        public float time { get => playing ? (Time.time - startedAt) * speed : 0f; set => startedAt = Time.time - value / (speed == 0 ? 1 : speed); }
        public float normalizedTime { get => length > 0 ? time / length : 0f; set => time = value * length; }
        public int layer { get; set; }
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        AnimationClip clipField;

        public AnimationClip clip { get => clipField; set { clipField = value; if (value != null) AddClip(value, value.name); } }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        public bool animatePhysics { get; set; }
        public AnimationCullingType cullingType { get; set; }

        public AnimationState this[string name] => states.TryGetValue(name, out var s) ? s : null;
        public int GetClipCount() => states.Count;
        public AnimationClip GetClip(string name) => this[name]?.clip;
        public void AddClip(AnimationClip clip, string newName) { if (clip != null) states[newName] = new AnimationState { clip = clip, name = newName, wrapMode = clip.wrapMode }; }
        public void RemoveClip(string clipName) => states.Remove(clipName);
        public void RemoveClip(AnimationClip clip) { foreach (var k in new List<string>(states.Keys)) if (states[k].clip == clip) states.Remove(k); }

        bool Running(AnimationState s)
        {
            if (!s.playing) return false;
            var wrap = s.wrapMode == WrapMode.Default ? wrapMode : s.wrapMode;
            if (wrap == WrapMode.Loop || wrap == WrapMode.PingPong || wrap == WrapMode.ClampForever) return true;
            if (s.time >= s.length) s.playing = false;
            return s.playing;
        }

        public bool isPlaying { get { foreach (var s in states.Values) if (Running(s)) return true; return false; } }
        public bool IsPlaying(string name) => states.TryGetValue(name, out var s) && Running(s);

        public bool Play() => clipField != null && Play(clipField.name);
        public bool Play(PlayMode mode) => Play();
        public bool Play(string animation) => Play(animation, PlayMode.StopSameLayer);
        public bool Play(string animation, PlayMode mode)
        {
            if (!states.TryGetValue(animation, out var s)) return false;
            // Every state stops whatever the mode and layer, where Unity's StopSameLayer stops
            // only the states on the same layer.
            foreach (var o in states.Values) o.playing = false;
            s.playing = true; s.startedAt = Time.time;
            return true;
        }
        /// <summary>
        /// Switches at once with no fade; the fade length and mode are ignored.
        /// </summary>
        public void CrossFade(string animation, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer) => Play(animation, mode);
        /// <summary>
        /// Does nothing in this stub; Unity fades the state's weight toward the target.
        /// </summary>
        public void Blend(string animation, float targetWeight = 1f, float fadeLength = 0.3f) { }
        /// <summary>
        /// Starts the clip at once instead of after the others finish, and returns the clip's own
        /// state rather than a queued copy as Unity does.
        /// </summary>
        public AnimationState PlayQueued(string animation, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer) { Play(animation, mode); return this[animation]; }
        public void Stop() { foreach (var s in states.Values) s.playing = false; }
        public void Stop(string name) { if (states.TryGetValue(name, out var s)) s.playing = false; }
        public void Rewind() { foreach (var s in states.Values) s.startedAt = Time.time; }
        public void Rewind(string name) { if (states.TryGetValue(name, out var s)) s.startedAt = Time.time; }
        /// <summary>
        /// Empty here: no curve is applied, unlike Unity, which samples the current states.
        /// </summary>
        public void Sample() { }
        public IEnumerator GetEnumerator() => new List<AnimationState>(states.Values).GetEnumerator();
    }
}
