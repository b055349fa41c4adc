/*
 * Wraps a weapon's build information as an item that can be sold, repaired and equipped. A runtime
 * weapon instance is built lazily from that build information and cached for inspection and
 * equipping; repairing drops the cache so the next read rebuilds it. Assign and Detach keep the
 * assigned character, the stored character id and the runtime instance's equip state in step, and
 * they raise EquipStatusChanged through the CharacterAssignedTo setter.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;

public class InventoryWeapon : IEquipable, IMerchantSellable
{
    
    public WeaponBuildInformation BuildInformation { get; }

    public float BaseSellValue
    {
        get
        {
            return 4;
        }
    }

    public float CurrentSellValue
    {
        get
        {
            // Example: with a rarity multiplier of 1.5 and the default RepairCost of 10, an
            // unrepaired weapon is worth round(4 × 1.5) = 6 and a repaired one round(6 + 5) = 11.
            float value = BaseSellValue * this.BuildInformation.WeaponType.Rarity.WeaponWorthMultiplier;

            if (IsRepaired)
            {
                value += RepairCost / 2;
            }

            return Mathf.Round(value);
        }
    }

    public bool NeedsToBeRepaired
    {
        get
        {
            return !IsRepaired;
        }
    }

    public float RepairCost { get; set; } = 10;

    public bool IsRepaired
    {
        get
        {
            return BuildInformation.IsRepaired;
        }
    }

    private CharacterBehaviour _characterAssignedTo;
    private string _characterId;
    private WeaponInstance _inspectionInstance;

    public event Action<InventoryWeapon, bool> WeaponRepaired;


    public InventoryWeapon(WeaponTypeSpecification typeSpec, int level)
    {
        // Rolls a fresh set of modifiers for the type, while the other constructor keeps the
        // modifiers it is given.
        this.BuildInformation = new WeaponBuildInformation() { WeaponType = typeSpec, Level = level };
        WeaponModSpec[] modSpecs = WeaponBuilder.RollModifiers(this.BuildInformation.WeaponType);
        this.BuildInformation.ModSpecifications = modSpecs;
    }

    public InventoryWeapon(WeaponBuildInformation buildInfo)
    {
        this.BuildInformation = buildInfo;
    }

    public void Repair(bool systemRepair)
    {
        // Clearing the cached instance makes the next InspectionInstance read rebuild it from the
        // now-repaired build information.
        _inspectionInstance = null;
        
        BuildInformation.IsRepaired = true;

        WeaponRepaired?.Invoke(this, systemRepair);
    }

    public WeaponInstance InspectionInstance
    {
        get
        {
            // Built on first read and reused until Repair clears it.
            WeaponInstance newInstance = _inspectionInstance ?? (_inspectionInstance = WeaponBuilder.BuildWeapon(this.BuildInformation));
            return newInstance;
        }
    } 
    public float DamagePerSecond
    {
        get
        {
            WeaponInstance instance = this.InspectionInstance;
            return instance.AttacksPerSeconds * instance.Damage;
        }
    }

    private string characterID = string.Empty;

    public CharacterBehaviour CharacterAssignedTo
    {
        get
        {
            return _characterAssignedTo;
        }
        private set
        {
            _characterAssignedTo = value;
            this.EquipStatusChanged?.Invoke(this);
        }
    }

    public event Action<IEquipable> EquipStatusChanged;


    public void Assign(CharacterBehaviour character)
    {
        // Setting this raises EquipStatusChanged before the id and runtime instance are updated.
        // The character must be non-null, since its Character.GUID is read.
        CharacterAssignedTo = character;
        CharacterID = character.Character.GUID;
        this.InspectionInstance.Equip(character);
    }

    public void Detach()
    {
        // The Equals(null) test also catches a Unity object that has been destroyed while this
        // reference is still held.
        if (CharacterAssignedTo != null && !CharacterAssignedTo.Equals(null))
        {
            this.CharacterAssignedTo.Character.Stats.WeaponItemSlot = null;
        }

        this.CharacterAssignedTo = null;
        this.InspectionInstance.Dequip();
        this.CharacterID = string.Empty;
    }

    public string CharacterID
    {
        get
        {
            return this.characterID;
        }
        set
        {
            this.characterID = value;
        }
    }

    public Sprite Icon
    {
        get
        {
            return this.BuildInformation.WeaponType.WeaponInformation.WeaponIcon;
        }
    }

    public string Name
    {
        get
        {
            return BuildInformation.WeaponType.WeaponInformation.WeaponName;
        }
    }
    public string Description
    {
        get
        {
            return string.Empty;
        }
    }
    public int PriceToPurchase
    {
        get
        {
            return Mathf.RoundToInt(this.BuildInformation.WeaponType.Rarity.BasePrice);
        }
    }
    public int ThreatPriceToPurchase
    {
        get
        {
            return Mathf.RoundToInt(BuildInformation.WeaponType.Rarity.ThreatPrice);
        }
    }
    public int FoodPriceToPurchase
    {
        get
        {
            return Mathf.RoundToInt(BuildInformation.WeaponType.Rarity.FoodPrice);
        }
    }

    public bool IsEquipped
    {
        get
        {
            // Equipped state depends only on CharacterID, so a weapon loaded with a saved id
            // counts as equipped before Assign runs. Assignments to this property are ignored.
            return CharacterID != string.Empty;
        }

        set
        {
            
        }
    }
    
}
