/*
 * Saves and loads the weapon inventory to an ES3 file under one key. Saving turns each
 * InventoryWeapon into a record of GUIDs, character id, repair state, mod inputs and level.
 * Loading looks the GUIDs up in the type and mod lists, rebuilds the weapons without re-rolling
 * their mods, and re-assigns each weapon to its character once SurvivorManager reports that
 * spawning has finished.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;

public class WeaponInventoryPersistency : ScriptableObject, ISubPersistencyModule
{
    private const string weaponInventorySaveKey = "weaponInventory";
    [SerializeField]
    private Inventory weaponInventory;

    [SerializeField]
    private WeaponTypeList weaponTypeList;
    [SerializeField]
    private WeaponModList weaponModList;

    private RunPersistencyManager _runPersistencyManager;

    public void Save(ES3File es3)
    {

        // Equipables that are not InventoryWeapon are left out of the save.
        InventoryWeaponSerialization[] serializedWeapons = weaponInventory.EquipablesInInventory
            .Select(i => i as InventoryWeapon)
            .Where(i => i != null)
            .Select(ConvertInventoryWeaponToSerialization)
            .ToArray();

        es3.Save(weaponInventorySaveKey, serializedWeapons);
    }

    public static InventoryWeaponSerialization ConvertInventoryWeaponToSerialization(InventoryWeapon i)
    {
        // A weapon without mod specs saves null mods. The level is read from InspectionInstance,
        // which builds that instance if none is cached.
        return new InventoryWeaponSerialization()
        {
            weaponId = i.BuildInformation.WeaponType.GUID,
            characterId = i.CharacterID,
            isRepaired = i.IsRepaired,
            modSpecs = i.BuildInformation.ModSpecifications?.Select((m) =>  new InventoryWeaponModSpec() {  modFactoryId = m.ModFactory.GUID, modInputs = m.ModInputs, isBonusMod = m.IsBonusMod}).ToArray(),
            weaponLevel = i.InspectionInstance.Level
        };
    }

    public void Load(ES3File es3, float loadedVersion, float currentVersion)
    {
        // The inventory is emptied even when no save key exists, so loading an empty save leaves
        // no weapons.
        weaponInventory.Clear();

        if (!es3.KeyExists(weaponInventorySaveKey))
        {
            return;
        }

        // ToArray runs the Select once; a lazy query would subscribe a new spawn callback each
        // time it was enumerated.
        InventoryWeapon[] savedWeapons = es3.Load<InventoryWeaponSerialization[]>(weaponInventorySaveKey)
            .Select((i) =>
            {
                // The character is null when the record has no id or when no character has a
                // matching GUID.
                Character character = i.characterId != null ? 
                    RunStateFactory.Instance.Characters.FirstOrDefault((c) => c.GUID == i.characterId) : null;

                InventoryWeapon weapon = convertSerializedWeaponToInventoryWeapon(i);

                SurvivorManager sManager = GameObjectSingleton<SurvivorManager>.Instance;

                // Declared as null first so the lambda can refer to itself and unsubscribe after
                // its first call, which makes each assignment one-shot.
                Action<IEnumerable<CharacterBehaviour>> SpawningCallback = null;

                SpawningCallback = (l) =>
                {
                    CharacterBehaviour survivor = GameObjectSingleton<SurvivorManager>.Instance.BehaviourForCharacter(character);

                    if (survivor != null)
                    {
                        weapon.Assign(survivor);
                    }
                
                    sManager.FinishedSpawning -= SpawningCallback;
                };

                sManager.FinishedSpawning += SpawningCallback;
            
                return weapon;

            })
            .ToArray();

        foreach (InventoryWeapon savedWeapon in savedWeapons)
        {
            weaponInventory.AddToInventory(savedWeapon, false);
        }
    }

    public InventoryWeapon convertSerializedWeaponToInventoryWeapon(InventoryWeaponSerialization i)
    {
        WeaponTypeSpecification typeSpec = weaponTypeList.Objects<WeaponTypeSpecification>().ObjectWithGuid(i.weaponId);
        WeaponModSpec[] modInputs = i.modSpecs?.Select((m) =>
        {
            AbstractWeaponModFactory factory =
                weaponModList.Objects<AbstractWeaponModFactory>().ObjectWithGuid(m.modFactoryId);

            return new WeaponModSpec()
            {
                ModFactory = factory,
                ModInputs = m.modInputs,
                IsBonusMod = m.isBonusMod
            };
        }).ToArray();

        int weaponLevel = i.weaponLevel;

        // The build-information constructor keeps the saved mods instead of rolling new ones.
        InventoryWeapon weapon =
            new InventoryWeapon(new WeaponBuildInformation()
            {
                WeaponType = typeSpec,
                ModSpecifications = modInputs,
                Level = weaponLevel,
                IsRepaired = i.isRepaired
            });

        // The saved id is restored straight away, so the weapon reads as equipped before the spawn
        // callback assigns it.
        weapon.CharacterID = i.characterId;

        return weapon;
    }

    public void Clear(ES3File es3)
    {
        weaponInventory.Clear();
        es3.DeleteKey(weaponInventorySaveKey);
    }
}
