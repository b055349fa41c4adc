/*
 * Item asset describing an inventory entry: localized name, description and flavour text, an icon,
 * rarity-derived prices, a persistent GUID and an optional upgrade item. Setting IsEquipped raises
 * EquipStatusChanged. When the item is upgraded, it also mirrors the equipped state onto the
 * upgrade asset, so effects bound to the upgrade switch along with it. Setting IsUpgraded to true
 * while the base item is equipped likewise equips the upgrade.
 */
using UnityEngine;


/// <summary>
/// Defines a item that can be picked up by the users / player and that sits in their inventory.
/// 
/// Most simple version of a item which is not equipped / can not be equipped.
/// </summary>
[CreateAssetMenu(fileName = "Equipable", menuName = "Equipment/Equipable Definition", order = 1)]
public class BaseItemDefinition : ScriptableObject, IEquipable, IScriptableObjectGUID, IMerchantSellable, IEquipUpgradable, IEncyclopediaEntry, IFlavourText
{

    [SerializeField]
    string id;
    public string Id { get { return id; } }

    #region IEquipable implementation

    public event System.Action<IEquipable> EquipStatusChanged;

    [SerializeField]
    string name;

    [SerializeField]
    Sprite icon;
    public Sprite Icon
    {
        get { return icon; }
    }

    public string Name
    {
        // Name and description hold localization keys that are resolved through Loca on every
        // read.
        get { return Loca.Get(name); }
    }

    [SerializeField]
    string description;

    [SerializeField]
    AbstractDescriptionProvider optionalDescriptionProvider;

    public string Description
    {
        get
        {
            // An assigned provider replaces the localized description entirely.
            if (optionalDescriptionProvider != null)
                return optionalDescriptionProvider.Description;
            return Loca.Get(description);
        }
    }

    bool _isEquipped;

    public bool IsEquipped
    {
        get
        {
            return _isEquipped;
        }
        set
        {
            _isEquipped = value;

            if (EquipStatusChanged != null)
                EquipStatusChanged(this);

            // Only an upgraded item drives its upgrade, so unequipping an upgraded item also
            // unequips the upgrade asset.
            if (Upgrade != null && IsUpgraded)
            {
                Upgrade.IsEquipped = value;
            }
        }
    }

    #endregion

    #region IEquipUpgradable implementation

    bool _isUpgraded;
    public bool IsUpgraded
    {
        get
        {
            return _isUpgraded;
        }
        set
        {
            _isUpgraded = value;
            // Because IsUpgraded must be true here, only true is ever passed on: clearing the flag
            // leaves the upgrade's equip state untouched.
            if (Upgrade != null && IsUpgraded && IsEquipped)
            {
                Upgrade.IsEquipped = value;
            }
        }
    }

    [SerializeField]

    BaseItemDefinition upgrade;
    public IEquipable Upgrade
    {
        get
        {
            return upgrade;
        }
    }

    /// <summary>
    /// Not serialized, so each asset starts at 50 unless the value is changed at runtime.
    /// </summary>
    int upgradeCost = 50;
    public int UpgradeCost
    {
        get
        {
            return upgradeCost;
        }

        set
        {
            upgradeCost = value;
        }
    }

    [SerializeField]
    string flavourText;

    public string FlavourText
    {
        get
        {
            // Returns empty when Loca has no entry for the key, instead of calling Get.
            if (Loca.exists(flavourText))
            {
                return Loca.Get(flavourText);
            }
            else
            {
                return string.Empty;
            }
        }
    }

    #endregion

    #region IMerchantSellable implementation

    public int PriceToPurchase
    {
        get
        {
            // All three prices come from the item's Rarity asset, cast to int.
            return (int)Rarity.BasePrice;
        }
    }


    public int ThreatPriceToPurchase
    {
        get
        {
            return (int)Rarity.ThreatPrice;
        }
    }

    public int FoodPriceToPurchase
    {
        get
        {
            return (int)Rarity.FoodPrice;
        }
    }

    #endregion

    [SerializeField]
    [HideInInspector]
    string guid;
    public string GUID { get { return guid; } }
    /// <summary>
    /// Sets the identifier that GenericSlotPersistency saves and matches items against on load.
    /// </summary>
    public void __SetGUID(string guid) { this.guid = guid; }


    [SerializeField]
    Rarity rarity;
    public Rarity Rarity
    {
        get { return rarity; }
    }


}
