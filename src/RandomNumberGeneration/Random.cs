using System;
using UnityEngine;

namespace RandomNumberGeneration
{
    /// <summary>
    /// Deterministic random numbers for seeded runs, maps, missions and loot: the same seed gives the same
    /// sequence. The generator is serializable: <see cref="PropagateState"/> stores how far it has advanced,
    /// so a saved run continues the sequence where it stood.
    /// </summary>
    [Serializable]
    public class Random
    {
        [SerializeField]
        private int seed;
        [SerializeField]
        private uint state;

        [NonSerialized]
        private uint currentState;
        [NonSerialized]
        private bool running;

        public Random() : this((int)(DateTime.UtcNow.Ticks % int.MaxValue))
        {
        }

        public Random(int seed)
        {
            this.seed = seed;
            // The seed is mixed (a multiply-xorshift hash), so that close seeds, such as consecutive days, start far apart.
            state = (uint)seed * 0x9E3779B9u;
            state = (state ^ (state >> 16)) * 0x85EBCA6Bu;
            state ^= state >> 13;
            if (state == 0) state = 1;
        }

        public int Seed => seed;

        /// <summary>Keeps the generator's current position, so that it is saved with its owner.</summary>
        public void PropagateState()
        {
            state = CurrentState;
        }

        private uint CurrentState
        {
            get
            {
                if (!running)
                {
                    currentState = state;
                    running = true;
                }
                return currentState;
            }
        }

        private uint NextUInt()
        {
            uint x = CurrentState;
            x ^= x << 13;
            x ^= x >> 17;
            x ^= x << 5;
            currentState = x;
            return x;
        }

        /// <summary>A number in [0, 1).</summary>
        public double NextDouble()
        {
            return NextUInt() / 4294967296.0;
        }

        /// <summary>An integer in [0, max).</summary>
        public int Next(int max)
        {
            return Next(0, max);
        }

        /// <summary>An integer in [min, max); min when the range is empty.</summary>
        public int Next(int min, int max)
        {
            if (max <= min) return min;
            return (int)(min + (long)(NextDouble() * ((long)max - min)));
        }

        /// <summary>A number in [min, max).</summary>
        public float Next(float min, float max)
        {
            return (float)(min + NextDouble() * (max - min));
        }
    }
}
