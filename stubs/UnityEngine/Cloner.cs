// Stand-in for the engine's Instantiate machinery: copies a GameObject hierarchy (or a component's, a ScriptableObject,
// or another engine object) the way Unity's serializer does. For the game's types: public and [SerializeField]
// non-public instance fields ([NonSerialized] and readonly ones are left alone); values of [Serializable] classes and
// structs, lists, arrays and dictionaries are deep-copied; references to objects inside the copied hierarchy point at
// their copies. For the stand-ins' own types (engine and plug-in components) every field is copied the same way, except
// that values of their non-[Serializable] classes are shared rather than copied.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly object Skip = new object();
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            switch (original)
            {
                case GameObject go:
                    return CloneHierarchy(go, parent, worldSpace, position, rotation, map);
                case Component c:
                    CloneHierarchy(c.gameObject, parent, worldSpace, position, rotation, map);
                    return (Object)map[c];
                case ScriptableObject so:
                    var copy = (ScriptableObject)New(so.GetType());
                    copy.name = so.name + "(Clone)";
                    map[so] = copy;
                    CopyFields(so, copy, map, 0);
                    copy.Wake();
                    return copy;
                default:
                    var shallow = original.ShallowCopy();
                    shallow.name = original.name + "(Clone)";
                    return shallow;
            }
        }

        static GameObject CloneHierarchy(GameObject src, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation, Dictionary<object, object> map)
        {
            var pairs = new List<(Component src, Component copy)>();
            var root = Create(src, null, map, pairs);
            root.name = src.name + "(Clone)";
            foreach (var (s, c) in pairs) CopyFields(s, c, map, 0);

            var t = root.transform;
            root.sceneField = parent != null ? parent.root.gameObject.sceneField : SceneManager.CreationScene;
            if (parent != null) { t.parentField = parent; parent.children.Add(t); }
            if (position.HasValue) { t.position = position.Value; t.rotation = rotation.Value; }
            else if (parent != null && worldSpace)
            {
                t.position = src.transform.position; t.rotation = src.transform.rotation;
                var ls = src.transform.lossyScale; var ps = parent.lossyScale;
                t.localScale = new Vector3(ps.x == 0 ? 0 : ls.x / ps.x, ps.y == 0 ? 0 : ls.y / ps.y, ps.z == 0 ? 0 : ls.z / ps.z);
            }
            root.SyncHierarchy();
            return root;
        }

        static GameObject Create(GameObject src, Transform cloneParent, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var g = new GameObject(src.name, SceneData.Assets, src.transform is RectTransform);
            g.SetActiveRaw(src.activeSelf);
            g.tag = src.tag; g.layer = src.layer; g.isStatic = src.isStatic; g.hideFlags = src.hideFlags;
            map[src] = g;
            var st = src.transform; var gt = g.transform;
            map[st] = gt;
            gt.localPosition = st.localPosition; gt.localRotation = st.localRotation; gt.localScale = st.localScale;
            if (st is RectTransform srt) ((RectTransform)gt).CopyRectFrom(srt);
            if (cloneParent != null) { gt.parentField = cloneParent; cloneParent.children.Add(gt); }
            foreach (var c in src.components.Skip(1).ToArray())
            {
                if (c.destroyed) continue;
                var cc = (Component)New(c.GetType());
                g.AddComponentInternal(cc);
                if (c is Behaviour b) ((Behaviour)cc).SetEnabledRaw(b.enabled);
                map[c] = cc;
                pairs.Add((c, cc));
            }
            foreach (var child in st.children.ToArray())
                if (!child.gameObject.destroyed) Create(child.gameObject, gt, map, pairs);
            return g;
        }

        static object New(Type t) => t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
            ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);

        static bool IsSystem(Type t)
        {
            var n = t.Assembly.GetName().Name;
            return t.Assembly == typeof(object).Assembly || n.StartsWith("System") || n.StartsWith("Microsoft") || n == "netstandard" || n.StartsWith("Newtonsoft");
        }

        /// <summary>The game's own assemblies (and the host's and tests'), whose types follow Unity's serialization rules.</summary>
        static bool IsGame(Type t)
        {
            var n = t.Assembly.GetName().Name;
            return n.StartsWith("Game") || n.StartsWith("Host") || n.Contains("Test");
        }

        static bool StopAt(Type t) => t == null || t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
                                      || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || t == typeof(ValueType) || t == typeof(Transform);

        internal static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            for (var t = src.GetType(); !StopAt(t); t = t.BaseType)
            {
                bool game = IsGame(t);
                foreach (var f in t.GetFields(Fields))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    bool reference = f.IsDefined(typeof(SerializeReference), true);
                    if (game && (f.IsInitOnly || !(f.IsPublic || reference || f.IsDefined(typeof(SerializeField), true)))) continue;
                    var v = CloneValue(f.GetValue(src), map, depth, reference);
                    if (v != Skip) f.SetValue(dst, v);
                }
            }
        }

        static object CloneValue(object v, Dictionary<object, object> map, int depth, bool serializeReference = false)
        {
            // A null value stays null here, whereas Unity's serializer gives a null field of a
            // [Serializable] class without [SerializeReference] a new default instance when it
            // copies.
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return v;
            // Delegates are copied here, with targets inside the cloned hierarchy pointed at their
            // copies. Unity's serializer does not serialize delegates, so an instantiated Unity
            // object keeps the value its constructor gives.
            if (v is Delegate d) return RemapDelegate(d, map);
            if (t.IsValueType)
            {
                if (t.Assembly == typeof(Object).Assembly || IsSystem(t)) return v;
                var boxed = RuntimeHelpers.GetUninitializedObject(t);
                for (var bt = t; bt != null && bt != typeof(ValueType); bt = bt.BaseType)
                    foreach (var f in bt.GetFields(Fields)) { var fv = CloneValue(f.GetValue(v), map, depth + 1); f.SetValue(boxed, fv == Skip ? f.GetValue(v) : fv); }
                return boxed;
            }
            if (map.TryGetValue(v, out var seen)) return seen;
            // Past depth ten, this stub shares the original object with the copy. Unity's
            // serializer instead stops at its depth limit of ten and does not copy deeper values.
            if (depth > 10) return v;
            if (v is Array arr)
            {
                // This stub gives multidimensional arrays a shallow copy. Unity's serializer does
                // not serialize them, so a Unity copy keeps the value its constructor gives.
                if (arr.Rank != 1) return arr.Clone();
                var copy = Array.CreateInstance(t.GetElementType(), arr.Length);
                map[v] = copy;
                for (int i = 0; i < arr.Length; i++) { var e = CloneValue(arr.GetValue(i), map, depth + 1); copy.SetValue(e == Skip ? null : e, i); }
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                map[v] = list;
                foreach (var e in (IList)v) { var c = CloneValue(e, map, depth + 1); list.Add(c == Skip ? null : c); }
                return list;
            }
            // This stub deep-copies dictionaries entry by entry. Unity's serializer does not
            // serialize dictionaries, so a Unity copy keeps whatever its field initializer or
            // constructor gives.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                var dict = (IDictionary)Activator.CreateInstance(t);
                map[v] = dict;
                foreach (DictionaryEntry e in (IDictionary)v) dict[CloneValue(e.Key, map, depth + 1)] = CloneValue(e.Value, map, depth + 1);
                return dict;
            }
            if (IsSystem(t)) return v;
            if (!t.IsDefined(typeof(SerializableAttribute), false) && !serializeReference) return IsGame(t) ? Skip : v;
            var obj = New(t);
            map[v] = obj;
            CopyFields(v, obj, map, depth + 1);
            return obj;
        }

        static Delegate RemapDelegate(Delegate d, Dictionary<object, object> map)
        {
            var parts = d.GetInvocationList();
            if (!parts.Any(p => p.Target != null && map.ContainsKey(p.Target))) return d;
            return Delegate.Combine(parts.Select(p => p.Target != null && map.TryGetValue(p.Target, out var nt)
                ? Delegate.CreateDelegate(p.GetType(), nt, p.Method) : p).ToArray());
        }
    }
}
