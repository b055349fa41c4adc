// Stand-in for Unity's job system (Unity.Jobs, UnityEngine.Jobs, Unity.Collections, Unity.Burst): native containers
// are plain managed storage that copies of the struct share, and scheduling a job runs it at once on the calling thread,
// so a JobHandle is always complete.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Unity.Burst
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Assembly)]
    public class BurstCompileAttribute : Attribute { }
}

namespace Unity.Collections
{
    public enum Allocator { Invalid = 0, None = 1, Temp = 2, TempJob = 3, Persistent = 4 }
    public enum NativeArrayOptions { UninitializedMemory = 0, ClearMemory = 1 }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter)] public sealed class ReadOnlyAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class WriteOnlyAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class DeallocateOnJobCompletionAttribute : Attribute { }

    public struct NativeArray<T> : IDisposable, IEnumerable<T>, IEquatable<NativeArray<T>> where T : struct
    {
        T[] items;

        /// <summary>
        /// Both allocator and options are ignored: the array always starts zeroed, even with
        /// UninitializedMemory.
        /// </summary>
        public NativeArray(int length, Allocator allocator, NativeArrayOptions options = NativeArrayOptions.ClearMemory) { items = new T[length]; }
        public NativeArray(T[] array, Allocator allocator) { items = (T[])array.Clone(); }
        public NativeArray(NativeArray<T> array, Allocator allocator) { items = array.ToArray(); }

        public int Length => items.Length;
        public bool IsCreated => items != null;
        public T this[int index] { get => items[index]; set => items[index] = value; }

        public void Dispose() => items = null;
        public T[] ToArray() => (T[])items.Clone();
        /// <summary>
        /// These copies move exactly this array's length, so a longer source or destination is only
        /// partly used, where Unity throws when the lengths differ.
        /// </summary>
        public void CopyFrom(T[] array) => Array.Copy(array, items, items.Length);
        public void CopyFrom(NativeArray<T> array) => Array.Copy(array.items, items, items.Length);
        public void CopyTo(T[] array) => Array.Copy(items, array, items.Length);

        public IEnumerator<T> GetEnumerator() => ((IEnumerable<T>)items).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public bool Equals(NativeArray<T> other) => ReferenceEquals(items, other.items);
        public override bool Equals(object o) => o is NativeArray<T> a && Equals(a);
        public override int GetHashCode() => items == null ? 0 : items.GetHashCode();
        public static bool operator ==(NativeArray<T> a, NativeArray<T> b) => a.Equals(b);
        public static bool operator !=(NativeArray<T> a, NativeArray<T> b) => !a.Equals(b);
    }

    public struct NativeMultiHashMapIterator<TKey> where TKey : struct
    {
        internal TKey key;
        internal int index;
    }

    // A key maps to a list of values; the iterator walks them in insertion order.
    public struct NativeMultiHashMap<TKey, TValue> : IDisposable where TKey : struct, IEquatable<TKey> where TValue : struct
    {
        Dictionary<TKey, List<TValue>> map;

        /// <summary>
        /// capacity and allocator are ignored and the map always grows, while Unity's concurrent
        /// writer fails once capacity is used.
        /// </summary>
        public NativeMultiHashMap(int capacity, Allocator allocator) { map = new Dictionary<TKey, List<TValue>>(); }

        public bool IsCreated => map != null;
        public int Count() { var n = 0; foreach (var l in map.Values) n += l.Count; return n; }
        public void Clear() => map.Clear();
        public void Dispose() => map = null;

        public void Add(TKey key, TValue item)
        {
            lock (map)
            {
                if (!map.TryGetValue(key, out var list)) map[key] = list = new List<TValue>();
                list.Add(item);
            }
        }

        public void Remove(TKey key) => map.Remove(key);

        public bool TryGetFirstValue(TKey key, out TValue item, out NativeMultiHashMapIterator<TKey> it)
        {
            it = new NativeMultiHashMapIterator<TKey> { key = key, index = 0 };
            return TryGetNextValue(out item, ref it);
        }

        public bool TryGetNextValue(out TValue item, ref NativeMultiHashMapIterator<TKey> it)
        {
            if (map.TryGetValue(it.key, out var list) && it.index < list.Count) { item = list[it.index++]; return true; }
            item = default;
            return false;
        }

        public Concurrent ToConcurrent() => new Concurrent { owner = this };

        public struct Concurrent
        {
            internal NativeMultiHashMap<TKey, TValue> owner;
            public void Add(TKey key, TValue item) => owner.Add(key, item);
        }
    }
}

namespace Unity.Jobs
{
    public struct JobHandle
    {
        public bool IsCompleted => true;
        public void Complete() { }
        public static void ScheduleBatchedJobs() { }
        public static JobHandle CombineDependencies(JobHandle a, JobHandle b) => default;
        public static JobHandle CombineDependencies(JobHandle a, JobHandle b, JobHandle c) => default;
    }

    public interface IJob { void Execute(); }
    public interface IJobParallelFor { void Execute(int index); }

    public static class IJobExtensions
    {
        public static JobHandle Schedule<T>(this T jobData, JobHandle dependsOn = default) where T : struct, IJob { jobData.Execute(); return default; }
        public static void Run<T>(this T jobData) where T : struct, IJob => jobData.Execute();
    }

    public static class IJobParallelForExtensions
    {
        public static JobHandle Schedule<T>(this T jobData, int arrayLength, int innerloopBatchCount, JobHandle dependsOn = default) where T : struct, IJobParallelFor
        {
            // innerloopBatchCount and dependsOn are ignored: indices run in order on the calling
            // thread, where Unity spreads batches over worker threads in no set order.
            for (var i = 0; i < arrayLength; i++) jobData.Execute(i);
            return default;
        }

        public static void Run<T>(this T jobData, int arrayLength) where T : struct, IJobParallelFor { for (var i = 0; i < arrayLength; i++) jobData.Execute(i); }
    }
}

namespace UnityEngine.Jobs
{
    using Unity.Jobs;

    // Reads and writes the world position, rotation and local values of the Transform it stands for.
    public struct TransformAccess
    {
        readonly Transform t;
        internal TransformAccess(Transform t) { this.t = t; }

        public Vector3 position { get => t.position; set => t.position = value; }
        public Quaternion rotation { get => t.rotation; set => t.rotation = value; }
        public Vector3 localPosition { get => t.localPosition; set => t.localPosition = value; }
        public Quaternion localRotation { get => t.localRotation; set => t.localRotation = value; }
        public Vector3 localScale { get => t.localScale; set => t.localScale = value; }
    }

    public struct TransformAccessArray : IDisposable
    {
        List<Transform> transforms;

        public TransformAccessArray(int capacity, int desiredJobCount = -1) { transforms = new List<Transform>(capacity); }
        public TransformAccessArray(Transform[] transforms, int desiredJobCount = -1) { this.transforms = new List<Transform>(transforms); }

        public bool isCreated => transforms != null;
        public int length => transforms.Count;
        public int capacity { get => transforms.Capacity; set => transforms.Capacity = value; }
        public Transform this[int index] { get => transforms[index]; set => transforms[index] = value; }

        public void Add(Transform t) => transforms.Add(t);
        public void RemoveAtSwapBack(int index) { transforms[index] = transforms[transforms.Count - 1]; transforms.RemoveAt(transforms.Count - 1); }
        public void SetTransforms(Transform[] newTransforms) { transforms.Clear(); transforms.AddRange(newTransforms); }
        public void Dispose() => transforms = null;
    }

    public interface IJobParallelForTransform { void Execute(int index, TransformAccess transform); }

    public static class IJobParallelForTransformExtensions
    {
        /// <summary>
        /// dependsOn is ignored; the job runs at once through Run, on the calling thread.
        /// </summary>
        public static JobHandle Schedule<T>(this T jobData, TransformAccessArray transforms, JobHandle dependsOn = default) where T : struct, IJobParallelForTransform
        {
            Run(jobData, transforms);
            return default;
        }

        // Destroyed transforms are skipped, as Unity skips them.
        public static void Run<T>(this T jobData, TransformAccessArray transforms) where T : struct, IJobParallelForTransform
        {
            for (var i = 0; i < transforms.length; i++)
                if (transforms[i] != null) jobData.Execute(i, new TransformAccess(transforms[i]));
        }
    }
}
