// Stand-in for DOTween's tween manager and its update component (DG.Tweening.Core.DOTweenComponent): a hidden,
// DontDestroyOnLoad GameObject whose MonoBehaviour advances every tween on the engine's player loop.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    internal static class TweenManager
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent instance;

        internal static void Add(Tween t)
        {
            EnsureInstance();
            tweens.Add(t);
        }

        // The runner is recreated when the engine has destroyed it (Unity null semantics).
        internal static void EnsureInstance()
        {
            if (instance != null) return;
            if (!ReferenceEquals(instance, null)) DropAll(); // the engine was reset: the old tweens went with it
            var go = new GameObject("[DOTween]");
            go.hideFlags = HideFlags.HideInHierarchy;
            Object.DontDestroyOnLoad(go);
            instance = go.AddComponent<DOTweenComponent>();
        }

        internal static void Update(DOTweenComponent caller, UpdateType type, float deltaTime, float unscaledDeltaTime)
        {
            if (caller != instance) return;
            foreach (var t in tweens.ToArray())
            {
                if (!t.active || t.isSequenced || t.updateType != type) continue;
                t.Update((t.isIndependentUpdate ? unscaledDeltaTime : deltaTime) * t.timeScale);
            }
            tweens.RemoveAll(t => !t.active || t.isSequenced);
        }

        // Top-level live tweens (nested ones are controlled through their sequence).
        internal static IEnumerable<Tween> Live()
        {
            foreach (var t in tweens.ToArray())
                if (t.active && !t.isSequenced) yield return t;
        }

        // The engine was torn down: drop every tween without firing callbacks.
        internal static void Clear(DOTweenComponent caller)
        {
            if (caller != instance && instance != null) return;
            DropAll();
        }

        static void DropAll()
        {
            foreach (var t in tweens) { t.active = false; t.isPlaying = false; }
            tweens.Clear();
        }
    }

    [AddComponentMenu("")]
    public class DOTweenComponent : MonoBehaviour
    {
        void Update() => TweenManager.Update(this, UpdateType.Normal, Time.deltaTime, Time.unscaledDeltaTime);
        void LateUpdate() => TweenManager.Update(this, UpdateType.Late, Time.deltaTime, Time.unscaledDeltaTime);
        void FixedUpdate() => TweenManager.Update(this, UpdateType.Fixed, Time.fixedDeltaTime, Time.fixedDeltaTime);
        void OnDestroy() => TweenManager.Clear(this);
    }
}
