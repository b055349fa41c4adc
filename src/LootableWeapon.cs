/*
 * Rolls a weapon type and level when enabled. The type is chosen by rarity chance adjusted for the
 * mission's loot level, and the level comes from the wave number. The icons and rarity highlight
 * are updated to match, and looting adds an InventoryWeapon of that type and level to the target
 * inventory. ForceType replaces the rolled type but keeps the rolled level.
 */
using System.Linq;
using UnityEngine;


public class LootableWeapon : AbstractCurrencyLoot, ISurvivorLootBlock
{
    /// <summary>
    /// May contain Lasers, SMGs, Shotguns
    /// </summary>
    [SerializeField]
    AbstractScriptableObjectList[] weaponTypeLists;

    [SerializeField]
    Inventory targetInventory;

    [SerializeField]
    SpriteRenderer[] weaponRenderer;

    [SerializeField]
    bool allowCharacterLoot;

    [SerializeField]
    Rarity[] rarities;

    public WeaponTypeSpecification ContainedWeaponType { get; private set; }

    int containedWeaponLevel;

    bool startAnimation;
    float startTime;

    protected override void onEnable()
    {

        WeaponTypeSpecification[] allWeapons = weaponTypeLists.SelectMany(w => w.Objects<WeaponTypeSpecification>()).ToArray();
        var currentMission = RAGameManager.FindInstance().MissionManager.SelectedMission as IMapMission;
        // Missions that are not map missions use the NORMAL loot level.
        var lootNiveu = currentMission == null ? MapLootNiveu.NORMAL : currentMission.MapSettings.lootNiveu;
        int waveLevel = RAGameManager.FindInstance().WaveInfo.WaveNumber;
        // Weapons are sorted by ascending adjusted chance, and a missing rarity counts as weight
        // 1.
        var sortedWeapons = allWeapons.OrderBy(w => w.Rarity == null ? 1f : w.Rarity.LootNiveuModifiedChance(lootNiveu)).ToArray();

        // First we will roll which rarity we get
        float sumOfChances = 0;
        // The sum is the total weight: chances 0.5, 1 and 2 give 3.5.
        foreach (var weapon in sortedWeapons)
        {
            if (weapon.Rarity == null)
            {
                sumOfChances++;
                continue;
            }

            sumOfChances += weapon.Rarity.LootNiveuModifiedChance(lootNiveu);
        }

        // Roll the weapon level for the item based on wave level
        var randomModifiableItem = RunStateFactory.Instance.RandomWeaponGenerator.GetRandomForRarity((weaponTypeLists[0] as WeaponRarityFilter).RarityToSearch);
        var randomNumberToRoll = (float)randomModifiableItem.NextDouble();

        //Roll value between -5 and lootNiveu
        containedWeaponLevel = waveLevel + randomModifiableItem.Next(-5, (int)lootNiveu);

        // Lvl can only be 0 or above
        containedWeaponLevel = containedWeaponLevel < 0 ? 0 : containedWeaponLevel;

        // Find the weapon that gets picked
        float expectedValue = randomNumberToRoll * sumOfChances;
        // Last is the fallback when rounding leaves expectedValue past every weight.
        var resultingWeapon = sortedWeapons.Last();
        // Subtracts each weight until the remainder falls inside one. With weights 0.5, 1, 2 and
        // roll 0.6, 2.1 drops to 1.6, then 0.6, which lands in the third weapon.
        foreach (var weapon in sortedWeapons)
        {
            var rarity = weapon.Rarity;
            float adjustedValue = rarity == null ? 1 : rarity.LootNiveuModifiedChance(lootNiveu);
            if (expectedValue < adjustedValue)
            {
                resultingWeapon = weapon;
                break;
            }
            expectedValue -= adjustedValue;
        }

        ContainedWeaponType = resultingWeapon;
        updateRepresentation();
    }

    public void ForceType(WeaponTypeSpecification type)
    {
        ContainedWeaponType = type;
        updateRepresentation();
    }

    void updateRepresentation()
    {
        foreach (var renderer in weaponRenderer)
        {
            renderer.sprite = ContainedWeaponType.WeaponInformation.WeaponIcon;
        }

        SpecialLootHighlight highlight = GetComponent<SpecialLootHighlight>();
        // Only weapons with a rarity, on objects with a SpecialLootHighlight, get the rarity
        // colour highlight.
        if (highlight != null && ContainedWeaponType.Rarity != null)
        {
            highlight.ShowSpecialLootHightlight(ContainedWeaponType.Rarity.Color);
        }
    }

    protected override void lootImpl()
    {
        InventoryWeapon instance = new InventoryWeapon(ContainedWeaponType, containedWeaponLevel);
        targetInventory.AddToInventory(instance);

        lootAnimation(true);
    }

    /// <summary>
    /// Survivors may loot this only when allowCharacterLoot is set.
    /// </summary>
    public bool IsBlockedForSurvivors => !allowCharacterLoot;
}
