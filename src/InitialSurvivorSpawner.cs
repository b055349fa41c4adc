/*
 * Sets up the run's survivors when the scene starts. Only when the run state has no characters yet
 * does it create them in the run state. Then, after the survivor manager has spawned them, it
 * gives each unarmed survivor a starting weapon and saves. Daily mode and tutorial place their
 * fixed skins first. The rest of initialSurvivorCount is filled with random non-special skins, and
 * each used skin leaves the pool.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class InitialSurvivorSpawner : MonoBehaviour
{   
    [SerializeField] private SaveGameManager saveGameManager;
    [SerializeField] private AbstractScriptableObjectList availableSkins;
    [SerializeField] private int initialSurvivorCount;
    [SerializeField] private WeaponTypeList startingWeaponList;
    [SerializeField] private Inventory weaponInventory;
    [SerializeField] private SurvivorManager survivorManager;
    [SerializeField] private CharacterSkinUnlockPersistency skinUnlockPersistency;

    [SerializeField] private CharacterSkinDefinition[] tutorialSkins;

    public int InitialSurvivorCount
    {
        get => initialSurvivorCount;
        set => initialSurvivorCount = value;
    }

    private void Start()
    {
        // A null character list marks a new run; a loaded run already has characters and keeps its
        // weapons.
        bool created = RunStateFactory.Instance.Characters == null;
        if (created)
        {
            spawnInitialSurvivors();
        }

        // Runs in both cases, since it builds the scene objects from the run state, and the weapon
        // step below reads its AliveSurvivorsInTeam.
        survivorManager.SpawnSurvivors();

        if (created)
        {
            spawnAndEquipInitialWeapons();
            // Saves 0.1 s later on unscaled time, so the new characters and weapons are written
            // even with time scale at zero.
            DOVirtual.DelayedCall(0.1f, () =>
            {
                saveGameManager.Save();
                saveGameManager.Persist();
            }, true);
        }
    }

    /// <summary>
    /// Hands out weapons round robin over the starting list: 3 weapon types and 5 unarmed survivors
    /// give indices 0, 1, 2, 0, 1. spawn only advances for survivors that get a weapon, so already
    /// armed ones do not shift the cycle.
    /// </summary>
    private void spawnAndEquipInitialWeapons()
    {
        var startWeaponList = startingWeaponList.Objects<WeaponTypeSpecification>();
        var spawn = 0;
        foreach (var character in survivorManager.AliveSurvivorsInTeam)
        {
            if (character.Character.Stats.WeaponItemSlot == null)
            {
                var weapon = new InventoryWeapon(startWeaponList[spawn % startWeaponList.Length], 0);
                weaponInventory.AddToInventory(weapon, false);
                // The weapon is repaired and assigned only after it is in the inventory.
                weapon.Repair(true);
                weapon.Assign(character);
                spawn++;
            }
        }
    }

    private void spawnInitialSurvivors()
    {
        // A copy, so removals below leave the shared list untouched; special skins are taken out
        // and never come up at random.
        var availableSkinDefinitions = new List<CharacterSkinDefinition>(availableSkins.Objects<CharacterSkinDefinition>());
        availableSkinDefinitions.RemoveAll(s => s.IsSpecialSkin);
        var currentSurvivor = 0;
        if (GameObjectSingleton<DailyModeController>.Instance.Active)
        {
            currentSurvivor = SpawnDailySurvivors(availableSkinDefinitions, currentSurvivor);
        }
        else if (GameObjectSingleton<TutorialManager>.Instance.Active)
        {
            currentSurvivor = SpawnTutorialSurvivors(availableSkinDefinitions, currentSurvivor);
        }

        
        // The saved start skin applies only to survivor 0, so a daily or tutorial start, which
        // already filled survivor 0, ignores it. It is looked up in the full skin list, so a
        // special skin can be used here.
        var startSkinId = skinUnlockPersistency.StartSkinId;
        // If the forced skins already reach initialSurvivorCount, this loop adds no one; the
        // forced survivors are never trimmed.
        for (; currentSurvivor < initialSurvivorCount; currentSurvivor++)
        {
            CharacterSkinDefinition startingSkin = null;
            if (currentSurvivor == 0 && !string.IsNullOrEmpty(startSkinId))
            {
                startingSkin = availableSkins.Objects<CharacterSkinDefinition>().FirstOrDefault(s => s.Id == startSkinId);
            }

            if (startingSkin == null)
            {
                // Falls back to a skin from the pool, drawn with the run's random generator, when
                // no start skin is set or its id is not found.
                startingSkin = availableSkinDefinitions[RunStateFactory.Instance.RandomGeneratorForRun.Next(0, availableSkinDefinitions.Count)];
            }
            
            initializeCharacter(availableSkinDefinitions, startingSkin);
        }
    }

    private static int SpawnDailySurvivors(List<CharacterSkinDefinition> availableSkinDefinitions, int currentSurvivor)
    {
        var characters = GameObjectSingleton<DailyModeController>.Instance.CurrentDailyModeInformation.StartSkins;
        return spawnForcedSurvivors(availableSkinDefinitions, currentSurvivor, characters);
    }
    
    private int SpawnTutorialSurvivors(List<CharacterSkinDefinition> availableSkinDefinitions, int currentSurvivor)
    {
        var characters = tutorialSkins;
        return spawnForcedSurvivors(availableSkinDefinitions, currentSurvivor, characters);
    }

    /// <summary>
    /// Spawns one survivor per given skin in order and returns the advanced count, so the random
    /// fill continues after them.
    /// </summary>
    private static int spawnForcedSurvivors(List<CharacterSkinDefinition> availableSkinDefinitions, int currentSurvivor, CharacterSkinDefinition[] startSkins)
    {
        foreach (var skin in startSkins)
        {
            initializeCharacter(availableSkinDefinitions, skin);
            currentSurvivor++;
        }

        return currentSurvivor;
    }

    /// <summary>
    /// Taking the skin out of the pool keeps later random picks from reusing it; a skin not in the
    /// pool leaves the pool unchanged.
    /// </summary>
    private static void initializeCharacter(List<CharacterSkinDefinition> availableSkinDefinitions, CharacterSkinDefinition skin)
    {
        var character = CharacterGenerator.GenerateRandomCharacter(skin);
        RunStateFactory.Instance.AddCharacter(character);
        availableSkinDefinitions.Remove(skin);
    }
}
