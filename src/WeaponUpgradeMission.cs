/*
 * Event mission that adds random bonus mods to equipped weapons. After the loading screen, AddMods
 * takes each equipped weapon assigned to a character and appends amount rolled mod specs to its
 * build. It then replaces the weapon in the inventory with one built from the new build, assigns
 * that weapon to the same character, and marks the event finished. Rolls come from the generator
 * handed in by the creator.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using ZENRIVAN.Games;

public class WeaponUpgradeMission : GenericEventMission
{
    private readonly Inventory inventory;
    private readonly RandomNumberGeneration.Random randomGenerator;
    private readonly int amount;

    private readonly string locaDescription;
    private WeaponStatsModifierFactory[] mods;
    private readonly string name;

    public WeaponUpgradeMission(Inventory inventory, Sprite picture, string locaName, string locaDesc, WeaponStatsModifierFactory[] possibleMods, int number, RandomNumberGeneration.Random randomGen, string id) {
        this.inventory = inventory;
        this.randomGenerator = randomGen;
        this.Picture = picture;
        this.name = locaName;
        this.locaDescription = locaDesc;
        this.mods = possibleMods;
        this.amount = number;
        this.MissionId = id;
    }


    public override string NameKey => name;
    public override string Name => Loca.Get(NameKey);
    public override string Description => Loca.Get(locaDescription);
    public override Sprite Picture { get; }

    public override void StartMission() {
        var doAfterLoadScreenFinish = new Action(
            () => {
                AddMods();

            });

        var doBeforeLoadScreenStart = new Action(() =>
        {

        });

        DoAfterLoadingScreen(doBeforeLoadScreenStart, doAfterLoadScreenFinish);
    }

    private void AddMods() {
        // ToArray takes a snapshot of the weapons, since the loop removes and adds inventory
        // entries.
        var allWeaponsEquipped = inventory.EquipablesInInventory.Where(t => t.IsEquipped == true).OfType<InventoryWeapon>().Where(t => t.CharacterAssignedTo != null).
                                                                                                               ToArray();
        foreach (var weap in allWeaponsEquipped) {
            var weaponBuild = weap.BuildInformation;
            // Copies the existing mod specs so that new ones are appended, e.g. amount 2 on a
            // weapon with 3 specs gives 5.
            var modspecsList = new List<WeaponModSpec>(weaponBuild.ModSpecifications);
            var possibleMods = weaponBuild.WeaponType.WeightedStatModifierList;
            for (int i = 0; i < amount; ++i) {
                // If the weapon type has no possible mods, nothing is added, but the weapon is
                // still rebuilt and replaced.
                if (possibleMods.Length == 0)
                    continue;

                // The modifier comes from the weapon type's own list, picked by index from
                // randomGenerator, and its factory rolls its parameters.
                var rolledMod = possibleMods[randomGenerator.Next(0, possibleMods.Length)];
                var rolledInputs = rolledMod.modFactory.RollParameters();
                var rolledModSpec = new WeaponModSpec {
                    ModFactory = rolledMod.modFactory,
                    ModInputs = rolledInputs,
                    IsBonusMod = true
                };
                modspecsList.Add(rolledModSpec);
            }
            weaponBuild.ModSpecifications = modspecsList.ToArray();
            // The character is read before Detach so that the rebuilt weapon can be assigned back
            // to it.
            var character = weap.CharacterAssignedTo;
            var newWeapon = new InventoryWeapon(weaponBuild);
            weap.Detach();
            inventory.RemoveFromInventory(weap);
            inventory.AddToInventory(newWeapon, true);
            newWeapon.Assign(character);
        }
        RAGameManager.FindInstance().MarkEventFinished();
    }
}
