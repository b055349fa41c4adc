// Stand-in for the engine's own ticking of media components (no such class in Unity): drives the components that change over time without being
// scripts (video players, playable directors, particle systems and audio sources that play on awake) once a frame,
// after Update, from the player loop's AfterUpdate event.
using System.Collections.Generic;

namespace UnityEngine
{
    internal interface IMediaTick
    {
        /// <summary>Called each frame while the component lives; false drops it from the clock.</summary>
        bool Tick();
    }

    internal static class MediaClock
    {
        static readonly List<IMediaTick> items = new List<IMediaTick>();
        static bool hooked;

        internal static void Add(IMediaTick item)
        {
            lock (items)
            {
                if (!hooked) { hooked = true; EngineLoop.AfterUpdate += Run; }
                items.Add(item);
            }
        }

        static void Run()
        {
            IMediaTick[] now;
            lock (items) now = items.ToArray();
            var dead = new List<IMediaTick>();
            foreach (var i in now)
            {
                bool keep;
                try { keep = !(i is Object o && o == null) && i.Tick(); }
                catch (System.Exception e) { Debug.LogException(e); keep = true; }
                if (!keep) dead.Add(i);
            }
            if (dead.Count > 0) lock (items) items.RemoveAll(dead.Contains);
        }

        /// <summary>Whether a component sits on an object that is active in a loaded scene (not a prefab).</summary>
        internal static bool Live(Behaviour b) => b.gameObject != null && b.isActiveAndEnabled && b.gameObject.scene.isLoaded;
        internal static bool Live(Component c) => c.gameObject != null && c.gameObject.activeInHierarchy && c.gameObject.scene.isLoaded;
    }
}
