/// <summary>
/// Item properties kept as buffs: a weapon that keeps its ammo, and the extra upgrade cost on
/// UpgradeCostModifierProvider's accounting.
/// </summary>
public enum ItemPropertyBuffs {
    No_Ammo_Reduction = (int)WeaponBuffs.NoAmmoReduction,
    Upgrade_Cost = (int)BuffType.UpgradeCosts
}
