/*
 * Holds bonus mod counts per rarity, each entry with an in-use flag. The three public setters
 * switch the flag for the entries of one configured rarity, and BonusModsForRarity reads the count
 * from the first matching entry that is in use.
 */
using System.Linq;
using UnityEngine;

public class BonusWeaponModifier : MonoBehaviour
{
    [SerializeField] private BonusModsForRarity[] bonusModArray;
    [SerializeField] private Rarity commonRarity;
    [SerializeField] private Rarity rareRarity;
    [SerializeField] private Rarity uncommonRarity;

    public int BonusModsForRarity(Rarity rarity)
    {
        // Only an entry that is both in use and of the requested rarity counts; the first such
        // entry in array order wins.
        return bonusModArray.FirstOrDefault(t => t.InUse && t.Rarity == rarity).BonusMods;
    }

    public void SetBonusModsForCommon(bool state)
    {
        var common = commonRarity;
        SetModsForRarity(state, common);
    }

    public void SetBonusModsForUncommon(bool state)
    {
        var uncommon = uncommonRarity;
        SetModsForRarity(state, uncommon);
    }

    public void SetBonusModsForRare(bool state)
    {
        var rare = rareRarity;
        SetModsForRarity(state, rare);
    }

    private void SetModsForRarity(bool state, Rarity rarity)
    {
        // Rewrites every entry of the rarity, not only the first, and keeps its rarity and mod
        // count while replacing only InUse.
        for (var i = 0; i < bonusModArray.Length; i++)
            if (bonusModArray[i].Rarity == rarity)
                bonusModArray[i] = new BonusModsForRarity
                    {Rarity = bonusModArray[i].Rarity, InUse = state, BonusMods = bonusModArray[i].BonusMods};
    }
}
