/*
 * Asset that defines an equipable special power: its localized name, description and flavour text,
 * prices based on rarity, an optional upgraded form, and a token balance. Token counts are not
 * stored here but read from and written to whichever EnergyType was last passed to SetEnergyToUse.
 * Without one, the balance reads as 0 and writes are ignored. Once this power is marked as
 * upgraded, its equip state is mirrored onto the upgrade asset.
 */
using System;
using UnityEngine;

[CreateAssetMenu(menuName = "RA/Persistent Tokens")]
public class SpecialPowerDefinition : ScriptableObject, IUsageToken, IEquipable, IMerchantSellable, IEquipUpgradable,
    IEncyclopediaEntry, IFlavourText, IScriptableObjectGUID
{
    [SerializeField] private Sprite _icon;

    private bool _isEquipped;


    [SerializeField] private string _name;

    private EnergyType currentlyUsedEnergy;

    [SerializeField] private string description;

    [SerializeField] private AbstractDescriptionProvider optionalDescriptionProvider;
    [SerializeField] private string id;
    
    [SerializeField] private string flavourText;

    public string Id => id;

    /// <summary>
    /// Returns an empty string when the key has no localization entry, instead of showing the raw
    /// key.
    /// </summary>
    public string FlavourText => !Loca.exists(flavourText) ? string.Empty : Loca.Get(flavourText);

    [SerializeField] private SpecialPowerDefinition upgrade;

    /// <summary>
    ///     Additional cost for upgrading this token. Useful for when one wants modifiers.
    /// </summary>
    public int AdditionalUpgradeCost { get; set; }

    /// <summary>
    ///     Get the effective upgrade cost of this token based on buffs and set value.
    /// </summary>
    public int UpgradeCost
    {
        // The effective cost is the base (60 unless set) plus AdditionalUpgradeCost, e.g. 60 + 15
        // = 75; the setter changes only the base.
        get => upgradeCost + AdditionalUpgradeCost;
        set => upgradeCost = value;
    }

    public IEquipable Upgrade => upgrade;

    private int upgradeCost = 60;
    private bool _isUpgraded;

    public bool IsUpgraded
    {
        get => _isUpgraded;
        set
        {
            _isUpgraded = value;
            // Marking the power as upgraded while it is equipped also equips the upgrade; clearing
            // the flag leaves the upgrade as it is.
            if (Upgrade != null && IsUpgraded && IsEquipped) Upgrade.IsEquipped = value;
        }
    }

    public Sprite Icon
    {
        get => _icon;
        set => _icon = value;
    }

    public string Name => Loca.Get(_name);

    /// <summary>
    /// A description provider, when assigned, takes precedence over the localized description key.
    /// </summary>
    public string Description => optionalDescriptionProvider != null
        ? optionalDescriptionProvider.Description
        : Loca.Get(description);

    public event Action<IEquipable> EquipStatusChanged;

    public bool IsEquipped
    {
        get => _isEquipped;
        set
        {
            _isEquipped = value;
            EquipStatusChanged?.Invoke(this);

            // The event fires for this asset first; the upgrade's own setter then fires its event
            // for the upgrade.
            if (Upgrade != null && IsUpgraded) Upgrade.IsEquipped = value;
        }
    }

    public int AvailableTokens
    {
        get => currentlyUsedEnergy != null ? currentlyUsedEnergy.AvailableTokens : 0;
        set
        {
            if (currentlyUsedEnergy == null) return;

            var oldValue = currentlyUsedEnergy.AvailableTokens;
            currentlyUsedEnergy.AvailableTokens = value;
            // Listeners receive the previous count, e.g. adding 3 to a balance of 5 reports 5
            // while the new balance is 8.
            AvailableTokensChanged?.Invoke(this, oldValue);
        }
    }

    public event Action<IUsageToken, int> AvailableTokensChanged;

    public void AddTokens(int num)
    {
        AvailableTokens += num;
    }

    public bool UseTokens(int num)
    {
        // Fails without spending when the balance is too small; with no energy set the balance is
        // 0, so any positive cost fails.
        if (AvailableTokens < num) return false;

        AvailableTokens -= num;
        return true;
    }

    public void SetEnergyToUse(EnergyType energy)
    {
        currentlyUsedEnergy = energy;
    }

    public Rarity Rarity => rarity;
    [SerializeField] private Rarity rarity;
    /// <summary>
    /// Prices come from the rarity and are truncated to int by the casts.
    /// </summary>
    public int PriceToPurchase => (int) Rarity.BasePrice;
    public int ThreatPriceToPurchase => (int) Rarity.ThreatPrice;
    public int FoodPriceToPurchase => (int) Rarity.FoodPrice;
    /// <summary>
    /// GUID and Id both return the same serialized id.
    /// </summary>
    public string GUID => id;

    public void __SetGUID(string guid)
    {
    }
}
