/*
 * Before an area is left, checks for spare weapons, base items and special powers that could still
 * be equipped, then either continues at once or shows a warning popup. One finding gets its own
 * message; two or more share a combined one. The callback is handed to the popup prompt, except
 * during the tutorial, where it is dropped. The manager lookups in Start must have run before
 * CheckForWarning is called.
 */
using System;
using System.Linq;
using DG.Tweening;
using UnityEngine;

// Place on a button which equals "Leave this area". 
// Warn about 1. unquipped weapons, 2. unequipped base items, 3. unequipped special powers.
public class UnequippedWarning : MonoBehaviour
{
    const string warning_title = "interface/warning";
    const string warning_unequipped_weapon = "interface/warning_unequipped_weapon";
    const string warning_unequipped_base_item = "interface/warning_unequipped_base_item";
    const string warning_unequipped_special_power = "interface/warning_unequipped_special_power";
    const string warning_unequipped_multiple = "interface/warning_unequipped_multiple";
    const string warning_continue = "interface/warning_continue";

    [Header("Special Powers")]
    [SerializeField] Inventory specialPowerInventory;
    [Header("Base Items")]
    [SerializeField] Inventory baseItemInventory;
    [SerializeField] BaseItemSlotManager baseItemSlotManager;
    [Header("Weapons")]
    [SerializeField] Inventory weaponInventory;
    [SerializeField] bool includeBrokenWeapons;

    SurvivorManager survivorManager;
    SpecialPowerSlotManager specialPowerSlotManager;

    void Start()
    {
        survivorManager = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<SurvivorManager>();
        specialPowerSlotManager = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<SpecialPowerSlotManager>();
    }

    public void CheckForWarning(Action callback)
    {
        var totalMissingWarnings = 0;
        var unequippedWeaponWarn = HasUnequippedWeapon();
        if (unequippedWeaponWarn) totalMissingWarnings++;
        var unequippedBaseItemWarn = HasUnequippedBaseItem();
        if (unequippedBaseItemWarn) totalMissingWarnings++;
        var unequippedSpecialPower = HasUnequippedSpecialPower();
        if (unequippedSpecialPower) totalMissingWarnings++;

        // With nothing missing, the callback runs immediately and no popup appears.
        if (totalMissingWarnings == 0)
        {
            callback?.Invoke();
        }
        else if (totalMissingWarnings == 1)
        {
            if (unequippedWeaponWarn)
            {
                DisplayWarning(warning_unequipped_weapon, callback);
            }
            else if (unequippedBaseItemWarn)
            {
                DisplayWarning(warning_unequipped_base_item, callback);
            }
            else if (unequippedSpecialPower)
            {
                DisplayWarning(warning_unequipped_special_power, callback);
            }
        }
        else
        {
            DisplayWarning(warning_unequipped_multiple, callback);
        }
    }

    bool HasUnequippedWeapon()
    {
        // Warns only when a survivor could still take a weapon and a free one exists. For example,
        // 3 alive survivors with 2 equipped and 1 spare gives true, while 3 equipped gives false.
        var aliveSurvivors = survivorManager.AliveSurvivorsInTeam.Count();
        // Each equipable here is cast to InventoryWeapon, and with includeBrokenWeapons set,
        // broken weapons count too. The query is deferred and is enumerated twice below.
        var repairedWeapons = weaponInventory.EquipablesInInventory.Where(t => (t as InventoryWeapon).IsRepaired || includeBrokenWeapons);
        var equippedWeapons = repairedWeapons.Where(t => t.IsEquipped).Count();
        var unequippedWeapons = repairedWeapons.Where(t => !t.IsEquipped).Count();
        return (equippedWeapons < aliveSurvivors && unequippedWeapons != 0);
    }

    bool HasUnequippedBaseItem()
    {
        int unlockedSlotCount = baseItemSlotManager.UnlockedSlotCount;
        var equippedWeapons = baseItemInventory.EquipablesInInventory.Where(t => t.IsEquipped).Count();
        var unequippedWeapons = baseItemInventory.EquipablesInInventory.Where(t => !t.IsEquipped).Count();
        // Same rule as for weapons, measured against unlocked slots. For example, 2 slots with 1
        // equipped and 1 spare gives true.
        return (equippedWeapons < unlockedSlotCount && unequippedWeapons != 0);
    }

    bool HasUnequippedSpecialPower()
    {
        // The slot count comes from the SpecialPowerSlotManager found in Start.
        int unlockedSlotCount = specialPowerSlotManager.UnlockedSlotCount;
        var equippedWeapons = specialPowerInventory.EquipablesInInventory.Where(t => t.IsEquipped).Count();
        var unequippedWeapons = specialPowerInventory.EquipablesInInventory.Where(t => !t.IsEquipped).Count();
        return (equippedWeapons < unlockedSlotCount && unequippedWeapons != 0);
    }

    void DisplayWarning(string warning, Action callback)
    {
        Popup popup = Popup.Instance;
        string popupText = Loca.Get(warning);
        // In the tutorial the callback is cleared, so the prompt gets nothing to proceed with, and
        // the continue text is not appended.
        if (GameObjectSingleton<TutorialManager>.Instance.Active)
        {
            callback = null;
        }
        else
        {
            popupText += " " + Loca.Get(warning_continue);
        }

        popup.SetText(Loca.Get(warning_title), popupText, false);
        popup.ShowPrompt(callback, 0f);
    }
}
