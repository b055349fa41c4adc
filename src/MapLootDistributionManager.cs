/*
 * On each wave start, decides how many currency parts the wave gets and splits them between random
 * map spawns and searchable containers. The count is read from a curve built from the progression
 * points at the wave's progress toward the final wave. That count is scaled by a bonus from the
 * selected map mission's loot level and size. Nothing is distributed once the final wave is
 * active.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MapLootDistributionManager : MonoBehaviour
{
    [SerializeField]
    SearchableContainerManager containerManager;

    [SerializeField]
    AbstractCurrencyLoot[] prefabs;

    AnimationCurve partsProgressionCurve;

    [SerializeField]
    ItemWaveProgression progression;

    [SerializeField]
    LootItemSpawner randomSpawner;

    FinalWaveController finalWaveController;

    MissionSelectionManager missionManager;

    RAGameManager gameManager;

    [SerializeField]
    SizeBonusMapping[] sizeBonusMappings;

    [SerializeField]
    LootBonusMapping[] lootBonusMappings;

    void Start()
    {
        finalWaveController = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<FinalWaveController>();

        gameManager = RAGameManager.FindInstance();
        missionManager = gameManager.MissionManager;
        gameManager.WaveStarted += OnWaveStarted;
    }

    void OnDestroy()
    {
        if (gameManager != null)
        {
            gameManager.WaveStarted -= OnWaveStarted;
        }
    }

    void OnWaveStarted(int waveNum)
    {
        // Started before the final-wave check, so empty containers are cleared on every wave.
        StartCoroutine(delayedKillSearchableContainers());

        float progress = finalWaveController.ProgressToFinalWave(waveNum);

        if (finalWaveController.FinalWaveActivated)
        {
            return;
        }

        setupPartsProgressionCurve();

        float bonus = bonusSpawnFactorForCurrentMission();

        // For example, a curve value of 10 with bonus 0.5 gives 15 parts. A random share of 0.5
        // then sends 7 to random spawns and 7 to containers, because truncation drops one.
        int partsThisWave = (int)(partsProgressionCurve.Evaluate(progress) * (1f + bonus));

        float randomSpawnProgression = progression.randomSpawnPercentage;

        SpawnItemsRandomly((int)(partsThisWave * randomSpawnProgression), prefabs);

        DistributeItemsToContainers((int)(partsThisWave * (1f - randomSpawnProgression)), prefabs);
    }

    System.Collections.IEnumerator delayedKillSearchableContainers()
    {
        yield return new WaitForSeconds(1);

        var allContainers = FindObjectsOfType<SearchableContainer>();

        foreach (var container in allContainers)
        {
            // Destroys only the SearchableContainer component, not its GameObject.
            if (container.ContainedPrefabs.Length == 0)
            {
                Destroy(container);
            }
        }
    }

    float bonusSpawnFactorForCurrentMission()
    {
        IMapMission mapMission = missionManager.SelectedMission as IMapMission;

        if (mapMission == null)
        {
            return 0;
        }

        // A missing mapping yields the struct default, so its factor is 0.
        float factor = lootBonusMappings.FirstOrDefault(l => l.lootNiveu == mapMission.MapSettings.lootNiveu).factor;

        float additionalFactor = sizeBonusMappings.FirstOrDefault(s => s.mapSize == mapMission.MapSettings.size).factor;

        // The size factor multiplies only when positive. Loot 0.5 with size 2 gives 1.0, and a
        // missing size entry leaves 0.5.
        if (additionalFactor > 0)
        {
            factor *= additionalFactor;
        }

        return factor;
    }

    void setupPartsProgressionCurve()
    {
        // Rebuilt from the asset on every wave start; progressionInfo needs at least one point or
        // Last() throws.
        partsProgressionCurve = new AnimationCurve();

        foreach (ItemWaveProgression.ProgressionPoint point in progression.progressionInfo.OrderBy(p => p.progress))
        {
            Keyframe key = new Keyframe(point.progress, point.availableAmount);

            partsProgressionCurve.AddKey(key);
        }

        // A key at float.MaxValue holds the last amount for any progress beyond the final point.
        partsProgressionCurve.AddKey(float.MaxValue, partsProgressionCurve.keys.Last().value);
    }

    public void SpawnItemsRandomly(int amount, AbstractCurrencyLoot[] prefabs)
    {
        randomSpawner.SpawnItems(amount, prefabs);
    }

    void DistributeItemsToContainers(int amount, AbstractCurrencyLoot[] prefabs)
    {
        // Containers are set up only once, with the containers-used fraction.
        if (!containerManager.IsSetup)
        {
            containerManager.Setup(progression.containersUsedPercentage);
        }

        containerManager.DistributeItems(amount, prefabs);
    }

    [System.Serializable]
    public struct LootBonusMapping
    {
        public MapLootNiveu lootNiveu;

        public float factor;
    }

    [System.Serializable]
    public struct SizeBonusMapping
    {
        public MapSize mapSize;

        public float factor;
    }
}
