/*
 * Event mission that grants random equipables from configured lists, using a generator seeded from
 * the run seed plus the current wave number. Starting the mission hands two callbacks to
 * DoAfterLoadingScreen: CalculateItems, and the StartTransfer of the
 * GameBalanceTempToPermTransition singleton. CalculateItems adds the rolled items to their
 * inventories, force-caches each with that singleton, and then marks the event finished.
 */
using UnityEngine;
using System;
using System.Linq;

public class GiveEquippable : GenericEventMission, ILockableMission {

    private readonly AbstractScriptableListWithAmount[] possibleItems;
    private readonly RandomNumberGeneration.Random randomGenerator;

    private readonly string locaDescription;
    private readonly string name;
    private readonly int level;

    public GiveEquippable(AbstractScriptableListWithAmount[] items, Sprite picture, string locaName, string locaDesc,
        int level, string id) {
        this.possibleItems = items;
        // The seed is the run seed plus the wave number, e.g. seed 1000 at wave 7 seeds with 1007,
        // so the same run and wave reproduce the same rolls.
        this.randomGenerator = new RandomNumberGeneration.Random(RunStateFactory.Instance.RandomGeneratorForRun.Seed + RAGameManager.FindInstance().WaveInfo.WaveNumber);
        this.Picture = picture;
        this.name = locaName;
        this.locaDescription = locaDesc;
        this.level = level;
        this.MissionId = id;
    }

    /// <summary>
    /// True when every list either allows duplicates or still has at least amount entries not
    /// already in its inventory; an empty possibleItems array counts as true.
    /// </summary>
    public bool Activatable  => possibleItems.All(item => item.mustBeUnique == false ||
                                    item.possibleItemList.Objects<IEquipable>().Except(item.inventory.EquipablesInInventory).ToArray().Length >= item.amount);

    public override string NameKey => name;
    public override string Name => Loca.Get(NameKey);
    public override string Description => Loca.Get(locaDescription);
    public override Sprite Picture { get; }

    public override void StartMission() {
        var doAfterLootScreenFinish = new Action(GameObjectSingleton<GameBalanceTempToPermTransition>.Instance.StartTransfer);

        var doBeforeLootScreenStart = new Action(CalculateItems);

        DoAfterLoadingScreen(doAfterLootScreenFinish, doBeforeLootScreenStart);
    }

    private void CalculateItems() {
        foreach (var item in possibleItems) {
            // Each list yields amount items, one roll per pass.
            for (int i = 0; i < item.amount; i++) {
                var actualObjects = item.possibleItemList.Objects<UnityEngine.ScriptableObject>().ToList();
                // An empty list is skipped for this pass rather than failing.
                if (actualObjects.Count == 0)
                    continue;

                // The type of the first entry decides how the whole list is handled.
                if (actualObjects[0] is WeaponTypeSpecification) {
                    // Weapons are picked from the full list, without excluding owned ones, and are
                    // created at this mission's level.
                    var asWeapon = new InventoryWeapon(actualObjects[randomGenerator.Next(0, actualObjects.Count)] as WeaponTypeSpecification, level);
                    item.inventory.AddToInventory(asWeapon, false);
                    asWeapon.Repair(false);
                    GameObjectSingleton<GameBalanceTempToPermTransition>.Instance.ForceCacheItem(asWeapon);
                } else if (actualObjects[0] is BaseItemDefinition) {

                    // Items and powers exclude equipables already in the inventory, and this
                    // exclusion is recomputed on each pass, after the previous pick was added.
                    var possibleItemDef = item.possibleItemList.Objects<BaseItemDefinition>().Except<IEquipable>(item.inventory.EquipablesInInventory).ToArray();
                    var asItem = possibleItemDef[randomGenerator.Next(0, possibleItemDef.Length)] as BaseItemDefinition;
                    item.inventory.AddToInventory(asItem, false);
                    GameObjectSingleton<GameBalanceTempToPermTransition>.Instance.ForceCacheItem(asItem);
                } else if (actualObjects[0] is SpecialPowerDefinition) {
                    var possibleItemDef = item.possibleItemList.Objects<SpecialPowerDefinition>().Except<IEquipable>(item.inventory.EquipablesInInventory).ToArray();
                    var asPower = possibleItemDef[randomGenerator.Next(0, possibleItemDef.Length)] as SpecialPowerDefinition;
                    item.inventory.AddToInventory(asPower, false);
                    GameObjectSingleton<GameBalanceTempToPermTransition>.Instance.ForceCacheItem(asPower);
                }
            }
        }
        RAGameManager.FindInstance().MarkEventFinished();
    }
}
