// Stand-in for UnityEngine.Resources (and TextAsset). The assets come from the host: Resources.Register(path, obj) is
// our own entry (not Unity's). A GameObject registered from a scene becomes a prefab (see EngineLoop.MakePrefab).
// Load returns what was registered under that path (without extension); LoadAll what lies under a folder path;
// FindObjectsOfTypeAll every object of a type: scene objects (inactive too), prefabs, ScriptableObjects, registered assets.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly List<(string path, Object obj)> registered = new List<(string, Object)>();

        static string Normalize(string path)
        {
            path = (path ?? "").Replace('\\', '/').Trim('/');
            var dot = path.LastIndexOf('.');
            return dot > path.LastIndexOf('/') ? path.Substring(0, dot) : path;
        }

        public static void Register(string path, Object obj)
        {
            if (obj is GameObject go && go.transform.parent == null && go.scene.IsValid()) EngineLoop.MakePrefab(go);
            registered.Add((Normalize(path), obj));
        }

        static Object As(Object o, Type type)
        {
            if (o == null) return null;
            if (type.IsInstanceOfType(o)) return o;
            if (o is GameObject go && (typeof(Component).IsAssignableFrom(type) || type.IsInterface)) return go.GetComponent(type);
            return null;
        }

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type systemTypeInstance)
        {
            var p = Normalize(path);
            return registered.Where(r => r.path == p).Select(r => As(r.obj, systemTypeInstance)).FirstOrDefault(o => o != null);
        }

        public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            var p = Normalize(path);
            return registered.Where(r => p == "" || r.path == p || r.path.StartsWith(p + "/"))
                .Select(r => As(r.obj, systemTypeInstance)).Where(o => o != null).ToArray();
        }

        public static ResourceRequest LoadAsync(string path) => LoadAsync(path, typeof(Object));
        public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));

        /// <summary>
        /// Loads at once and returns a request that is already complete, where Unity finishes the
        /// load on later frames.
        /// </summary>
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            var r = new ResourceRequest { asset = Load(path, type) };
            r.Complete();
            return r;
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object => FindObjectsOfTypeAll(typeof(T)).Cast<T>().ToArray();

        public static Object[] FindObjectsOfTypeAll(Type type) =>
            Object.FindAll(type, true, true).Concat(registered.Select(r => r.obj).Where(o => o != null && type.IsInstanceOfType(o))).Distinct().ToArray();

        /// <summary>
        /// Empty body: nothing is released, unlike Unity, which unloads the asset's memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }

        /// <summary>
        /// Frees nothing and completes at once, where Unity unloads the assets that are no longer
        /// referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            op.Complete();
            return op;
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public class TextAsset : Object
    {
        readonly string content;
        public TextAsset() : this("") { }
        public TextAsset(string text) { content = text ?? ""; }
        public string text => content;
        public byte[] bytes => System.Text.Encoding.UTF8.GetBytes(content);
        public override string ToString() => content;
    }
}
