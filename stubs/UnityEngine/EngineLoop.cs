// Stand-in for Unity's player loop. This is the engine stand-in's own entry (no such class exists in Unity):
//
//   UnityEngine.EngineLoop.Step(float deltaTime)
//       Plays one frame of deltaTime seconds (real time). In order: advances Time (time, deltaTime, unscaledTime,
//       unscaledDeltaTime, realtimeSinceStartup, frameCount; timeScale scales time and deltaTime); performs scene loads
//       requested since the last frame (SceneManager.LoadScene/LoadSceneAsync) and completes finished web requests;
//       calls Start on scripts that have not started; runs the fixed steps due (FixedUpdate every Time.fixedDeltaTime of
//       scaled time, then the PhysicsStep event, then WaitForFixedUpdate coroutines); Update; Invoke/InvokeRepeating;
//       coroutines (yield null, WaitForSeconds, WaitForSecondsRealtime, WaitUntil/WaitWhile, AsyncOperation...);
//       the AfterUpdate event; LateUpdate; the AfterLateUpdate event; WaitForEndOfFrame coroutines; then the
//       Destroy calls that are due; and last clears the one-frame Input flags (GetKeyDown/GetKeyUp...).
//   UnityEngine.EngineLoop.Run(float seconds, float deltaTime = 1/60f)
//       Steps frames of deltaTime until that many seconds of real time have passed.
//   UnityEngine.EngineLoop.Reset()
//       Ends the session for tests: destroys every object of every loaded scene, DontDestroyOnLoad ones included
//       (prefabs made with CreatePrefab stay usable, but as in a new program Resources.FindObjectsOfTypeAll no longer
//       finds them; Resources registrations stay), drops pending loads, destroys, coroutines,
//       sceneLoaded listeners and fed Input, resets Time, rereads PlayerPrefs on next use and leaves one empty active
//       scene. Scene builders stay registered.
//   UnityEngine.EngineLoop.CreatePrefab(string name) / MakePrefab(GameObject root)
//       A prefab: an object outside every scene (gameObject.scene is invalid), whose scripts never run and which
//       FindObjectOfType does not see; Instantiate it to get a live copy. Children parented under it follow it.
//   UnityEngine.EngineLoop.SetApplicationPaused(bool) sends OnApplicationPause; Application.Quit() sends
//       OnApplicationQuit, sets EngineLoop.QuitRequested and ends every object, as the engine's quit does.
// Other entries of our own: SceneManager.RegisterSceneBuilder, Resources.Register, Input.SetKey and its kin.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal enum Phase { None, Fixed, Update, EndOfFrame }
        internal sealed class InvokeEntry { internal string method; internal double due; internal float repeat; }

        internal static Phase phase;
        internal static int fixedSteps;
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, double due)> destroyQueue = new List<(Object, double)>();
        static double time, unscaledTime, fixedTime;
        internal static double Now => time;

        /// <summary>Raised after each fixed step's FixedUpdate calls (the place of the physics simulation).</summary>
        public static event Action PhysicsStep;
        /// <summary>Raised each frame after Update, Invoke and the coroutines.</summary>
        public static event Action AfterUpdate;
        /// <summary>Raised each frame after LateUpdate.</summary>
        public static event Action AfterLateUpdate;
        /// <summary>Set once Application.Quit was called.</summary>
        public static bool QuitRequested { get; internal set; }

        public static void Step(float deltaTime)
        {
            if (deltaTime < 0) throw new ArgumentOutOfRangeException(nameof(deltaTime));
            unscaledTime += deltaTime;
            time += deltaTime * Time.timeScale;
            Time.unscaledDeltaTime = deltaTime;
            Time.unscaledTime = (float)unscaledTime;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time = (float)time;
            Time.frameCount++;

            SceneManager.ProcessPendingLoads();
            Networking.UnityWebRequest.PollAll();
            RunStarts();

            float fdt = Time.fixedDeltaTime;
            if (fdt > 0)
                while (fixedTime + fdt <= time + 1e-6)
                {
                    fixedTime += fdt;
                    Time.fixedTime = (float)fixedTime;
                    Time.inFixedTimeStep = true;
                    var frameDelta = Time.deltaTime;
                    Time.deltaTime = fdt;
                    phase = Phase.Fixed;
                    ForEachRunning(mb => mb.fixedUpdate);
                    if (Physics2D.autoSimulation) Physics2D.Simulate(fdt);
                    Safe(PhysicsStep);
                    fixedSteps++;
                    TickCoroutines(Phase.Fixed);
                    Time.deltaTime = frameDelta;
                    Time.inFixedTimeStep = false;
                    RunStarts();
                }

            phase = Phase.Update;
            ForEachRunning(mb => mb.update);
            RunInvokes();
            TickCoroutines(Phase.Update);
            Safe(AfterUpdate);
            ForEachRunning(mb => mb.lateUpdate);
            Safe(AfterLateUpdate);
            phase = Phase.EndOfFrame;
            TickCoroutines(Phase.EndOfFrame);
            RunDueDestroys();
            phase = Phase.None;
            if (QuitRequested && !ended) EndSession();
            Input.EndFrame();

            behaviours.RemoveAll(b => b.destroyed || b.ended);
            coroutines.RemoveAll(c => c.done);
            GameObject.Compact();
        }

        /// <summary>Plays frames of deltaTime until the given number of seconds (real time) has passed.</summary>
        public static void Run(float seconds, float deltaTime = 1f / 60f)
        {
            for (float t = 0; t < seconds - 1e-6f; t += deltaTime) Step(Math.Min(deltaTime, seconds - t));
        }

        static bool ended;
        static IEnumerable<GameObject> LoadedRoots() => GameObject.All().Where(g => g.transform.parent == null && g.scene.isLoaded);

        /// <summary>The end of the program, as the engine's quit: every object of the loaded scenes is destroyed
        /// (DontDestroyOnLoad ones included) and PlayerPrefs are written.</summary>
        internal static void EndSession()
        {
            ended = true;
            DestroyRoots(LoadedRoots);
            PlayerPrefs.Save();
        }

        public static void Reset()
        {
            DestroyRoots(LoadedRoots);
            destroyQueue.Clear();
            foreach (var c in coroutines) c.done = true;
            coroutines.Clear();
            behaviours.Clear();
            GameObject.Compact();
            GameObject.ForgetPrefabs();
            time = unscaledTime = fixedTime = 0;
            fixedSteps = 0;
            phase = Phase.None;
            Time.ResetClock();
            Input.ResetState();
            SceneManager.ResetScenes();
            PlayerPrefs.Unload();
            QuitRequested = ended = false;
        }

        /// <summary>Destroys the root objects the query finds, and again those an OnDestroy made (singletons), up to five rounds.</summary>
        internal static void DestroyRoots(Func<IEnumerable<GameObject>> query)
        {
            for (int round = 0; round < 5; round++)
            {
                var roots = query().ToList();
                if (roots.Count == 0) break;
                foreach (var go in roots) Object.DestroyImmediate(go);
            }
        }

        public static GameObject CreatePrefab(string name) => new GameObject(name, SceneData.Assets, false);

        public static GameObject MakePrefab(GameObject root)
        {
            root.transform.SetParent(null, true);
            root.MoveToScene(SceneData.Assets);
            return root;
        }

        public static void SetApplicationPaused(bool paused) => Broadcast("OnApplicationPause", paused);
        internal static void Broadcast(string message, object arg)
        {
            foreach (var mb in behaviours.ToArray())
                if (!mb.destroyed && !mb.ended && mb.gameObject.IsLive) CallWith(mb, message, arg);
        }

        // ---- Registration and frame phases

        internal static void Register(MonoBehaviour mb)
        {
            int order = ExecutionOrder(mb.GetType());
            int i = behaviours.Count;
            while (i > 0 && ExecutionOrder(behaviours[i - 1].GetType()) > order) i--;
            behaviours.Insert(i, mb);
        }

        static readonly Dictionary<Type, int> orders = new Dictionary<Type, int>();
        static int ExecutionOrder(Type t)
        {
            if (!orders.TryGetValue(t, out var o))
                orders[t] = o = (t.GetCustomAttributes(typeof(DefaultExecutionOrder), true).FirstOrDefault() as DefaultExecutionOrder)?.order ?? 0;
            return o;
        }

        static bool Running(MonoBehaviour mb) => !mb.destroyed && !mb.ended && mb.enableNotified;

        static void RunStarts()
        {
            for (int i = 0; i < behaviours.Count; i++)
            {
                var mb = behaviours[i];
                if (mb.started || !Running(mb)) continue;
                mb.started = true;
                Call(mb, "Start");
            }
        }

        static void ForEachRunning(Func<MonoBehaviour, Action> message)
        {
            int n = behaviours.Count;
            for (int i = 0; i < n; i++)
            {
                var mb = behaviours[i];
                if (!mb.started || !Running(mb)) continue;
                var a = message(mb);
                if (a == null) continue;
                try { a(); } catch (Exception e) { Debug.LogException(e, mb); }
            }
        }

        static void RunInvokes()
        {
            int n = behaviours.Count;
            for (int i = 0; i < n; i++)
            {
                var mb = behaviours[i];
                if (mb.invokes.Count == 0 || mb.destroyed || mb.ended || !mb.gameObject.activeInHierarchy) continue;
                foreach (var e in mb.invokes.ToArray())
                {
                    if (e.due > time + 1e-6 || !mb.invokes.Contains(e)) continue;
                    if (e.repeat >= 0) e.due += Math.Max(e.repeat, 1e-4); else mb.invokes.Remove(e);
                    Call(mb, e.method);
                }
            }
        }

        static void TickCoroutines(Phase p)
        {
            int n = coroutines.Count;
            for (int i = 0; i < n; i++)
            {
                var c = coroutines[i];
                if (!c.done && !c.owner.destroyed) c.Tick(p);
            }
        }

        static void Safe(Action a)
        {
            if (a == null) return;
            try { a(); } catch (Exception e) { Debug.LogException(e); }
        }

        internal static void ScheduleDestroy(Object obj, float delay) => destroyQueue.Add((obj, time + Math.Max(0, delay)));

        static void RunDueDestroys()
        {
            for (int round = 0; round < 100; round++)
            {
                var due = destroyQueue.Where(d => d.due <= time + 1e-6).ToList();
                if (due.Count == 0) return;
                destroyQueue.RemoveAll(d => d.due <= time + 1e-6);
                foreach (var d in due) Object.DestroyImmediate(d.obj);
            }
        }

        // ---- Messages by reflection

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>The instance method of that name declared in the type or a base class (any visibility), with
        /// argCount parameters (or, for -1, zero or one).</summary>
        internal static MethodInfo FindMethod(Type type, string name, int argCount = -1)
        {
            var key = (type, name, argCount);
            if (methods.TryGetValue(key, out var found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
            {
                var candidates = t.GetMethods(flags).Where(m => m.Name == name && !m.IsGenericMethodDefinition);
                found = argCount >= 0 ? candidates.FirstOrDefault(m => m.GetParameters().Length == argCount)
                                      : candidates.OrderBy(m => m.GetParameters().Length).FirstOrDefault(m => m.GetParameters().Length <= 1);
                if (found != null) break;
            }
            return methods[key] = found;
        }

        internal static Action Message(object target, string name)
        {
            var m = FindMethod(target.GetType(), name, 0);
            if (m == null) return null;
            if (m.ReturnType == typeof(void)) return (Action)Delegate.CreateDelegate(typeof(Action), target, m);
            return () => m.Invoke(target, null);
        }

        /// <summary>Calls a message on the target if it has one (a returned IEnumerator is started as a coroutine);
        /// exceptions are logged as Unity does. True if the target has the method.</summary>
        internal static bool Call(object target, string name) => Invoke(target, FindMethod(target.GetType(), name, 0), null);

        /// <summary>Like Call, for a method with no parameter or one (which gets arg).</summary>
        internal static bool CallWith(object target, string name, object arg) => Invoke(target, FindMethod(target.GetType(), name), arg);

        static bool Invoke(object target, MethodInfo m, object arg)
        {
            if (m == null) return false;
            try
            {
                var result = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (result is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, target as Object); }
            catch (ArgumentException e) { Debug.LogException(e, target as Object); }
            return true;
        }
    }
}
