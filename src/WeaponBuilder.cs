/*
 * Builds weapons in two stages. RollModifiers chooses mod factories with rolled parameters, and
 * CreateRandomWeaponBuildInformation stores them with the type. BuildWeapon then asks each factory
 * to create its mod from those parameters. Forced modifiers come first. They are followed by
 * NumOfModifiers random draws, plus any bonus count for the type's rarity.
 */
using System;
using System.Linq;
using UnityEngine;

public class WeaponBuilder
{
    public static WeaponInstance BuildRandomWeaponForType(WeaponTypeSpecification type)
    {
        WeaponBuildInformation information = CreateRandomWeaponBuildInformation(type);
        return BuildWeapon(information);
    }

    public static WeaponBuildInformation CreateRandomWeaponBuildInformation(WeaponTypeSpecification type)
    {
        WeaponBuildInformation result = new WeaponBuildInformation();
        result.WeaponType = type;

        WeaponModSpec[] specifications = RollModifiers(type);
        // An empty roll leaves ModSpecifications unset, and BuildWeapon treats null as no mods.
        if (specifications.Length != 0)
        {
            result.ModSpecifications = specifications;
        }
        return result;
    }

    public static WeaponModSpec[] RollModifiers(WeaponTypeSpecification type)
    {
        var result = new System.Collections.Generic.List<WeaponModSpec>();

        // A separate list, so removing single-use mods doesn't touch the type's own collection.
        var possibleMods = new System.Collections.Generic.List<AbstractWeaponModFactory>(type.AllAvailableModifiers.Select(t => t.modFactory));

        // Execute forced mods.
        var forcedMods = new System.Collections.Generic.List<AbstractWeaponModFactory>(type.ForcedModifiers.Select(t => t.modFactory));
        // Forced mods are not removed from possibleMods and can be drawn again as normal mods.
        foreach (AbstractWeaponModFactory modFactory in forcedMods)
        {
            result.Add(new WeaponModSpec()
            {
                ModFactory = modFactory,
                ModInputs = modFactory.RollParameters()
            });
        }

        // Add possible bonus mods
        int bonusMods = 0;
        BonusWeaponModifier bonusWeaponModifier = SingletonLookup.Instance.InstanceOfType<BonusWeaponModifier>();
        if (bonusWeaponModifier != null)
        {
            // With no BonusWeaponModifier registered, the bonus stays 0.
            bonusMods = bonusWeaponModifier.BonusModsForRarity(type.Rarity);
        }


        // Execute normal mods.
        for (int i = 0; i < type.NumOfModifiers + bonusMods; i++)
        {
            // Drawing stops early once single-use mods run out, so fewer mods than requested may
            // be added.
            if (possibleMods.Count == 0)
            {
                break;
            }

            AbstractWeaponModFactory selectedMod = possibleMods[UnityEngine.Random.Range(0, possibleMods.Count)];
            WeaponModInput[] inputs = selectedMod.RollParameters();

            if (!selectedMod.CanBeUsedMultipleTimes())
            {
                // Reusable factories stay in the pool and can be picked again.
                possibleMods.Remove(selectedMod);
            }
            var weaponModSpec = new WeaponModSpec()
            {
                ModFactory = selectedMod,
                ModInputs = inputs,
            };

            // add last mods as bonus
            weaponModSpec.IsBonusMod = i >= type.NumOfModifiers;
            // With NumOfModifiers 2 and 1 bonus, iterations 0 and 1 are normal and iteration 2 is
            // flagged as a bonus. If the pool empties early, the bonus draws are lost first.
            result.Add(weaponModSpec);
        }

        return result.ToArray();
    }

    public static WeaponInstance BuildWeapon(WeaponBuildInformation buildInformation)
    {
        WeaponTypeSpecification weaponType = buildInformation.WeaponType;

        IWeaponMod[] mods = new IWeaponMod[0];
        if (buildInformation.ModSpecifications != null)
        {
            // Parameters were fixed when rolled; here they are only handed to each factory.
            mods = buildInformation.ModSpecifications.Select(i => i.ModFactory.CreateInstance(i.ModInputs)).ToArray();
        }

        return new WeaponInstance()
        {
            WeaponType = weaponType,
            Mods = mods,
            Level = buildInformation.Level,
        };
    }
}
