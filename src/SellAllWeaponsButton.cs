/*
 * A sell-all button for one weapon rarity: it shows itself only when the weapon inventory holds
 * unequipped weapons of that rarity, and HandleSell sells all of them. Start tints the button and
 * coin icon with the rarity's color, subscribes to the inventory panel's open state and to item
 * added and removed events, and then runs a first check. Every check while the panel is open
 * raises OnVisibilityChanged, which SellAllRarityPanel uses to switch its background.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SellAllWeaponsButton : MonoBehaviour
{
    [SerializeField]
    private Rarity targetRarity;
    [SerializeField]
    private Inventory weaponInventory;
    [SerializeField]
    private Image colorable;
    [SerializeField]
    private AbstractExpandablePanel inventoryPanel;
    [SerializeField]
    private Image coinImage;

    private WeaponScrapper weaponScrapper;

    public event Action<bool> OnVisibilityChanged;

    private void Start()
    {
        colorable.color = targetRarity.Color;

        weaponScrapper = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<WeaponScrapper>();

        //register for changes

        var outline = GetComponent<OutlineButton>();

        if (outline != null)
        {
            outline.UpdateColor(targetRarity.Color);
        }

        inventoryPanel.OnOpenStateChanged += CheckIfActive;

        weaponInventory.ItemAdded += itemChanged;
        weaponInventory.ItemRemoved += itemChanged;

        coinImage.sprite = targetRarity.RarityIcon;
        coinImage.color = targetRarity.Color;
        coinImage.SetNativeSize();

        // Treats the panel as open for the first check, so visibility is correct before the panel
        // reports any state.
        CheckIfActive(true);
    }

    private void OnDestroy()
    {
        //unregister

        if (weaponInventory != null)
        {
            inventoryPanel.OnOpenStateChanged -= CheckIfActive;
        }

        if (weaponInventory != null)
        {
            weaponInventory.ItemAdded -= itemChanged;
            weaponInventory.ItemRemoved -= itemChanged;
        }
    }

    private void CheckIfActive(bool isPanelOpen)
    {
        // Closing the panel changes nothing, and the button keeps its last visibility. The
        // subscriptions stay live while the object is inactive, so inventory changes can switch it
        // back on.
        if (isPanelOpen)
        {
            var enableButton = GetWeapons().Count > 0;
            gameObject.SetActive(enableButton);

            if (OnVisibilityChanged != null)
            {
                OnVisibilityChanged(enableButton);
            }
        }
    }

    private void itemChanged(IEquipable item)
    {
        CheckIfActive(true);
    }

    private void itemChanged(IEquipable item, bool systemAdd)
    {
        CheckIfActive(true);
    }

    private List<IEquipable> GetWeapons()
    {
        // Only unequipped InventoryWeapon items whose weapon type has the target rarity count;
        // IsWeaponSellable rejects every other equipable.
        return weaponInventory.EquipablesInInventory.Where(t => !t.IsEquipped && IsWeaponSellable(t)).ToList();
    }

    private bool IsWeaponSellable(IEquipable equippable)
    {
        if (equippable is InventoryWeapon weapon)
        {
            if (weapon.BuildInformation.WeaponType.Rarity == targetRarity)
            {
                return true;
            }

            return false;
        }

        return false;
    }

    public void HandleSell()
    {
        weaponScrapper.SellMultipleWeapons(GetWeapons());
    }
}
