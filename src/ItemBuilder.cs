/*
 * An asset that wraps item types into new instances and draws random utility and armor items by
 * weight. Each candidate at or below maxTier is added to a list one more time than its drop
 * chance, so a uniform pick from that list favours higher chances. The weighted arrays are rebuilt
 * on every call, stored in fields, and read only within that same call.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "weapon list", menuName = "Weapon Builder List")]
public class ItemBuilder : ScriptableObject
{

    private WeaponTypeSpecification[] weightedWeapons;
    [SerializeField]
    private WeaponTypeSpecification[] possibleWeapons;
    private WeaponTypeSpecification[] weightedSuperWeapons;
    [SerializeField]
    private WeaponTypeSpecification[] possibleSuperWeapons;
    private UtilityItem[] weightedUtilityItems;
    [SerializeField]
    private UtilityItem[] possibleUtilityItems;
    private ArmorItem[] weightedArmor;
    [SerializeField]
    private ArmorItem[] possibleArmor;

    public WeaponInstance CreateWeapon(WeaponTypeSpecification weaponToBuild)
    {
        return new WeaponInstance { WeaponType = weaponToBuild };
    }

    public UtilityInstance CreateUtility(UtilityItem utilityToBuild)
    {
        return new UtilityInstance(utilityToBuild);
    }

    public UtilityInstance CreateRandomUtilityItem(int maxTier)
    {
        var weights = new List<UtilityItem>();

        foreach (UtilityItem currentUtil in possibleUtilityItems)
        {
            if (currentUtil.ItemRank <= maxTier)
            {
                // The loop runs DropChance + 1 times. A drop chance of 0 gives one entry and 3
                // gives four, so an item with 3 is four times as likely as one with 0.
                for (int j = 0; j <= currentUtil.DropChance; j++)
                {
                    weights.Add(currentUtil);
                }
            }
        }

        weightedUtilityItems = weights.ToArray();

        // Integer Random.Range excludes its upper bound, so every index of the weighted list can
        // be drawn and none lies past the end.
        return this.CreateUtility(weightedUtilityItems[Random.Range(0, weightedUtilityItems.Length)]);
    }

    public ArmorInstance CreateArmor(ArmorItem armorToBuild)
    {
        return new ArmorInstance { ArmorType = armorToBuild };
    }

    public ArmorInstance CreateRandomArmor(int maxTier)
    {
        var weights = new List<ArmorItem>();

        foreach (ArmorItem currentArmor in possibleArmor)
        {
            if (currentArmor.ItemRank <= maxTier)
            {
                // The same weighting as for utility items, here read from the dropChance field.
                for (int j = 0; j <= currentArmor.dropChance; j++)
                {
                    weights.Add(currentArmor);
                }
            }
        }

        weightedArmor = weights.ToArray();

        return this.CreateArmor(weightedArmor[Random.Range(0, weightedArmor.Length)]);
    }
}
