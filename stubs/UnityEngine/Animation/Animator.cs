// Stand-in for UnityEngine.Animator and its types: holds parameters, the state asked for and the speed. Of a controller's
// states it knows those the host describes with RuntimeAnimatorController.AddState (the asset's "any state" transitions):
// setting a parameter to a state's value enters it, and the player loop plays its clip's events and animated properties
// (AnimationClip.SetCurve) as the engine would; Rebind puts the animated properties back.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }
    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }
    public enum AnimatorCullingMode { AlwaysAnimate, CullUpdateTransforms, CullCompletely }

    public class AnimatorControllerParameter
    {
        public string name { get; set; }
        public int nameHash => Animator.StringToHash(name);
        public AnimatorControllerParameterType type { get; set; }
        public float defaultFloat { get; set; }
        public int defaultInt { get; set; }
        public bool defaultBool { get; set; }
    }

    public struct AnimatorStateInfo
    {
        internal int hash;
        internal float time, len, spd;
        public int fullPathHash => hash;
        /// <summary>
        /// The same hash as fullPathHash here; in Unity the full path also includes the layer name,
        /// so the two differ.
        /// </summary>
        public int shortNameHash => hash;
        public int nameHash => hash;
        /// <summary>
        /// With len fixed at 1 by GetCurrentAnimatorStateInfo, this is the seconds since Play times
        /// speed, not a fraction of a clip.
        /// </summary>
        public float normalizedTime => len > 0 ? time / len : 0f;
        public float length => len;
        public float speed => spd;
        public float speedMultiplier => 1f;
        /// <summary>
        /// Always false here, whatever the state; Unity reports whether the state loops.
        /// </summary>
        public bool loop => false;
        public int tagHash => 0;
        public bool IsName(string name) => Animator.StringToHash(name) == hash || Animator.StringToHash(LastSegment(name)) == hash;
        public bool IsTag(string tag) => false;
        static string LastSegment(string n) { int i = n.LastIndexOf('.'); return i < 0 ? n : n.Substring(i + 1); }
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
        public float weight { get; internal set; }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
        internal readonly List<(int parameter, int value, AnimationClip clip)> states = new List<(int, int, AnimationClip)>();

        /// <summary>The stand-in's own: a state entered from any other when the int parameter is set to the value
        /// (a bool counts as 0 or 1, a trigger as any value); its clip's events go to the animator's object.</summary>
        public RuntimeAnimatorController AddState(string parameter, int value, AnimationClip clip)
        {
            states.Add((Animator.StringToHash(parameter), value, clip));
            var clips = new List<AnimationClip>(animationClips) { clip };
            animationClips = clips.ToArray();
            return this;
        }
    }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        readonly Dictionary<string, AnimationClip> overrides = new Dictionary<string, AnimationClip>();
        public AnimatorOverrideController() { }
        public AnimatorOverrideController(RuntimeAnimatorController controller) { runtimeAnimatorController = controller; }
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public int overridesCount => overrides.Count;
        public AnimationClip this[string name]
        {
            get => overrides.TryGetValue(name, out var c) ? c : null;
            set => overrides[name] = value;
        }
        public AnimationClip this[AnimationClip clip] { get => this[clip.name]; set => this[clip.name] = value; }
        public void GetOverrides(List<KeyValuePair<AnimationClip, AnimationClip>> list)
        {
            list.Clear();
            if (runtimeAnimatorController == null) return;
            foreach (var c in runtimeAnimatorController.animationClips) list.Add(new KeyValuePair<AnimationClip, AnimationClip>(c, this[c.name]));
        }
        public void ApplyOverrides(IList<KeyValuePair<AnimationClip, AnimationClip>> list) { foreach (var kv in list) if (kv.Key != null) this[kv.Key.name] = kv.Value; }
    }

    public class Animator : Behaviour, IMediaTick
    {
        AnimationClip playing;
        AnimationEvent[] events;
        float playingTime;
        int nextEvent;

        public Animator() { MediaClock.Add(this); }

        void Enter(int parameter, int value)
        {
            if (runtimeAnimatorController == null) return;
            foreach (var state in runtimeAnimatorController.states)
                if (state.parameter == parameter && (state.value == value || triggers.Contains(parameter)) && state.clip != playing)
                {
                    triggers.Remove(parameter);
                    playing = state.clip;
                    events = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.OrderBy(playing.events, e => e.time));
                    playingTime = 0f;
                    nextEvent = 0;
                    playing.SampleAnimation(gameObject, 0f, animated);
                    return;
                }
        }

        bool IMediaTick.Tick()
        {
            if (playing == null || !MediaClock.Live(this)) return true;
            playingTime += (updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * speed;
            var clip = playing;
            clip.SampleAnimation(gameObject, playingTime, animated);
            while (playing == clip && nextEvent < events.Length && events[nextEvent].time <= playingTime)
                gameObject.SendMessage(events[nextEvent++].functionName, null, SendMessageOptions.DontRequireReceiver);
            return true;
        }

        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        readonly Dictionary<int, int> ints = new Dictionary<int, int>();
        readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
        readonly HashSet<int> triggers = new HashSet<int>();
        readonly Dictionary<(Component, System.Reflection.PropertyInfo), object> animated = new Dictionary<(Component, System.Reflection.PropertyInfo), object>();
        readonly Dictionary<int, int> layerState = new Dictionary<int, int>();
        readonly Dictionary<int, float> layerStart = new Dictionary<int, float>();
        readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();

        public static int StringToHash(string name)
        {
            unchecked
            {
                // A stable string hash (the engine uses CRC32; any stable, well-spread hash does here).
                uint h = 2166136261;
                foreach (char c in name ?? "") { h ^= c; h *= 16777619; }
                return (int)h;
            }
        }

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        public AnimatorUpdateMode updateMode { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }
        public bool keepAnimatorControllerStateOnDisable { get; set; }
        public Avatar avatar { get; set; }
        public bool isInitialized => runtimeAnimatorController != null;
        public bool hasBoundPlayables => false;
        /// <summary>
        /// Always 1, and parameters below is always empty, whatever the controller holds; Unity
        /// lists the controller's layers and parameters.
        /// </summary>
        public int layerCount => 1;
        public AnimatorControllerParameter[] parameters => new AnimatorControllerParameter[0];
        public int parameterCount => floats.Count + ints.Count + bools.Count;

        public void SetFloat(string name, float value) => floats[StringToHash(name)] = value;
        public void SetFloat(int id, float value) => floats[id] = value;
        /// <summary>
        /// Damping is ignored: the value is set at once rather than moved toward it over dampTime.
        /// </summary>
        public void SetFloat(string name, float value, float dampTime, float deltaTime) => SetFloat(name, value);
        public void SetFloat(int id, float value, float dampTime, float deltaTime) => SetFloat(id, value);
        public float GetFloat(string name) => GetFloat(StringToHash(name));
        public float GetFloat(int id) => floats.TryGetValue(id, out var v) ? v : 0f;
        public void SetInteger(string name, int value) => SetInteger(StringToHash(name), value);
        public void SetInteger(int id, int value) { ints[id] = value; Enter(id, value); }
        public int GetInteger(string name) => GetInteger(StringToHash(name));
        public int GetInteger(int id) => ints.TryGetValue(id, out var v) ? v : 0;
        public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
        public void SetBool(int id, bool value) { bools[id] = value; Enter(id, value ? 1 : 0); }
        public bool GetBool(string name) => GetBool(StringToHash(name));
        public bool GetBool(int id) => bools.TryGetValue(id, out var v) && v;
        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public void SetTrigger(int id) { triggers.Add(id); Enter(id, 0); }
        public void ResetTrigger(string name) => triggers.Remove(StringToHash(name));
        public void ResetTrigger(int id) => triggers.Remove(id);
        /// <summary>Whether a trigger is set and not yet reset (the stand-in has no state machine to consume it).</summary>
        public bool IsTriggerSet(string name) => triggers.Contains(StringToHash(name));

        public void Play(string stateName) => Play(stateName, -1, 0f);
        public void Play(string stateName, int layer) => Play(stateName, layer, 0f);
        public void Play(string stateName, int layer, float normalizedTime) => Play(StringToHash(stateName), layer, normalizedTime);
        /// <summary>
        /// The normalizedTime argument is ignored and the state starts from Time.time, while Unity
        /// starts it at that point of its clip.
        /// </summary>
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f)
        {
            int l = layer < 0 ? 0 : layer;
            layerState[l] = stateNameHash;
            layerStart[l] = Time.time;
        }
        public void PlayInFixedTime(string stateName, int layer = -1, float fixedTime = 0f) => Play(stateName, layer, 0f);
        /// <summary>
        /// No transition: the state is entered at once, unlike Unity's blend over the duration.
        /// </summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = 0f) => Play(stateName, layer, normalizedTimeOffset);
        public void CrossFade(int stateHashName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = 0f) => Play(stateHashName, layer, normalizedTimeOffset);
        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration, int layer = -1, float fixedTimeOffset = 0f) => Play(stateName, layer, 0f);

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            layerState.TryGetValue(layerIndex, out int hash);
            layerStart.TryGetValue(layerIndex, out float start);
            return new AnimatorStateInfo { hash = hash, time = (Time.time - start) * speed, len = 1f, spd = speed };
        }
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) => default;
        public bool IsInTransition(int layerIndex) => false;
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) => new AnimatorClipInfo[0];
        public int GetCurrentAnimatorClipInfoCount(int layerIndex) => 0;
        /// <summary>
        /// Always true, even for a hash no state has; Unity answers false for an unknown state.
        /// </summary>
        public bool HasState(int layerIndex, int stateID) => true;
        /// <summary>
        /// Always 0, where Unity gives -1 for a layer name it does not have.
        /// </summary>
        public int GetLayerIndex(string layerName) => 0;
        public string GetLayerName(int layerIndex) => "Base Layer";
        public float GetLayerWeight(int layerIndex) => layerWeights.TryGetValue(layerIndex, out var w) ? w : (layerIndex == 0 ? 1f : 0f);
        public void SetLayerWeight(int layerIndex, float weight) => layerWeights[layerIndex] = weight;
        /// <summary>Back to the controller's defaults: no parameter set, no state playing, and the properties its clips animated
        /// at their values from before.</summary>
        public void Rebind()
        {
            floats.Clear(); ints.Clear(); bools.Clear(); triggers.Clear(); layerState.Clear(); playing = null;
            foreach (var property in animated) if (property.Key.Item1 != null) property.Key.Item2.SetValue(property.Key.Item1, property.Value);
            animated.Clear();
        }
        /// <summary>
        /// Does nothing, unlike Unity's, which steps the animator by deltaTime.
        /// </summary>
        public void Update(float deltaTime) { }
        public float playbackTime { get; set; } = -1f;
        public void StopPlayback() { }
        public void StartPlayback() { }
    }

    /// <summary>
    /// Always valid and never human, whatever the asset.
    /// </summary>
    public class Avatar : Object { public bool isValid => true; public bool isHuman => false; }
}
