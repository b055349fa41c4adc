// Stand-in for UnityEngine.ScriptableObject: a data asset, made with CreateInstance (or registered with Resources).
// Awake and OnEnable run when it is created (for one created inside a scene builder: once the builder is done, so
// that its fields are set first, as for a loaded asset); OnDisable and OnDestroy when it is destroyed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class ScriptableObject : Object
    {
        static readonly List<WeakReference<ScriptableObject>> all = new List<WeakReference<ScriptableObject>>();
        static readonly List<ScriptableObject> waiting = new List<ScriptableObject>();
        bool awoken;

        public ScriptableObject() { all.Add(new WeakReference<ScriptableObject>(this)); }

        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            so.Wake();
            return so;
        }

        public static ScriptableObject CreateInstance(string className)
        {
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                var t = asm.GetType(className);
                if (t != null && typeof(ScriptableObject).IsAssignableFrom(t)) return CreateInstance(t);
            }
            return null;
        }

        internal void Wake()
        {
            if (SceneManagement.SceneManager.IsBuilding) { waiting.Add(this); return; }
            if (awoken || destroyed) return;
            awoken = true;
            EngineLoop.Call(this, "Awake");
            EngineLoop.Call(this, "OnEnable");
        }

        internal static void WakeWaiting()
        {
            var list = waiting.ToArray();
            waiting.Clear();
            foreach (var so in list) so.Wake();
        }

        internal void DestroyNow()
        {
            if (destroyed) return;
            if (awoken) { EngineLoop.Call(this, "OnDisable"); EngineLoop.Call(this, "OnDestroy"); }
            destroyed = true;
        }

        internal static IEnumerable<ScriptableObject> All()
        {
            all.RemoveAll(w => !w.TryGetTarget(out var so) || so.destroyed);
            foreach (var w in all.ToArray())
                if (w.TryGetTarget(out var so) && !so.destroyed) yield return so;
        }
    }
}
