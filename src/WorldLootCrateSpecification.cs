/*
 * Asset describing one crate type: its sprites, a regular and a rare drop list, and item counts.
 * SetupLootable fills a lootable with regular items first and rare ones second, both from the same
 * generator. That draw order fixes which items a given seed yields.
 */
using System.Collections.Generic;
using BitStrap;
using UnityEngine;
using Random = RandomNumberGeneration.Random;

[CreateAssetMenu(menuName = "RA/World Crate Spec")]
public class WorldLootCrateSpecification : ScriptableObject
{
    [SerializeField] private Sprite closedSprite;
    [SerializeField] private Sprite openedSprite;
    [SerializeField] private DropableItemsList rareList;
    [SerializeField] private int minRareItems = 1;
    [SerializeField] private int additionalRareItems = 1;
    [SerializeField] private float additionalRareItemChance = 0.3f;
    [SerializeField] private DropableItemsList regularList;
    [SerializeField] private int maxRandomItems = 15;
    [SerializeField] private int minRandomItems = 10;
    [SerializeField] private float spawnChance;
    public float SpawnChance => spawnChance;
    [SerializeField] private string forcedProbabiltyString;
    [SerializeField] private bool multiplyNormalLootWithLootLevel;

    public void SetupLootable(ProgressLootable lootable, Random random)
    {
        var containedParts = new List<GameObject>();

        addNormalStuff(containedParts, random);
        addRareStuff(containedParts, random);

        lootable.ContainedPrefabs = containedParts.ToArray();
    }

    void addRareStuff(List<GameObject> containedList, Random random)
    {
        // Starts from minRareItems and adds one per extra roll below additionalRareItemChance.
        // With 1, 1 and 0.3, a crate gets one rare item, or two about thirty percent of the time.
        // Null picks are skipped, so fewer may arrive.
        var numberOfRares = minRareItems;
        for (int i = 0; i < additionalRareItems; i++)
        {
            if (random.NextDouble() < additionalRareItemChance)
            {
                numberOfRares++;
            }
        }

        for (int i = 0; i < numberOfRares; i++)
        {
            var loot = rareList.RandomItem(random);
            if (loot != null)
            {
                containedList.Add(loot);
            }
        }
    }

    void addNormalStuff(List<GameObject> containedList, Random random)
    {
        // If Next excludes its upper bound, the +1 lets maxRandomItems itself be drawn, so 10 and
        // 15 give 10 to 15 items.
        var additems = random.Next(minRandomItems, maxRandomItems + 1);
        if (multiplyNormalLootWithLootLevel)
        {
            var map = RAGameManager.FindInstance().MissionManager.SelectedMission as IMapMission;
            // Adds the loot level's enum number divided by five and truncates the sum. For
            // example, 12 items at a level value of 8 give 12 + 1.6, so 13.
            additems = (int) (additems + (int) map.MapSettings.lootNiveu / 5.0f);
        }

        for (int i = 0; i < additems; i++)
        {
            containedList.Add(regularList.RandomItem(random));
        }
    }
}
