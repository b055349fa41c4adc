/*
 * Designer-edited asset describing a utility item. It holds the stats it boosts, the boost amount,
 * its rank and drop chance, and how many times an instance of it can be used.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Utility", menuName = "Equipment/UtilityItem", order = 1)]
public class UtilityItem : ScriptableObject
{
    [SerializeField] private int         boostAmount;
    [SerializeField] private StatType[]  boostedStats;
    [SerializeField] private int         itemRank;
    /// <summary>
    /// The inspector limits the drop chance to 1 through 100, but the DropChance setter does not.
    /// </summary>
    [SerializeField, Range(1, 100)] private int         dropChance;
    [SerializeField] private Sprite icon;
    [SerializeField] private int maxUses = 1;

    public int MaxUses => maxUses;

    public Sprite Icon { get => icon; set => icon = value; }
    public int DropChance               { get => dropChance;  set => dropChance = value; }
    public int BoostAmount              { get => boostAmount; set => boostAmount = value; }
    public StatType[] BoostedStats      { get => boostedStats; }
    public int ItemRank                 { get => itemRank;  set => itemRank = value; }
}
