// Stand-in for UnityEngine.Object: the base of every engine object, with Unity's null semantics
// (a destroyed object compares equal to null), names, instance ids, Instantiate, Destroy and FindObject(s)OfType.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public partial class Object
    {
        /// <summary>
        /// Ids count up from 1 for every object made here, while Unity gives objects created at
        /// runtime negative ids.
        /// </summary>
        static int nextInstanceId = 1;
        int instanceId = nextInstanceId++;
        internal bool destroyed;

        string nameField;

        /// <summary>The object's name; a component's name is its GameObject's.</summary>
        public string name
        {
            get => this is Component c && c.attachedTo != null ? c.attachedTo.nameField : nameField;
            set { if (this is Component c && c.attachedTo != null) c.attachedTo.nameField = value; else nameField = value; }
        }
        public HideFlags hideFlags { get; set; }

        public int GetInstanceID() => instanceId;
        public override int GetHashCode() => instanceId;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !IsAlive(this);
        public override string ToString() => $"{name} ({GetType().FullName})";

        static bool IsAlive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aAlive = IsAlive(a), bAlive = IsAlive(b);
            if (!aAlive && !bAlive) return true;
            if (!aAlive || !bAlive) return false;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => IsAlive(o);

        internal Object ShallowCopy()
        {
            var copy = (Object)MemberwiseClone();
            copy.instanceId = nextInstanceId++;
            return copy;
        }

        // ---- Instantiate: the clone's serialized fields are copied and references inside the source hierarchy remapped.
        public static Object Instantiate(Object original) => Cloner.Clone(original, null, false, null, null);
        public static Object Instantiate(Object original, Transform parent) => Cloner.Clone(original, parent, false, null, null);
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Cloner.Clone(original, parent, instantiateInWorldSpace, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Clone(original, null, true, position, rotation);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Cloner.Clone(original, parent, true, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Instantiate((Object)original, parent, worldPositionStays);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Instantiate((Object)original, position, rotation, parent);

        // ---- Destroy: at the end of the frame (after the delay, in scaled time); DestroyImmediate at once.
        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (!IsAlive(obj)) return;
            EngineLoop.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj) => DestroyImmediate(obj, false);
        /// <summary>
        /// allowDestroyingAssets is ignored here, so any object is destroyed; Unity refuses to
        /// destroy an asset and logs an error unless it is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (!IsAlive(obj)) return;
            switch (obj)
            {
                case GameObject go: go.DestroyNow(); break;
                case Transform t: Debug.LogError("Can't destroy Transform component of '" + t.name + "'."); break;
                case Component c: c.DestroyNow(); break;
                case ScriptableObject so: so.DestroyNow(); break;
                default: obj.destroyed = true; break;
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            go.transform.root.gameObject.MoveToScene(SceneManager.DontDestroyScene);
        }

        // ---- Finding: objects of loaded scenes and of the scene being built (active ones only unless includeInactive), and
        // loaded ScriptableObjects.
        internal static IEnumerable<Object> FindAll(Type type, bool includeInactive, bool includeAssets)
        {
            bool componentType = typeof(Component).IsAssignableFrom(type) || type.IsInterface;
            foreach (var go in GameObject.All())
            {
                if (!includeAssets && !SceneManager.IsFindable(go.transform.root.gameObject.sceneField)) continue;
                if (!includeInactive && !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                if (!componentType) continue;
                foreach (var c in go.components)
                    if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAssignableFrom(typeof(ScriptableObject)) || type.IsInterface)
                foreach (var so in ScriptableObject.All())
                    if (type.IsInstanceOfType(so)) yield return so;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectOfType<T>(false);
        public static T FindObjectOfType<T>(bool includeInactive) where T : Object => (T)FindAll(typeof(T), includeInactive, false).FirstOrDefault();
        public static Object FindObjectOfType(Type type) => FindAll(type, false, false).FirstOrDefault();
        public static Object FindObjectOfType(Type type, bool includeInactive) => FindAll(type, includeInactive, false).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType<T>(false);
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object => FindAll(typeof(T), includeInactive, false).Cast<T>().ToArray();
        public static Object[] FindObjectsOfType(Type type) => FindAll(type, false, false).ToArray();
        public static Object[] FindObjectsOfType(Type type, bool includeInactive) => FindAll(type, includeInactive, false).ToArray();
    }

    [Flags]
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }
}
