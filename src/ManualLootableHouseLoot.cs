/*
 * Fills a LootableHouse's contents once on Awake and then removes itself. An optional rare-mission
 * modifier runs first, and an optional ILootModifier can replace the main loot amount. A basic
 * list and a main list are then rolled separately and joined with the basic prefabs first. Each
 * roll may add a bonus, using either a fixed chance or one scaled by loot level, and may add a
 * level-based increment. It then places every spec's minimum spawns and fills the rest by random
 * picks bounded by each spec's maxSpawns.
 */
using System.Collections.Generic;
using System.Linq;
using MapGeneration;
using UnityEngine;

public class ManualLootableHouseLoot : MonoBehaviour
{
    [SerializeField]
    private int lootAmount;
    [SerializeField]
    private int basicLootAmount;
    [SerializeField]
    private int bonusLootAmount;
    [SerializeField]
    private int bonusBasicLootAmount;
    [SerializeField]
    private float probabilityForBonusLoot;
    [SerializeField]
    private float probabilityForBasicBonusLoot;
    [SerializeField]
    private bool useLootLevelBasedBonusChance;
    [SerializeField]
    private bool useLootLevelBasedMultiplicator;
    [SerializeField]
    private LootSpec[] lootSpecifications;
    [SerializeField]
    private LootSpec[] basiclootSpecifications;

    public int LootAmount { get => lootAmount; set => lootAmount = value; }
    public int BasicLootAmount { get => basicLootAmount; set => basicLootAmount = value; }

    private void Awake()
    {
        var lootable = GetComponent<LootableHouse>();
        var lootModifier = GetComponent<ILootModifier>();
        if (lootable != null)
        {
            var rareMissionModifier = GetComponent<RareMissionModifier>();
            if (rareMissionModifier != null)
            {
                rareMissionModifier.CheckRareModification();
            }

            if (lootModifier != null) 
            {
                LootAmount = lootModifier.ModifyLoot();
            }

            var containedPrefabs = calculateContainedPrefabs(basiclootSpecifications, BasicLootAmount, bonusBasicLootAmount,
                probabilityForBasicBonusLoot);
            containedPrefabs.AddRange(calculateContainedPrefabs(lootSpecifications, LootAmount, bonusLootAmount,
                probabilityForBonusLoot));

            lootable.ContainedPrefabs = containedPrefabs.ToArray();

        }

        // The component is removed even when no LootableHouse is present, so loot is rolled at
        // most once.
        Destroy(this);
    }

    private List<GameObject> calculateContainedPrefabs(LootSpec[] specs, int lootAmount, int bonusAmount, float bonusProbability)
    {
        if (!useLootLevelBasedBonusChance)
        {
            if (MapGeneratorRandomInstance.Next(0f, 1f) < bonusProbability)
            {
                lootAmount += bonusAmount;
            }
        }
        else
        {
            var mission = RAGameManager.FindInstance().MissionManager.SelectedMission as IMapMission;

            // The bonus chance is the loot level's numeric value over 10; e.g. a level valued 3
            // gives a 30% chance.
            if (MapGeneratorRandomInstance.Next(0f, 1f) < (1f * (int)mission.MapSettings.lootNiveu) / 10f)
            {
                lootAmount += bonusAmount;
            }
        }
        if (useLootLevelBasedMultiplicator)
        {
            var mission = RAGameManager.FindInstance().MissionManager.SelectedMission as IMapMission;

            // Adds level/5 and truncates: a level valued 4 adds 0.8, so (int)(5 + 0.8) stays 5.
            // Only level values of 5 or more add at least one.
            lootAmount = (int)(lootAmount + ((1f * (int)mission.MapSettings.lootNiveu) / 5f));
        }

        var random = new RandomNumberGeneration.Random(MapGeneratorRandomInstance.Next(0, int.MaxValue));

        List<GameObject> result = new List<GameObject>();        
        for (var i = 0; i < specs.Length; i++)
        {
            var s = specs[i];
            if (s.minSpawns > 0)
            {
                for (var j = 0; j < s.minSpawns; j++)
                {
                    result.Add(s.prefab);
                    // Minimum spawns count against maxSpawns. LootSpec is a struct, so the changed
                    // copy must be written back, and this changes the serialized array itself.
                    s.maxSpawns = s.maxSpawns - 1;
                }
                specs[i] = s;
            }
        }
        // If the minimums already reach lootAmount, countAimLoot is not positive and nothing more
        // is added.
        var countAimLoot = lootAmount - result.Count;
        // Loops until the target is met or every spec is exhausted; a pick that lands on an
        // exhausted spec simply retries.
        while (countAimLoot > 0 && specs.Any(s => s.maxSpawns > 0))
        {
            var randomIndex = random.Next(0, specs.Length);
            var s = specs[randomIndex];
            if (s.maxSpawns > 0)
            {
                result.Add(s.prefab);
                s.maxSpawns = s.maxSpawns - 1;
                specs[randomIndex] = s;
                countAimLoot--;
            }
        }
        return result;
    }

    [System.Serializable]
    public struct LootSpec
    {
        public GameObject prefab;
        public int maxSpawns;
        public int minSpawns;
    }
}
