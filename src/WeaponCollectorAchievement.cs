/*
 * Unlocks once every weapon type of the chosen rarities has been seen at least once, and remembers
 * this across runs. On enable it builds the accepted weapon ids from the lookup and marks each one
 * found or not from its saved stat. It then listens for inventory additions and also registers the
 * weapons already held by alive team survivors.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class WeaponCollectorAchievement : AbstractAchievement {
    [SerializeField] List<Rarity> acceptableRarities;
    [SerializeField] Inventory inventory;
    [SerializeField] AbstractScriptableObjectList lookup;

    private readonly Dictionary<string, bool> foundWeapons = new Dictionary<string, bool>();

    protected override void OnEnable() {
        base.OnEnable();
        List<WeaponInformation> acceptedWeaponInformations = lookup.Objects<WeaponTypeSpecification>().Where(t => acceptableRarities.Contains(t.Rarity))
            .Select(t => t.WeaponInformation).Distinct().ToList();


        foundWeapons.Clear();
        foreach (WeaponInformation information in acceptedWeaponInformations) {
            // A saved value of 1 means found; any other value counts as not found.
            foundWeapons.Add(information.Id, RunRatingStatsFactory.Instance.LoadStat("weaponFound_"+ information.Id) == 1);
        }
        inventory.ItemAdded += OnItemAdded;
        foreach (CharacterBehaviour character in GameObjectSingleton<SurvivorManager>.Instance.AliveSurvivorsInTeam) {
            WeaponTypeSpecification weapon = character.Character.Stats.WeaponItemSlot?.WeaponType;
            registerWeaponType(weapon);
        }
    }

    protected override void OnDisable() {
        base.OnDisable();
        if (inventory != null) {
            inventory.ItemAdded -= OnItemAdded;
        }
    }

    private void OnItemAdded(IEquipable item, bool sysAdd) {
        if (!(item is InventoryWeapon weapon)) {
            return;
        }
        registerWeaponType(weapon.BuildInformation.WeaponType);
    }

    private void registerWeaponType(WeaponTypeSpecification weapon) {
        
        if (weapon == null) {
            return;
        }
        string weaponId = weapon.WeaponInformation.Id;
        
        // An id outside the accepted rarities is also added to the map, as found, so it never
        // blocks the All check below.
        foundWeapons.TryGetValue(weaponId, out bool foundWeapon);
        if (!foundWeapon) {
            RunRatingStatsFactory.Instance.SaveStat("weaponFound_"+ weaponId, 1);
            foundWeapons[weaponId] = true;
        }

        CheckAchievement();
    }

    public override void CheckAchievement() {
        // If no weapons are accepted, the map is empty and All returns true, so the achievement
        // unlocks on the first check.
        if (foundWeapons.Values.All(t => t)) {
            Unlocked = true;
        }
    }
}
