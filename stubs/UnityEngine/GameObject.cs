// Stand-in for UnityEngine.GameObject: a named object in a scene holding a Transform and components, with active state
// and hierarchy activation (Awake/OnEnable/OnDisable run as the object becomes active or inactive in a loaded scene).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed partial class GameObject : Object
    {
        static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal SceneData sceneField;
        bool activeSelfField = true;
        bool dying;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            sceneField = SceneManager.CreationScene;
            all.Add(this);
            AddComponentInternal(new Transform());
            foreach (var t in components) AddComponent(t);
        }

        internal GameObject(string name, SceneData scene, bool rect)
        {
            this.name = name;
            sceneField = scene;
            all.Add(this);
            AddComponentInternal(rect ? new RectTransform() : new Transform());
        }

        internal static IEnumerable<GameObject> All()
        {
            for (int i = 0; i < all.Count; i++)
                if (!all[i].destroyed) yield return all[i];
        }

        internal static void Compact() => all.RemoveAll(g => g.destroyed);

        // Stops finding the prefabs made so far (they stay usable), so that finds do not walk every earlier session's.
        internal static void ForgetPrefabs() => all.RemoveAll(g => g.transform.root.gameObject.sceneField == SceneData.Assets);

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is kept here; Unity throws when a tag not defined in the project is set.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is kept here, where Unity accepts only layers 0 to 31.
        /// </summary>
        public int layer { get; set; }
        public bool isStatic { get; set; }
        public bool activeSelf => activeSelfField;
        public bool activeInHierarchy => activeSelfField && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool CompareTag(string t) => tag == t;
        public Scene scene => new Scene(transform.root.gameObject.sceneField);

        /// <summary>True when the object is active in a loaded scene, so its scripts receive messages.</summary>
        internal bool IsLive => !destroyed && activeInHierarchy && sceneFieldOfRoot.loaded;
        SceneData sceneFieldOfRoot => transform.root.gameObject.sceneField;

        internal void SetActiveRaw(bool value) => activeSelfField = value;

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            activeSelfField = value;
            SyncHierarchy();
        }

        /// <summary>Brings every script under this object in line with its active state (Awake, OnEnable, OnDisable).</summary>
        internal void SyncHierarchy()
        {
            foreach (var go in SelfAndDescendants(true).ToList())
                foreach (var c in go.components.ToArray())
                    if (c is MonoBehaviour mb) mb.Sync();
        }

        internal void MoveToScene(SceneData scene)
        {
            sceneField = scene;
            SyncHierarchy();
        }

        internal void AddComponentInternal(Component c)
        {
            c.attachedTo = this;
            components.Add(c);
        }

        void ReplaceTransform(Transform t)
        {
            var old = transform;
            t.localPosition = old.localPosition; t.localRotation = old.localRotation; t.localScale = old.localScale;
            t.parentField = old.parentField;
            if (old.parentField != null) old.parentField.children[old.parentField.children.IndexOf(old)] = t;
            foreach (var c in old.children) { c.parentField = t; t.children.Add(c); }
            old.destroyed = true;
            components[0] = t;
            t.attachedTo = this;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(transform is RectTransform)) ReplaceTransform(new RectTransform());
                return transform;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            AddComponentInternal(c);
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in req.types)
                    if (t != null && !t.IsAbstract && GetComponent(t) == null) AddComponent(t);
            if (c is MonoBehaviour mb) mb.Sync();
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public Component GetComponent(string type) => components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type);
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
        public T[] GetComponents<T>() => Live(components).OfType<T>().ToArray();
        public Component[] GetComponents(Type type) => Live(components).Where(type.IsInstanceOfType).ToArray();
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(Live(components).OfType<T>()); }

        static IEnumerable<Component> Live(IEnumerable<Component> list) => list.Where(c => !c.destroyed);

        internal IEnumerable<GameObject> SelfAndDescendants(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (var child in transform.children.ToArray())
                foreach (var g in child.gameObject.SelfAndDescendants(includeInactive)) yield return g;
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public Component GetComponentInChildren(Type type, bool includeInactive = false) => SelfAndDescendants(includeInactive).SelectMany(g => Live(g.components)).FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => SelfAndDescendants(includeInactive).SelectMany(g => Live(g.components)).OfType<T>().ToArray();
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive)); }
        public void GetComponentsInChildren<T>(List<T> results) => GetComponentsInChildren(false, results);

        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);
        public T GetComponentInParent<T>(bool includeInactive) => GetComponentsInParent<T>(includeInactive).FirstOrDefault();
        public Component GetComponentInParent(Type type) => GetComponentsInParent<Component>(false).FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponentsInParent<T>() => GetComponentsInParent<T>(false);

        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            var result = new List<T>();
            for (var t = transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy) result.AddRange(Live(t.gameObject.components).OfType<T>());
            return result.ToArray();
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) received |= mb.SendMessageToSelf(methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError($"SendMessage {methodName} has no receiver!");
        }

        /// <summary>
        /// options is ignored: each object gets DontRequireReceiver, so nothing is logged when no
        /// script receives the message, where Unity logs an error under RequireReceiver.
        /// </summary>
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            foreach (var go in SelfAndDescendants(false).ToList()) go.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>
        /// options is ignored here as well, so no error is logged when nothing up the chain
        /// receives the message.
        /// </summary>
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            for (var t = transform; t != null; t = t.parent) t.gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>Finds an active object by name, or by a path such as "Canvas/Panel/Button".</summary>
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            var path = name.TrimStart('/');
            var slash = path.IndexOf('/');
            var first = slash < 0 ? path : path.Substring(0, slash);
            foreach (var go in All())
            {
                if (!SceneManager.IsFindable(go.transform.root.gameObject.sceneField) || !go.activeInHierarchy) continue;
                if (slash < 0) { if (go.name == first) return go; continue; }
                if (go.transform.parent != null || go.name != first) continue;
                var found = go.transform.Find(path.Substring(slash + 1));
                if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
        /// <summary>
        /// An undefined tag gives an empty array here, where Unity throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => All().Where(g => SceneManager.IsFindable(g.transform.root.gameObject.sceneField) && g.activeInHierarchy && g.tag == tag).ToArray();

        internal void DestroyNow()
        {
            if (dying || destroyed) return;
            var tree = SelfAndDescendants(true).ToList();
            foreach (var go in tree) go.dying = true;
            foreach (var go in tree)
                foreach (var c in go.components.ToArray())
                    if (c is MonoBehaviour mb) mb.EndLife(false);
            foreach (var go in tree)
                foreach (var c in go.components.ToArray())
                    if (c is MonoBehaviour mb) mb.EndLife(true);
            var t = transform;
            t.parentField?.children.Remove(t);
            t.parentField = null;
            foreach (var go in tree)
            {
                foreach (var c in go.components) c.destroyed = true;
                go.destroyed = true;
            }
        }
    }
}
