/*
 * Keeps a random subset of the decoration objects. With destroyAfterGeneration set, the picking
 * runs once in Start, and then every decoration that was not picked is destroyed, along with this
 * component. Without it, the picking reruns on each enable, and Cleanup deactivates all
 * decorations on disable. Chosen decorations are switched on only if one of the force flags is
 * set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace MapGeneration
{
    public class RandomHouseDecoration : MonoBehaviour, IPlayableMapRequired
    {
        
        [SerializeField] private List<GameObject> decorations;

        [SerializeField] private int maxCount = 1;
        [SerializeField] private int minCount = 1;

        [SerializeField] private int spawnChancePercentage;

        [SerializeField] private bool destroyAfterGeneration = true;
        [SerializeField] private bool forceChosenActive;
        [SerializeField] private bool forceChosenEnabled;
        [SerializeField] private bool destroyWhenNotPlayable;

        public List<GameObject> Decorations { get => decorations; }
        public int MinNumberOfSpawns { get => minCount; set => minCount = value; }
        public int MaxNumberOfSpawns { get => maxCount; set => maxCount = value; }
        public RandomNumberGeneration.Random ForcedRandomGenerator { get; set; }

        public bool DestroyWholeGameObjectWhenNotPlayable => destroyWhenNotPlayable;

        int NextInt(int min, int max)
        {
            // An assigned ForcedRandomGenerator replaces the shared map generator for all draws.
            return ForcedRandomGenerator != null ? ForcedRandomGenerator.Next(min, max) : MapGeneratorRandomInstance.Next(min, max);
        }
        
        
        private void OnEnable()
        {
            if (!destroyAfterGeneration)
            {
                DoSpawning();
            }
        }


        void OnDisable()
        {
            if(!destroyAfterGeneration)
                Cleanup();
        }


        private void Start()
        {
            if(destroyAfterGeneration)
                DoSpawning();
        }


        public void Cleanup()
        {
            foreach (var decoration in decorations)
            {
                decoration.SetActive(false);
            }
        }


        public void DoSpawning()
        {
            // Equals(null) also catches destroyed Unity objects whose C# reference is not null.
            decorations.RemoveAll(d => d == null || d.Equals(null));
            var pool = new List<GameObject>(decorations);
            // Each of the spawnCount attempts must also pass a percentage roll. For example, with
            // 50 each attempt picks with even odds; with 0 nothing is picked, so with
            // destroyAfterGeneration every decoration is destroyed.
            var spawnCount = NextInt(minCount, maxCount + 1);
            for (var i = 0; i < spawnCount; i++)
            {
                if (pool.Count == 0)
                {
                    break;
                }
                if(NextInt(0, 100) < spawnChancePercentage)
                {
                    var decoration = pool[NextInt(0, pool.Count)];
                    pool.Remove(decoration);

                    if(forceChosenActive || forceChosenEnabled)
                        decoration.SetActive(true);
                }
            }
            
            if (destroyAfterGeneration)
            {
                // pool now holds only the decorations that were not picked.
                pool.ForEach(Destroy);
                Destroy(this);
            }
        }
        
    }
}
