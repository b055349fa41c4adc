/*
 * Picks a skin for a new survivor and spawns that survivor with a random starting weapon.
 * SkinSelecterHelper prefers skins that no run character wears, optionally only special ones, and
 * falls back to the whole allowed list when none are free. SurvivorSpawnLoot adds the generated
 * character to the run state, places it through SurvivorManager, equips it and raises
 * SpawnedSurvivor. The spawning methods then destroy the component.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class SkinSelecterHelper
{
    public static CharacterSkinDefinition GetRandomFreeSkin(AbstractScriptableObjectList availableSkins, bool onlySpecialSkin)
    {
        RandomNumberGeneration.Random rng = RunStateFactory.Instance.RandomGeneratorForRun;

        List<CharacterSkinDefinition> skinsInUse = RunStateFactory.Instance.Characters.Select(t => t.Representation.Skin).ToList();
        List<CharacterSkinDefinition> freeSkinPrefabs = availableSkins.Objects<CharacterSkinDefinition>().ToList();

        if (GameObjectSingleton<DailyModeController>.Instance.Active)
        {
            // In daily mode, skins that have an unlock code are excluded from both the free set
            // and the fallback list.
            freeSkinPrefabs.RemoveAll(s => !string.IsNullOrEmpty(s.UnlockCode));
        }
        
        List<CharacterSkinDefinition> freeSkins = new List<CharacterSkinDefinition>(freeSkinPrefabs).Except(skinsInUse).ToList();

        // The special-only filter applies only when at least one free special skin exists;
        // otherwise any free skin is kept.
        if (onlySpecialSkin)
        {
            if (freeSkins.Any(s => s.IsSpecialSkin))
            {
                freeSkins.RemoveAll(s => !s.IsSpecialSkin);
            }
        }

        // When every allowed skin is already worn, the fallback makes a duplicate skin possible.
        if (freeSkins.Count == 0)
        {
            freeSkins = freeSkinPrefabs.ToList();
        }

        // Next(0, Count) gives an index below Count. An empty list at this point would throw.
        return freeSkins[rng.Next(0, freeSkins.Count)];
    }
}


public class SurvivorSpawnLoot : MonoBehaviour
{
    [SerializeField]
    private AbstractScriptableObjectList availableSkins;
    public AbstractScriptableObjectList AvailableSkins { get => availableSkins; set => availableSkins = value; }

    private SurvivorManager manager;

    [SerializeField]
    private AbstractScriptableObjectList[] possibleInitialWeaponProviders;
    private RandomNumberGeneration.Random randomGeneratorForRun;
    private bool SpawnOnStart = true;
    [SerializeField]
    private bool requiresSpecialSkin;
    [SerializeField]
    private Inventory weaponInventory;
    public event Action<CharacterBehaviour, SurvivorSpawnLoot> SpawnedSurvivor;
    // Start is called before the first frame update
    private void Start()
    {
        if (SpawnOnStart)
        {
            SpawnCharacter();
        }
    }

    public void SpawnCharacterWithForcedSkin(CharacterSkinDefinition skin)
    {
        CreateCharacterWithSkin(skin);
        // Destroys only this component, not its GameObject, so this spawner cannot spawn again.
        Destroy(this);
    }

    /// <summary>
    /// Spawns a new random survivor.
    /// </summary>
    public void SpawnCharacter()
    {
        Character[] aliveCharacters = RunStateFactory.Instance.Characters.Where(c => !c.Stats.IsDead).ToArray();

        var skin = SkinSelecterHelper.GetRandomFreeSkin(availableSkins, requiresSpecialSkin);


        CreateCharacterWithSkin(skin);
        Destroy(this);
    }

    public void CreateCharacterWithSkin(CharacterSkinDefinition skin)
    {
        // At the survivor cap nothing is created, yet both spawning methods still destroy the
        // component afterwards.
        if (GameObjectSingleton<SurvivorManager>.Instance.AliveSurvivorsInTeam.Length >= SurvivorManager.MaximumSurvivors)
        {
            return;
        }
        // Cached here because equipWeapon reads it later in the same call.
        this.randomGeneratorForRun = RunStateFactory.Instance.RandomGeneratorForRun;
        manager = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<SurvivorManager>();
        var character = CharacterGenerator.GenerateRandomCharacter(skin);
        // Records the current wave number as the day the character was found.
        character.Stats.DayFound = RAGameManager.FindInstance().WaveInfo.WaveNumber;

        RunStateFactory.Instance.AddCharacter(character);

        CharacterBehaviour ch = manager.SpawnSpecificSurvivorAtPosition(character, transform.position);

        this.equipWeapon(ch);

        this.SpawnedSurvivor?.Invoke(ch, this);
    }

    /// <summary>
    /// Gives the character a random initial weapon and assigns it to the character.
    /// </summary>
    private void equipWeapon(CharacterBehaviour charbehav)
    {
        int wave = RAGameManager.FindInstance().WaveInfo.WaveNumber;

        // Pools the weapons from every provider, so each entry is equally likely whatever list it
        // came from. For example, lists of 2 and 3 weapons give each weapon a 1 in 5 chance.
        WeaponTypeSpecification[] possibleWeapons = this.possibleInitialWeaponProviders.SelectMany(w => w.Objects<WeaponTypeSpecification>()).ToArray();
        WeaponTypeSpecification weaponTypeToEquip = possibleWeapons[this.randomGeneratorForRun.Next(0, possibleWeapons.Length)];

        InventoryWeapon iw = new InventoryWeapon(weaponTypeToEquip, wave);

        weaponInventory.AddToInventory(iw, true);
        iw.Repair(true);
        iw.Assign(charbehav);
    }
}
