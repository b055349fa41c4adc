// Stand-in for UnityEngine.MonoBehaviour: the base of the game's scripts. The lifecycle messages (Awake, OnEnable,
// Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy, OnApplicationPause/Quit) are found by reflection
// (private ones too, anywhere in the class hierarchy) and called as Unity would; coroutines and Invoke run on EngineLoop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, enableNotified, ended;
        internal Action update, lateUpdate, fixedUpdate;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal readonly List<EngineLoop.InvokeEntry> invokes = new List<EngineLoop.InvokeEntry>();

        public static void print(object message) => Debug.Log(message);
        public bool useGUILayout { get; set; } = true;

        /// <summary>Brings this script in line with its object's state: Awake once the object is live, then OnEnable/OnDisable.</summary>
        internal void Sync()
        {
            if (destroyed || ended || gameObject == null) return;
            bool live = gameObject.IsLive;
            if (live && !awoken)
            {
                awoken = true;
                update = EngineLoop.Message(this, "Update");
                lateUpdate = EngineLoop.Message(this, "LateUpdate");
                fixedUpdate = EngineLoop.Message(this, "FixedUpdate");
                EngineLoop.Register(this);
                EngineLoop.Call(this, "Awake");
                if (destroyed || ended) return;
                live = gameObject.IsLive;
            }
            bool wantEnabled = live && enabled;
            if (wantEnabled && !enableNotified)
            {
                enableNotified = true;
                EngineLoop.Call(this, "OnEnable");
            }
            else if (!wantEnabled && enableNotified)
            {
                enableNotified = false;
                EngineLoop.Call(this, "OnDisable");
            }
            if (!live) StopAllCoroutines();
        }

        /// <summary>Destruction in two passes: first OnDisable, then OnDestroy (only for scripts that were awake).</summary>
        internal void EndLife(bool final)
        {
            if (ended) return;
            if (!final)
            {
                if (enableNotified) { enableNotified = false; EngineLoop.Call(this, "OnDisable"); }
                return;
            }
            ended = true;
            StopAllCoroutines();
            invokes.Clear();
            if (awoken) EngineLoop.Call(this, "OnDestroy");
        }

        internal bool SendMessageToSelf(string methodName, object value) => EngineLoop.CallWith(this, methodName, value);

        // ---- Coroutines
        public Coroutine StartCoroutine(IEnumerator routine) => StartCoroutineNamed(routine, null);

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = EngineLoop.FindMethod(GetType(), methodName, value == null ? 0 : 1);
            if (m == null) { Debug.LogError($"Coroutine '{methodName}' couldn't be started!"); return null; }
            return StartCoroutineNamed((IEnumerator)m.Invoke(this, value == null ? null : new[] { value }), methodName);
        }

        Coroutine StartCoroutineNamed(IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (gameObject == null || !gameObject.activeInHierarchy || destroyed)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine, methodName);
            coroutines.Add(co);
            EngineLoop.coroutines.Add(co);
            co.Advance();
            return co;
        }

        public void StopCoroutine(Coroutine routine) { if (routine != null && routine.owner == this) routine.Stop(); }
        public void StopCoroutine(IEnumerator routine) { foreach (var c in coroutines.ToArray()) if (c.root == routine) c.Stop(); }
        public void StopCoroutine(string methodName) { foreach (var c in coroutines.ToArray()) if (c.methodName == methodName) c.Stop(); }
        public void StopAllCoroutines() { foreach (var c in coroutines.ToArray()) c.Stop(); }

        // ---- Invoke (in scaled time)
        public void Invoke(string methodName, float time) => invokes.Add(new EngineLoop.InvokeEntry { method = methodName, due = EngineLoop.Now + time, repeat = -1 });
        /// <summary>
        /// No repeat rate is rejected here, while Unity throws for a rate that is above zero but no
        /// more than 0.00001.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate) => invokes.Add(new EngineLoop.InvokeEntry { method = methodName, due = EngineLoop.Now + time, repeat = repeatRate });
        public void CancelInvoke() => invokes.Clear();
        public void CancelInvoke(string methodName) => invokes.RemoveAll(i => i.method == methodName);
        public bool IsInvoking() => invokes.Count > 0;
        public bool IsInvoking(string methodName) => invokes.Any(i => i.method == methodName);
    }
}
