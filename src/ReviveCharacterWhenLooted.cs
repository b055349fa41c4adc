/*
 * When the lootable here is looted, picks one random dead character not yet revived and spawns a
 * fresh copy of it at this position with full health. The copy gets the current wave as DayFound
 * and any inventory weapon tied to the old character's GUID, and it is added to the run.
 */
using System.Linq;
using UnityEngine;

public class ReviveCharacterWhenLooted : MonoBehaviour
{
    ProgressLootable lootable;
    [SerializeField]
    Inventory weaponInventory;

    void Awake()
    {
        lootable = GetComponent<ProgressLootable>();
        lootable.Looted += TryRevive;
    }

    void TryRevive(ProgressLootable obj)
    {
        var charactersToRevive = RunStateFactory.Instance.Characters.Where(
            t => t.Stats.IsDead && !t.Stats.WasRevived).ToArray();

        if (charactersToRevive.Length == 0) return;
        var reviveTarget = charactersToRevive[MapGeneration.MapGeneratorRandomInstance.Next(0, charactersToRevive.Length)];
        if (reviveTarget == null) return;
        var stats = reviveTarget.Stats;
        if (stats == null) return;

        // Marking the old record first keeps a later loot from picking it again.
        stats.WasRevived = true;

        var survivorManager = GameObjectSingleton<SurvivorManager>.Instance;
        var revivedCharacter = new Character(new CharacterStats(stats.MaxHealth, stats.Perception, stats.Strength,
                stats.Agility, stats.Luck),
            reviveTarget.Representation);
        var revivedCharacterStats = revivedCharacter.Stats;
        revivedCharacterStats.DayFound = RAGameManager.FindInstance().WaveInfo.WaveNumber;
        revivedCharacterStats.SetCurrentHealth(revivedCharacterStats.MaxHealth);

        var weaponToEquip = weaponInventory.EquipablesInInventory.OfType<InventoryWeapon>()
            .FirstOrDefault(t => t.CharacterID == reviveTarget.GUID);
        var behaviour = survivorManager.SpawnSpecificSurvivorAtPosition(revivedCharacter, transform.position);

        if (weaponToEquip != null)
        {
            weaponToEquip.Assign(behaviour);
        }
        
        RunStateFactory.Instance.AddCharacter(revivedCharacter);
    }
}
