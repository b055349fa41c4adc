/*
 * Fills a ProgressLootable's contents once on Awake and then removes itself. After an optional
 * rare-mission check and an optional ILootModifier override of the amount, it makes LootAmount
 * weighted draws. Each draw adds the chosen entry's prefab Amount times, so the prefab count is
 * the sum of the chosen Amounts rather than LootAmount.
 */
using System.Collections.Generic;
using System.Linq;
using MapGeneration;
using UnityEngine;

public class ManualProgressLootableContent : MonoBehaviour
{
    [SerializeField]
    private int lootAmount;
    [SerializeField]
    private WeightedLoot[] possibleWeightedLoot;

    public int LootAmount { get => lootAmount; set => lootAmount = value; }

    private void Awake()
    {
        var lootable = GetComponent<ProgressLootable>();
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
            lootable.ContainedPrefabs = calculateContainedPrefabs(possibleWeightedLoot).ToArray();
        }

        // Removed even without a ProgressLootable, so contents are rolled at most once.
        Destroy(this);
    }

    private List<GameObject> calculateContainedPrefabs(WeightedLoot[] possibleWeightedLoot)
    {
        List<GameObject> result = new List<GameObject>();        
        for(var i = 0; i < LootAmount; i++)
        {
            WeightedLoot[] possibleWeightedLootSpecif = possibleWeightedLoot.OrderBy(w => w.Weight).ToArray();

            int maxWeight = possibleWeightedLootSpecif.Sum(w => w.Weight);

            // The scaled draw is walked through the sorted weights; e.g. weights 2 and 8 with a
            // draw of 0.3 give 3, which passes 2 leaving 1 and selects the weight-8 entry.
            double number = MapGeneratorRandomInstance.Next() * maxWeight;
            // The heaviest entry is the fallback if the remainder never drops below a weight.
            WeightedLoot weightedLoot = possibleWeightedLootSpecif[possibleWeightedLootSpecif.Length - 1];

            foreach (WeightedLoot weight in possibleWeightedLootSpecif)
            {
                int curWeight = weight.Weight;
                if (number < curWeight)
                {
                    weightedLoot = weight;
                    break;
                }
                number -= curWeight;
            }
            for (var j = 0; j < weightedLoot.Amount; j++)
            { 
                result.Add(weightedLoot.Prefab);
            }
        }
        return result;
    }
}
