/*
 * Shared static random source for map generation. The static constructor seeds it from the clock,
 * and InitState replaces the instance with a new one from the given seed. Every Next overload
 * forwards to whichever instance is current.
 */
using System;
using UnityEngine;

namespace MapGeneration
{
    public static class MapGeneratorRandomInstance
    {
        private static RandomNumberGeneration.Random randomInstance;

        public static bool IsInitialized => randomInstance != null;

        static MapGeneratorRandomInstance()
        {
            // Taking the ticks modulo int.MaxValue keeps the seed a non-negative int.
            InitState((int) (DateTime.UtcNow.Ticks % int.MaxValue));
        }

        // Debug info
        public static int CurrentSeed => randomInstance.Seed;

        public static void InitState(int newSeed)
        {
            Debug.Log("Init seed " + newSeed);
            randomInstance = new RandomNumberGeneration.Random(newSeed);
        }


        public static int Next(int min, int max)
        {
            return randomInstance.Next(min, max);
        }


        public static float Next(float min, float max)
        {
            return randomInstance.Next(min, max);
        }


        public static double Next()
        {
            return randomInstance.NextDouble();
        }
    }
}
