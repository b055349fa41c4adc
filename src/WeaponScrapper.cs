/*
 * Sells weapons for parts through a confirm prompt. Single selling uses the weapon assigned with
 * SetItem, triggered by the sell button in Update or by a direct call. Bulk selling takes a list.
 * On confirm, the value is added to the balance, the weapons are removed from the inventory and
 * the panel refreshes.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class WeaponScrapper : MonoBehaviour
{
    private const string sellHeading = "interface/sell_button";
    private const string sellDescription = "interface/sell_description";
    private const string sellMultipleDescription = "interface/sell_multiple_description";
    private const string sellButton = "SellWeapon";

    [SerializeField] private Inventory weaponInventory;

    /// <summary>
    /// Null means nothing is selected; Update and HandleSellPressed both do nothing in that case.
    /// </summary>
    public InventoryWeaponRepresentation WeaponRep;
    private InputInformation inputInformation;
    private WeaponInventoryPanel weaponInventoryPanel;

    private void Start()
    {
        inputInformation = GameObjectSingleton<InputInformation>.Instance;
        weaponInventoryPanel = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<WeaponInventoryPanel>();
    }

    public void SetItem(InventoryWeaponRepresentation itemRep)
    {
        WeaponRep = itemRep;
    }

    public void ClearItem()
    {
        WeaponRep = null;
    }

    protected virtual void Update()
    {
        // The sell input is only read while a weapon is selected.
        if (WeaponRep != null && inputInformation.GetButtonDown(sellButton, false))
        {
            HandleSellPressed();
        }
    }

    public void HandleSellPressed()
    {
        if (WeaponRep == null) { return; }
        if (WeaponRep.Weapon == null) { return; }

        // The prompt callback uses this local copy, so a later ClearItem or SetItem does not
        // change which weapon gets sold on confirm.
        var cachedWeaponRep = WeaponRep;
        var popup = Popup.Instance;

        if (popup.IsExpanded)
        {
            return;
        }

        var balance = GameBalance.Instance;
        var description = string.Format(Loca.Get(sellDescription), cachedWeaponRep.Weapon.Name, cachedWeaponRep.Weapon.CurrentSellValue).ToUpper();
        popup.SetText(Loca.Get(sellHeading), description, false);
        popup.ShowPrompt(() =>
        {
            // The sell value is read again on confirm, so the credited amount is the weapon's
            // value at that moment.
            balance.PartsBalance.AddAmount(cachedWeaponRep.Weapon.CurrentSellValue);
            weaponInventory.RemoveFromInventory(cachedWeaponRep.Weapon);
            weaponInventoryPanel.RefreshInventory();

        }, cachedWeaponRep.Weapon.CurrentSellValue);
    }

    public void SellMultipleWeapons(List<IEquipable> weapons)
    {
        if(weapons == null || weapons.Count == 0)
        {
            return;
        }

        var popup = Popup.Instance;
        if (popup.IsExpanded)
        {
            return;
        }

        var balance = GameBalance.Instance;

        // Every entry must be an InventoryWeapon for the cast to give a value; the total is
        // computed once and the same amount is shown and credited.
        float weaponsValue = 0;
        foreach (var weapon in weapons)
        {
            weaponsValue += (weapon as InventoryWeapon).CurrentSellValue;
        }

        var description = string.Format(Loca.Get(sellMultipleDescription), weapons.Count, weaponsValue).ToUpper();
        popup.SetText(Loca.Get(sellHeading), description, false);
        popup.ShowPrompt(() =>
        {
            balance.PartsBalance.AddAmount(weaponsValue);
            foreach (var weapon in weapons)
            {
                weaponInventory.RemoveFromInventory(weapon);
            }
            weaponInventoryPanel.RefreshInventory();

        }, weaponsValue);
    }
}
