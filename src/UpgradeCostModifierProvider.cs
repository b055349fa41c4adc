/*
 * The upgrade price is the base of 50 plus the sum of UpgradeCosts buffs, so a buff sum of -10
 * gives 40.
 */
using UnityEngine;

public class UpgradeCostModifierProvider : MonoBehaviour
{
    private const int baseUpgradePrice = 50;

    public float CostModifier => BuffAccounting.ReadBuffSum((int)BuffType.UpgradeCosts);

    public float ModifiedUpgradeCost => baseUpgradePrice + CostModifier;

    public BuffAccounting BuffAccounting { set; get; } = new BuffAccounting();
}
