/*
 * Fills the base area for the current wave, one frame after the component is enabled. The map
 * generator and each decoration generator are seeded from the run seed, and decoration counts
 * scale with wave progress. The tree generator is then enabled, and its finish event triggers the
 * collider swap and wave-scaled skeleton and zombie spawning. Without a tree generator, that
 * second stage runs immediately. Disabling turns both enemy spawners off. Destroying detaches from
 * the tree generator and destroys that component.
 */
using System;
using UnityEngine;
using System.Collections;
using MapGeneration;

public class BaseGenerator : MonoBehaviour
{
    [SerializeField] private RandomPlacementGenerator treeGenerator;
    [SerializeField] private RandomPlacementGenerator zombieGenerator;
    [SerializeField] private RandomPlacementGenerator skeletonGenerator;
    [SerializeField] private GameObject[] collidersToDestroyAfterTrees;
    [SerializeField] private GameObject[] collidersToEnableAfterTrees;
    [SerializeField] private RandomHouseDecoration[] decorationGenerators;

    [SerializeField] private int zombiesPerWave = 8;
    [SerializeField] private int skeletonsPerWave = 8;
    [SerializeField] private int maxWave = 10;

    private RAGameManager gameManager;

    void OnEnable()
    {
        gameManager = RAGameManager.FindInstance();
        StartCoroutine(deferedSpawn());
    }

    private void OnDisable()
    {
        skeletonGenerator.enabled = false;
        zombieGenerator.enabled = false;
    }

    void OnDestroy()
    {
        UnsubscribeTreeGenerator();
    }

    private void UnsubscribeTreeGenerator()
    {
        if (treeGenerator != null)
        {
            treeGenerator.OnFinishedSpawning -= AfterTreesGenerated;
            Destroy(treeGenerator);
        }
    }

    private IEnumerator deferedSpawn()
    {
        yield return null;

        MapGeneratorRandomInstance.InitState(RunStateFactory.Instance.RandomGeneratorForRun.Seed);
        // Example: wave 4 with maxWave 10 gives 0.4; a decoration generator with 5 decorations
        // then spawns 2. Waves past maxWave clamp to every decoration.
        var waveProgress = (float)gameManager.WaveInfo.WaveNumber / (float)maxWave;

        for (int i = 0; i < decorationGenerators.Length; i++)
        {
            var deco = decorationGenerators[i];
            // Adding i gives each decoration generator its own stream, and each stream still
            // depends only on the run seed.
            deco.ForcedRandomGenerator = new RandomNumberGeneration.Random(RunStateFactory.Instance.RandomGeneratorForRun.Seed + i);
            
            var totalPossible = (float)deco.Decorations.Count;
            // Setting min and max to the same value fixes the spawn count exactly.
            deco.MinNumberOfSpawns = deco.MaxNumberOfSpawns = Mathf.RoundToInt(Mathf.Clamp(totalPossible * waveProgress, 0, totalPossible));

            deco.Cleanup();
            deco.DoSpawning();
        }

        if (treeGenerator != null)
        {
            // The handler is attached before the generator is enabled, so it is already in place
            // whenever spawning finishes.
            treeGenerator.OnFinishedSpawning += AfterTreesGenerated;
            treeGenerator.enabled = true;
        }
        else
        {
            AfterTreesGenerated();
        }
    }

    private void AfterTreesGenerated()
    {
        // This removes the handler and destroys the tree generator component, so the finish event
        // is handled once.
        UnsubscribeTreeGenerator();

        foreach (var el in collidersToDestroyAfterTrees)
        {
            if (el != null)
            {
                // The null check skips colliders that have already been destroyed.
                Destroy(el);
            }
        }

        foreach (var el in collidersToEnableAfterTrees)
        {
            el.SetActive(true);
        }

        var waveNumber = gameManager.WaveInfo.WaveNumber;

        // Wave 0 places no enemies and leaves both spawners disabled.
        if (waveNumber > 0)
        {
            skeletonGenerator.MinNumberOfSpawns = waveNumber * skeletonsPerWave;
            skeletonGenerator.MaxNumberOfSpawns = waveNumber * skeletonsPerWave;
            skeletonGenerator.enabled = true;

            // Zombies are capped at wave 25 and skeletons are not. At wave 30 with the defaults,
            // that gives 25 * 8 = 200 zombies and 30 * 8 = 240 skeletons.
            var zombieWaveNumberCapped = Mathf.Min(waveNumber, 25);

            zombieGenerator.MinNumberOfSpawns = zombieWaveNumberCapped * zombiesPerWave;
            zombieGenerator.MaxNumberOfSpawns = zombieWaveNumberCapped * zombiesPerWave;
            zombieGenerator.enabled = true;
        }
    }
}
