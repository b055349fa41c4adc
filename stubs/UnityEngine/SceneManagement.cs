// Stand-in for UnityEngine.SceneManagement (SceneManager, Scene, LoadSceneMode). A scene's content comes from a
// builder that the host registers: SceneManager.RegisterSceneBuilder(name, builder) is our own entry (not Unity's).
// LoadScene/LoadSceneAsync take effect at the start of the next EngineLoop.Step: a Single load destroys the objects of
// the loaded scenes (not DontDestroyOnLoad ones), makes the new scene active, runs its builder, then wakes the objects
// the builder made (Awake/OnEnable after all of them exist and their fields are set, as for a deserialized scene) and
// raises sceneLoaded. While the builder runs, FindObjectOfType and GameObject.Find already see the objects it made.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }
    public enum UnloadSceneOptions { None = 0, UnloadAllEmbeddedSceneObjects = 1 }

    internal sealed class SceneData
    {
        static int nextHandle = 1;
        internal static readonly SceneData Assets = new SceneData("", -1) { handle = 0 };
        internal int handle = nextHandle++;
        internal readonly string name;
        internal readonly int buildIndex;
        internal bool loaded;
        internal SceneData(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
    }

    public struct Scene : IEquatable<Scene>
    {
        readonly SceneData data;
        internal Scene(SceneData data) { this.data = data; }

        public int handle => data?.handle ?? 0;
        public string name => data?.name;
        /// <summary>
        /// Always under Assets/Scenes, built from the name, where Unity gives the real path of the
        /// scene asset.
        /// </summary>
        public string path => data == null || data.handle == 0 ? "" : "Assets/Scenes/" + data.name + ".unity";
        public int buildIndex => data?.buildIndex ?? -1;
        public bool isLoaded => data != null && data.loaded;
        public bool isDirty => false;
        public bool IsValid() => data != null && data.handle != 0;
        public int rootCount => GetRootGameObjects().Length;

        public GameObject[] GetRootGameObjects()
        {
            var d = data;
            return d == null ? new GameObject[0] : GameObject.All().Where(g => g.transform.parent == null && g.sceneField == d).ToArray();
        }

        public void GetRootGameObjects(List<GameObject> roots) { roots.Clear(); roots.AddRange(GetRootGameObjects()); }

        public bool Equals(Scene other) => handle == other.handle;
        public override bool Equals(object obj) => obj is Scene s && Equals(s);
        public override int GetHashCode() => handle;
        public static bool operator ==(Scene a, Scene b) => a.handle == b.handle;
        public static bool operator !=(Scene a, Scene b) => a.handle != b.handle;
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, (Action build, int index)> builders = new Dictionary<string, (Action, int)>();
        static readonly List<SceneData> scenes = new List<SceneData>();
        static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> pending = new List<(string, LoadSceneMode, AsyncOperation)>();
        static SceneData active, building;
        internal static readonly SceneData DontDestroyScene = new SceneData("DontDestroyOnLoad", -1) { loaded = true };
        internal static float levelLoadTime;

        static SceneManager() => ResetScenes();

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        /// <summary>Our own entry: registers the builder that creates the content of the named scene when it is loaded.
        /// The scene's build index is buildIndex, or the order of registration when that is -1.</summary>
        public static void RegisterSceneBuilder(string name, Action builder, int buildIndex = -1)
        {
            builders[name] = (builder, buildIndex >= 0 ? buildIndex : builders.TryGetValue(name, out var old) ? old.index : builders.Count);
        }

        /// <summary>The scene new GameObjects go to: the scene being built, else the active scene.</summary>
        internal static SceneData CreationScene => building ?? active;
        internal static bool IsBuilding => building != null;
        internal static bool IsFindable(SceneData d) => d != null && (d.loaded || d == building);

        public static int sceneCount => scenes.Count;
        public static int sceneCountInBuildSettings => builders.Count;
        public static Scene GetActiveScene() => new Scene(active);
        public static Scene GetSceneAt(int index) => new Scene(scenes[index]);
        /// <summary>
        /// Matches the name only, where Unity also accepts the scene's path.
        /// </summary>
        public static Scene GetSceneByName(string name) => new Scene(scenes.FirstOrDefault(s => s.name == name));
        public static Scene GetSceneByBuildIndex(int index) => new Scene(scenes.FirstOrDefault(s => s.buildIndex == index));

        public static bool SetActiveScene(Scene scene)
        {
            var d = scenes.FirstOrDefault(s => s.handle == scene.handle);
            if (d == null) return false;
            var old = active;
            active = d;
            activeSceneChanged?.Invoke(new Scene(old), scene);
            return true;
        }

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => pending.Add((sceneName, mode, null));
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => LoadScene(NameOf(sceneBuildIndex), mode);
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => LoadSceneAsync(NameOf(sceneBuildIndex), mode);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            pending.Add((sceneName, mode, op));
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) => UnloadSceneAsync(GetSceneByName(sceneName));
        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) => UnloadSceneAsync(GetSceneByBuildIndex(sceneBuildIndex));

        /// <summary>
        /// Unloads at once and returns a completed operation, even for the last loaded scene, which
        /// can leave active null; Unity unloads over later frames and does not allow unloading the
        /// only loaded scene.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            var d = scenes.FirstOrDefault(s => s.handle == scene.handle);
            if (d == null) return null;
            Unload(d);
            if (active == d) active = scenes.FirstOrDefault();
            var op = new AsyncOperation();
            op.Complete();
            return op;
        }

        static string NameOf(int buildIndex) => builders.FirstOrDefault(b => b.Value.index == buildIndex).Key ?? "#" + buildIndex;

        static void Unload(SceneData d)
        {
            // Objects an OnDestroy makes in the closing scene are not left behind: they are ended too, as the engine does.
            EngineLoop.DestroyRoots(() => new Scene(d).GetRootGameObjects());
            d.loaded = false;
            scenes.Remove(d);
            sceneUnloaded?.Invoke(new Scene(d));
        }

        internal static void ProcessPendingLoads()
        {
            if (pending.Count == 0) return;
            var now = pending.ToList();
            pending.Clear();
            foreach (var (name, mode, op) in now) Load(name, mode, op);
        }

        static void Load(string name, LoadSceneMode mode, AsyncOperation op)
        {
            if (name == null || !builders.TryGetValue(name, out var entry))
            {
                Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings (no builder registered).");
                return;
            }
            if (mode == LoadSceneMode.Single)
                foreach (var s in scenes.ToList()) Unload(s);
            var data = new SceneData(name, entry.index);
            scenes.Add(data);
            var oldActive = active;
            if (mode == LoadSceneMode.Single || active == null) active = data;
            building = data;
            try { entry.build(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { building = null; }
            data.loaded = true;
            ScriptableObject.WakeWaiting();
            levelLoadTime = Time.time;
            foreach (var root in new Scene(data).GetRootGameObjects()) root.SyncHierarchy();
            if (active != oldActive) activeSceneChanged?.Invoke(new Scene(oldActive), new Scene(active));
            sceneLoaded?.Invoke(new Scene(data), mode);
            op?.Complete();
        }

        internal static void ResetScenes()
        {
            pending.Clear();
            scenes.Clear();
            sceneLoaded = null; sceneUnloaded = null; activeSceneChanged = null;
            active = new SceneData("Untitled", -1) { loaded = true };
            scenes.Add(active);
            building = null;
            levelLoadTime = 0;
        }
    }
}
