/*
 * Asset describing one weapon type. It holds pools of effect and stat modifiers, modifiers that
 * are always applied, how many modifiers to roll, a rarity, base weapon information and a GUID.
 * Its properties derive a rank scaled by rarity and a stat modifier list that is multiplied to
 * weigh stat modifiers more heavily.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;

/// <summary>
/// allows access to specific weapon information.
/// </summary>
[CreateAssetMenu(fileName = "Weapon", menuName = "Equipment/Weapon Type Specification", order = 1)]
public class WeaponTypeSpecification : ScriptableObject, IScriptableObjectGUID
{
    [SerializeField]
    private WeaponModifierDefinition[] availableEffectModifiers;

    /// <summary>
    /// FormerlySerializedAs keeps data that was saved under the name availableModifiers.
    /// </summary>
    [SerializeField]
    [FormerlySerializedAs("availableModifiers")]
    private WeaponModifierDefinition[] availableStatModifiers;

    /// <summary>
    /// Hidden from the inspector and set only through __SetGUID.
    /// </summary>
    [HideInInspector]
    [SerializeField]
    private string guid;

    [SerializeField]
    private int numOfModifiers;

    [SerializeField] 
    private WeaponModifierDefinition[] forcedModifiers;

    [SerializeField]
    private Rarity rarity;

    [SerializeField]
    private WeaponInformation weaponType;

    [SerializeField] private int statWeight = 3;

    public WeaponModifierDefinition[] ForcedModifiers
    {
        get { return forcedModifiers; }
    }

    public WeaponInformation WeaponInformation
    {
        get { return weaponType; }
    }
    // Durch die Normalisierung der Raritätschance kann so das komplette Sortiment des jeweiligen Rarity mit einbezogen werden.
    // Eigentlich sinnlos. Normalisiert man aber später nochmal macht sie wieder Sinn.
    public int WeaponRank
    {
        // Divides the base rank by the rarity's relative chance and truncates the result. For
        // example, rank 10 with chance 0.5 gives 20, and with chance 0.3 gives 33.
        get { return (int) (WeaponInformation.WeaponRank*1f/rarity.RelativeChance); }
    }

    public int NumOfModifiers
    {
        get { return numOfModifiers; }
    }

    public WeaponModifierDefinition[] WeightedStatModifierList
    {
        get
        {
            var list = availableStatModifiers.ToList();
            // Each pass doubles the list, so the result holds 2^statWeight copies. The default of
            // 3 turns two modifiers into sixteen entries, and a statWeight of 0 returns one copy.
            for (int i = 0; i < statWeight; i++)
            {
                list.AddRange(list);
            }
            return list.ToArray();
        }
    }
    
    /// <summary>
    /// Union yields distinct elements, so this holds each stat modifier once plus any effect
    /// modifiers not already present.
    /// </summary>
    public WeaponModifierDefinition[] AllAvailableModifiers => WeightedStatModifierList.Union(availableEffectModifiers).ToArray();

    public Rarity Rarity
    {
        get { return rarity; }
    }

    public string GUID
    {
        get { return guid; }
    }

    /// <summary>
    /// Overwrites the stored GUID with no checks.
    /// </summary>
    public void __SetGUID(string guid)
    {
        this.guid = guid;
    }
}
