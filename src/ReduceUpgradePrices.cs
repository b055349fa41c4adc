/*
 * Lowers upgrade costs through a buff on the UpgradeCostModifierProvider, sized by this
 * character's level and reapplied on each level change until destroyed.
 */
using UnityEngine;

public class ReduceUpgradePrices : MonoBehaviour
{
    [SerializeField] Inventory[] Inventories;
    [SerializeField] AbstractObjectListFilter[] allitems;
    CharacterBehaviour myChar;
    UpgradeCostModifierProvider upgradeCostModifierProvider;

    void Start()
    {
        myChar = GetComponentInParent<CharacterBehaviour>();
        upgradeCostModifierProvider = FindObjectOfType<UpgradeCostModifierProvider>();
        myChar.Character.Stats.OnLevelChanged += changeUpgradeCosts;
        changeUpgradeCosts(0);
    }

    void changeUpgradeCosts(int level)
    {
        // The buff is keyed by this component with value -2 * (1 + level), so -8 at level 3.
        upgradeCostModifierProvider.BuffAccounting.AddBuff(this, BuffType.UpgradeCosts, -2 * (1 + myChar.Character.Stats.Level));
    }

    public void OnDestroy()
    {
        myChar.Character.Stats.OnLevelChanged -= changeUpgradeCosts;
        // Removing the buff by the same key withdraws the reduction.
        upgradeCostModifierProvider.BuffAccounting.RemoveBuff(this, BuffType.UpgradeCosts);
    }
}
