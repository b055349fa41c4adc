/*
 * Fills the weapon popup from an inventory weapon: name, icon, rarity, damage, bullet count,
 * flavour text, repair cost and a list of modifications. It picks which action buttons to show
 * from the GUI state and from whether the merchant panel is open. Start resolves the merchant
 * panel and the GUI state manager, which ApplyWeapon needs. An optional character can lend its
 * stats to the weapon's inspection instance for the length of one ApplyWeapon call.
 * OnWeaponApplied tells listeners which weapon, or null, is now shown.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PopupWeaponDisplay : MonoBehaviour
{
	[Header ("Main Panels")]
	[SerializeField]
	private GameObject equippedPanel = null;
	[SerializeField]
	private GameObject notEquippedPanel = null;

	[Header("Basic Weapon Information")]
	[SerializeField]
	private TextMeshProUGUI weaponNameField = null;
	[SerializeField]
	private Image weaponImageField = null;

	[Header("Flavour Text")]
	[SerializeField]
	private GameObject flavourTextObject = null;
	[SerializeField]
	private TextMeshProUGUI flavourTextField = null;

	[Header("Weapon Stats")]
	[SerializeField]
	private TextMeshProUGUI weaponDamagePerSecond = null;
	[SerializeField]
	private TextMeshProUGUI bulletMultiplier = null;
	[SerializeField]
    private TextMeshProUGUI weaponLevelField = null;

	[Header("Rarity")]
	[SerializeField]
	private Image rarityIconFieldField = null;


	[Header ("Repair")]
	[SerializeField]
	private GameObject repairButton = null;
	[SerializeField]
	private TextMeshProUGUI repairText = null;
	[SerializeField]
	private TextMeshProUGUI repairTextEnd = null;
	[SerializeField]
	private TextMeshProUGUI repairCost = null;
    [SerializeField]
    private GameObject repairMessage = null;

    [Header ("Modifications")]
	[SerializeField]
	private GameObject modificationsObject = null;
	[SerializeField]
	private Transform modificationsContent = null;
	[SerializeField]
	private GameObject modificationPrefab = null;
	[SerializeField]
	private Color modificationTextColor;
	[SerializeField]
	private Color modificationNumberColor;
	[SerializeField]
	private Color bonusModificationTextColor;
	[SerializeField]
	private Color bonusModificationNumberColor;
	[SerializeField]
	private WeaponBuffs[] modTypesToIgnore;

	[Header ("Selling")]
	[SerializeField]
	private GameObject sellObject = null;
	[Header ("Misc")]
	[SerializeField]
	private GameObject brokenBadge = null;
	[SerializeField]
	private GameObject swapButton = null;
	[SerializeField]
	private GameObject purchaseButton = null;

    public event Action<InventoryWeapon> OnWeaponApplied;

    [SerializeField] private GameObject baseStatsSpacer;
    
    private MerchantShop merchantShop;
    private MerchantPanel merchantPanel;
    private GUIStateManager guiStateManager;

    private void Start()
    {
        merchantShop = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<MerchantShop>();
        merchantPanel = merchantShop.Panel;
        guiStateManager = GameObjectSingleton<GUIStateManager>.Instance;
    }

    //Called when a weapon is applied.
    public void ApplyWeapon (InventoryWeapon weapon, CharacterBehaviour tempCharacter = null)
    {
        bool isInBase = guiStateManager.CurrentState == GUIState.Base;
        bool isWeapon = weapon != null;
        bool inShopWindow = merchantPanel.IsExpanded;

        //Displays the proper stats panel
        equippedPanel.SetActive(isWeapon);
        notEquippedPanel.SetActive(!isWeapon);
        // Cleared first so a multiplier from a previously shown weapon never lingers.
        bulletMultiplier.text = "";

        //Sets visibility of special weapon display objects
        if (!isWeapon)
        {
            // Without a weapon, only the swap button may stay visible, and only in the base.
            baseStatsSpacer.SetActive(false);

            //Only show swap button if in loadout when applying no weapon
            //This is because this currently triggers from every equip SFX when in runs
            swapButton.SetActive(isInBase);
            
            repairButton.SetActive(false);
            repairMessage.SetActive(false);
            sellObject.SetActive(false);
            purchaseButton.SetActive(false);
            flavourTextObject.SetActive(false);

            OnWeaponApplied?.Invoke(null);
            return;
        }

        WeaponInstance inspector = weapon.InspectionInstance;
        // The character's stats are added here and removed on both return paths below, so the
        // shown numbers include that character's bonuses.
        if (tempCharacter != null)
        {
            inspector.AssignOnlyCharacterStats(tempCharacter);
        }

        OnWeaponApplied?.Invoke(weapon);

        // A bullet speed of zero marks a melee weapon, which gets a melee tag after its name.
        bool hasBullet = inspector.BulletSpeed != 0.0;

        weaponNameField.text = weapon.Name.ToUpper();
        weaponLevelField.text = $"LVL {inspector.Level + 1}";

        if (!hasBullet)
        {
            weaponNameField.text += $" ({Loca.Get("weapon_stats/stat_melee").ToUpper()})";
        }

        weaponNameField.color = weapon.BuildInformation.WeaponType.Rarity.Color;

        weaponImageField.sprite = weapon.Icon;
        weaponImageField.SetNativeSize();
        weaponImageField.rectTransform.RotateIfImageTooHigh();
        
        float weaponDamage = inspector.Damage;

        // Kept at 1 or more; the multiplier text only appears when this is above 1, for example x6
        // for a six-pellet shotgun.
        int bulletCount = Mathf.Max(1, GetBulletCount(inspector));

        WeaponInformation info = weapon.BuildInformation.WeaponType.WeaponInformation;
        // The quoted flavour text is written either way, but its object is only visible when the
        // text is not empty.
        bool hasFlavourText = !string.Equals(info.FlavourText, string.Empty);
            
        flavourTextField.text = $"'{info.FlavourText}'";
        flavourTextObject.SetActive(hasFlavourText);

        //Sets other text displays
        if (!weapon.IsRepaired)
        {
            weaponDamagePerSecond.text = "???";
        }
        else
        {
            weaponDamagePerSecond.text = weaponDamage.RoundNumberToString();

            if (bulletCount > 1)
                bulletMultiplier.text = "x" + bulletCount;
        }

        rarityIconFieldField.sprite = weapon.BuildInformation.WeaponType.Rarity.RarityIcon;
        rarityIconFieldField.color = weapon.BuildInformation.WeaponType.Rarity.Color;

        //Sets the buttons to be shown
        brokenBadge.SetActive(!weapon.IsRepaired && !inShopWindow && isInBase);
        swapButton.SetActive(weapon.IsRepaired && !inShopWindow && isInBase);
        repairButton.SetActive(!weapon.IsRepaired && !inShopWindow && isInBase);
        repairMessage.SetActive(!weapon.IsRepaired && !inShopWindow && isInBase);
        sellObject.SetActive(!weapon.IsEquipped && !inShopWindow && isInBase);
        purchaseButton.SetActive(inShopWindow);

        //Only show spacer between text and modifications when base specifications are shown,
        //so we dont have that massive empty spacer if we ever need to sell this gun
        baseStatsSpacer.SetActive(weapon.IsRepaired);

        //Clears the MODS section
        RemoveMods ();

	    //Applies the text for the repair button, as the cost for weapon mods are randomized this needs to be done here
	    string repairCostString = Loca.Get("weapon_stats/stat_repair_button");
	    // Splits the localized label around its placeholder: the text before '{' and after '}'
	    // surround the separate cost field, so the string needs both braces.
	    string repairCostPart1 = repairCostString.Split('{')[0];
	    string repairCostPart2 = repairCostString.Split('}')[1];

	    repairText.text = $"{repairCostPart1.ToUpper()}";
	    repairTextEnd.text = $"{repairCostPart2.ToUpper()}";
	    repairCost.text = weapon.RepairCost.ToString();

        // Unrepaired weapons show no modifications, so the temporary character stats are removed
        // before leaving.
        if (!weapon.IsRepaired)
        {
            //Exit out of gathering modifications as they are not there
            if (tempCharacter != null)
            {
                weapon.InspectionInstance.UnassignCharacterStats(tempCharacter);
            }
            return;
        }
        
        // there are modifications to populate
        WeaponModSpec[] modSpecs = weapon.BuildInformation.ModSpecifications;
        if (modSpecs.Length > 0)
        {
            foreach (WeaponModSpec wms in modSpecs)
            {
                // A null factory fails the type test here and is then skipped by the next check.
                if (wms.ModFactory is WeaponStatsModifierFactory statsMod && modTypesToIgnore.Contains(statsMod.Buff))
                {
                    continue;
                }
                if (wms.ModFactory == null || wms.ModFactory.NotShownInStats)
                {
                    continue;
                }

				// Enabled only once a mod is actually shown, since RemoveMods hid the section.
				modificationsObject.SetActive (true);

                GameObject newMod = Instantiate(modificationPrefab, Vector3.zero, Quaternion.identity, modificationsContent);
				// Bonus mods get their own text and number colors so they stand apart from regular
				// ones.
				string modDescription = wms.ModFactory.ModDescription(wms.ModInputs, wms.IsBonusMod ? bonusModificationNumberColor : modificationNumberColor);
				TextMeshProUGUI tmp = newMod.GetComponentInChildren<TextMeshProUGUI>();
				tmp.color = wms.IsBonusMod ? bonusModificationTextColor : modificationTextColor;
                tmp.text = modDescription.ToUpper();
            }
        }
        if (tempCharacter != null)
        {
            weapon.InspectionInstance.UnassignCharacterStats(tempCharacter);
        }
    }

    /// <summary>
    /// Returns 1 for weapons without a bullet prefab or without a shotgun bullet. Otherwise it
    /// returns the shotgun's bullet count plus the weapon's AddBullets buff sum, truncated: 5
    /// bullets with a buff sum of 2 gives 7.
    /// </summary>
    private int GetBulletCount(WeaponInstance weapon)
    {
        GameObject bullet = weapon.WeaponType.WeaponInformation.BulletPrefab;

        if (bullet == null)
            return 1;

        ShotgunBullet shotgun = bullet.GetComponent<ShotgunBullet>();

        if (bullet == null || shotgun == null)
            return 1;

        return (int)(shotgun.NumberOfBullets + 1f * weapon.BuffAccounting.ReadBuffSum(WeaponBuffs.AddBullets));
    }

	/// <summary>
	/// Hides the modifications section and destroys its entries; Unity removes them at the end of
	/// the frame.
	/// </summary>
	private void RemoveMods ()
	{
		modificationsObject.SetActive (false);

        foreach (Transform t in modificationsContent)
        {
            Destroy(t.gameObject);
        }
	}
}
