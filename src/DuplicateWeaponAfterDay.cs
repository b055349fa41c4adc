/*
 * When a wave is won, with probability Chance, adds a copy of an unassigned, non-legendary
 * inventory weapon back into the same inventory. The copy is picked at random among weapons that
 * share the rarity of the most expensive candidate. It keeps the original's type, level, mods and
 * repair state. The handler is attached in Start and detached in OnDestroy.
 */
using System.Linq;
using UnityEngine;

public class DuplicateWeaponAfterDay : MonoBehaviour
{

    #region Properties

    public float Chance
    {
        get
        {
            return chance;
        }

        set
        {
            chance = value;
        }
    }

    #endregion Properties

    #region Methods

    private void Start()
    {
        gameManager = RAGameManager.FindInstance();
        gameManager.WaveWonBegin += WaveWon;
    }

    private void OnDestroy()
    {
        if (gameManager != null)
        {
            gameManager.WaveWonBegin -= WaveWon;
        }
    }

    private void WaveWon(int wave)
    {
        // A Chance of 0 or less never duplicates. Random.value lies between 0 and 1, so a Chance
        // of 1 or more always passes the roll.
        if (chance <= 0)
        {
            return;
        }
        if (UnityEngine.Random.value > Chance)
        {
            return;
        }
        // Weapons held by a character and those of the legendary rarity are excluded, and the rest
        // are sorted from highest purchase price down.
        var weapons = weaponInventory
            .EquipablesInInventory
            .OfType<InventoryWeapon>()
            .Where(w => w.BuildInformation.WeaponType.Rarity != legendaryRarity && w.CharacterAssignedTo == null)
            .OrderByDescending(w => w.PriceToPurchase)
            .ToArray();
        if (weapons.Length == 0)
        {
            return;
        }
        // The rarity comes from the priciest weapon. The sort is stable, so when prices tie, the
        // weapon listed earlier in the inventory decides.
        Rarity highestRarity = weapons[0].BuildInformation.WeaponType.Rarity;
        var weaponsWithhighestRarity = weapons.Where(t => t.BuildInformation.WeaponType.Rarity == highestRarity).ToArray();
        InventoryWeapon colWep = weaponsWithhighestRarity[UnityEngine.Random.Range(0, weaponsWithhighestRarity.Length)];
        InventoryWeapon newWeapon = new InventoryWeapon(new WeaponBuildInformation()
        {
            WeaponType = colWep.BuildInformation.WeaponType,
            Level = colWep.BuildInformation.Level,
            ModSpecifications = colWep.BuildInformation.ModSpecifications,
            IsRepaired = colWep.IsRepaired
        });
        weaponInventory.AddToInventory(newWeapon, false);
    }

    #endregion Methods

    #region Fields

    [SerializeField]
    private float chance;

    [SerializeField]
    private Inventory weaponInventory;

    [SerializeField]
    private Rarity legendaryRarity;

    private RAGameManager gameManager;

    #endregion Fields
}
