/*
 * Gives a fresh run its starting special power and base item once, at scene start. The power and
 * the item are each chosen by the same priority: the daily mode's fixed choice, then a seeded
 * random pick from the specialization's pool, then the specialization's fixed initials outside the
 * tutorial. The choices are added to their inventories and equipped into slot 0. A delayed save
 * follows, and the power and base-item panels are refreshed.
 */
using DG.Tweening;
using System.Linq;
using UnityEngine;

public class InitialRunSpecializationItemProvider : MonoBehaviour
{
    [SerializeField]
    private Inventory powerInventory;

    [SerializeField]
    private Inventory itemInventory;

    [SerializeField]
    private SaveGameManager saveGameManager;

    [SerializeField]
    private BaseItemSlotManager itemSlotManager;

    [SerializeField]
    private SpecialPowerDefinition initialPower;

    private void Start()
    {
        RunSpecialization runSpecialization = GameObjectSingleton<RunSpecializationSelection>.Instance.CurrentRunSpecialization;
        SpecialPowerSlotManager specialPowerSlotManager = GameObjectSingleton<SpecialPowerSlotManager>.Instance;

        // A non-empty power inventory means this run already has its start gear, for example from
        // a loaded save, so nothing is added or equipped again.
        if (powerInventory.EquipablesInInventory.Any())
        {
            return;
        }

        // Seeded with the specialization's CurrentLevel, so the same value gives the same random
        // picks. The power is drawn before the item from this one generator, so swapping the two
        // blocks would change which item a seed yields.
        var random = new RandomNumberGeneration.Random(runSpecialization.CurrentLevel);
        // Starts from the serialized default, which stays when no branch replaces it, for example
        // when the initials hold no power.
        var initialPower = this.initialPower;
        BaseItemDefinition initialItem = null;
        if (GameObjectSingleton<DailyModeController>.Instance.Active)
        {
            initialPower = GameObjectSingleton<DailyModeController>.Instance.CurrentDailyModeInformation.Power;
            powerInventory.AddToInventory(initialPower, true);
        }
        else if (runSpecialization.randomPower)
        {
            initialPower = RandomEquipableProvider.RandomObject<SpecialPowerDefinition>(runSpecialization.possiblePowers, random);
            powerInventory.AddToInventory(initialPower, true);
        }
        else if (!GameObjectSingleton<TutorialManager>.Instance.Active)
        {
            // Every power among the initials goes into the inventory, but only the first one found
            // is equipped below.
            foreach (var initial in runSpecialization.Initials)
            {
                var power = initial as SpecialPowerDefinition;
                if (power != null)
                {
                    powerInventory.AddToInventory(power, true);
                }
            }

            UnityEngine.ScriptableObject initPower =
                runSpecialization.Initials.FirstOrDefault(i => i is SpecialPowerDefinition);
            if (initPower != null)
            {
                initialPower = initPower as SpecialPowerDefinition;
            }
        }
        else if (GameObjectSingleton<TutorialManager>.Instance.Active)
        {
            // In the tutorial, no power is equipped.
            initialPower = null;
        }

        if (GameObjectSingleton<DailyModeController>.Instance.Active)
        {
            initialItem = GameObjectSingleton<DailyModeController>.Instance.CurrentDailyModeInformation.Item;
            itemInventory.AddToInventory(initialItem, true);
        }
        else if (runSpecialization.randomItem)
        {
            initialItem = RandomEquipableProvider.RandomObject<BaseItemDefinition>(runSpecialization.possibleItems, random);
            itemInventory.AddToInventory(initialItem, true);
        }
        else if (!GameObjectSingleton<TutorialManager>.Instance.Active)
        {
            foreach (var initial in runSpecialization.Initials)
            {
                var item = initial as BaseItemDefinition;
                if (item != null)
                {
                    itemInventory.AddToInventory(item, true);
                }
            }

            initialItem =
                runSpecialization.Initials.FirstOrDefault(i => i is BaseItemDefinition) as BaseItemDefinition;
        }


        if (initialItem != null)
        {
            // Only the first slot of each slot manager is filled here.
            itemSlotManager.Slots[0].Equip(initialItem);
        }

        if (initialPower != null)
        {
            specialPowerSlotManager.Slots[0].Equip(initialPower);
        }

        // Runs 0.1 s later; the third argument true makes DOTween use unscaled time, so the save
        // happens even with time scale at zero.
        DOVirtual.DelayedCall(0.1f, () =>
        {
            saveGameManager.Save();
            saveGameManager.Persist();
        }, true);

        // Either panel may be absent from the scene, so each refresh is skipped when the lookup
        // returns null.
        var powerSlotsPanel = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<SpecialPowerSlotsPanel>();
        if (powerSlotsPanel != null)
        {
            powerSlotsPanel.UpdatePowers();
        }

        var baseSlots = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<BaseSlotsPanel>();
        if (baseSlots != null)
        {
            baseSlots.UpdateBaseItems();
        }
    }
}
