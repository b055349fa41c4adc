/*
 * Fills an info bubble from cached state for one of four cases: a locked power slot, a special
 * power, a plain usable, or nothing. The SetCachedInformation overloads store that state.
 * ApplyCachedInformation hides every optional element and then turns on what the case needs.
 * Button visibility depends on whether the merchant panel is expanded: purchase shows only in the
 * shop, while swap also needs the Base GUI state.
 */
using UnityEngine;
using TMPro;

/// <summary>
/// Extends infoBubble to memorize and update information preserving over special powers and usables
/// </summary>
public class SpecialPowerInfoBubble : AbstractInfoBubble {
	private const string noItem_string = "interface/no_special_power";
	private const string upgrade_heading = "interface/upgrade_heading";
	private const string upgraded_heading = "interface/upgraded_heading";
	private const string lockedslot_heading = "interface/locked_power_slot_heading";
	private const string lockedslot_description = "interface/locked_power_slot_description";

	private SpecialPowerDefinition cachedSpecialPower;
	private SpecialPowerSlotManager specialPowerSlotManager;
	private Usable cachedUsable;
	private bool cachedIsLocked;

	[SerializeField]
	private TextMeshProUGUI nameField;

	[SerializeField]
	private GameObject descriptionObject;
	[SerializeField]
	private TextMeshProUGUI descriptionField;
	[SerializeField]
	private TextMeshProUGUI flavourTextField;
	[SerializeField]
	private GameObject swapButton;
	[SerializeField]
	private GameObject purchaseButton;

	//upgrade
	[Header("Upgrade")]
	[SerializeField]
	private GameObject upgradeObject;
	[SerializeField]
	private TextMeshProUGUI UpgradeTitleField;
	[SerializeField]
	private TextMeshProUGUI UpgradeDescriptionField;
	[SerializeField]
	private GameObject costObject;
	[SerializeField]
	private TextMeshProUGUI costField;
	[SerializeField]
	private Color standardUpgradeColor;
	[SerializeField]
	private Color upgradedUpgradeColor;
	[SerializeField]
	private GameObject upgradeButton;
	//unlock
	[Header("Unlock")]
	[SerializeField]
	private GameObject unlockCostObject;
	[SerializeField]
	private TextMeshProUGUI unlockCostField;
	[SerializeField]
	private GameObject unlockButton;
	private RAGameManager manager;
	private MerchantShop merchantShop;
	private MerchantPanel merchantPanel;
	private GUIStateManager guiStateManager;

	protected override void Start() {
		base.Start();
		guiStateManager = GameObjectSingleton<GUIStateManager>.Instance;
		SingletonLookup lookup = GameObjectSingleton<SingletonLookup>.Instance;
		merchantShop = lookup.InstanceOfType<MerchantShop>();
		merchantPanel = merchantShop.Panel;
		specialPowerSlotManager = GameObjectSingleton<SpecialPowerSlotManager>.Instance;
		manager = RAGameManager.FindInstance();
	}

	/// <summary>
	/// A usable alone clears the power and the locked flag, so ApplyCachedInformation takes the
	/// usable branch.
	/// </summary>
	public void SetCachedInformation(Usable usable) {
		cachedIsLocked = false;
		cachedUsable = usable;
		cachedSpecialPower = null;
	}

	public void SetCachedInformation(SpecialPowerDefinition power, bool lockedSlot = false) {
		cachedIsLocked = lockedSlot;
		// The matching usable is looked up too, but a non-null power is checked first, so the
		// power branch still wins.
		cachedUsable = SpecialPowerSlotProxy.SearchUsableForPower(power);
		cachedSpecialPower = power;
	}

	public override void ApplyCachedInformation() {
		// Hiding everything optional first keeps elements from a previous case from showing.
		bool isMerchantShopOpen = merchantPanel.IsExpanded;

		swapButton.SetActive(!isMerchantShopOpen && guiStateManager.CurrentState == GUIState.Base);
		purchaseButton.SetActive(isMerchantShopOpen);
		upgradeObject.SetActive(false);
		costObject.SetActive(false);
		upgradeButton.SetActive(false);
		unlockCostObject.SetActive(false);
		unlockButton.SetActive(false);
		flavourTextField.gameObject.SetActive(false);

		if (cachedIsLocked) {
			string headerString = Loca.Get(lockedslot_heading).ToUpper();
			// The heading format gets the next slot number and the slot count: with 2 of 4 slots
			// unlocked it receives 3 and 4.
			nameField.text = string.Format(headerString, specialPowerSlotManager.UnlockedSlotCount + 1, specialPowerSlotManager.NumSlots);
			descriptionField.text = Loca.Get(lockedslot_description).ToUpper();
			unlockCostField.text = specialPowerSlotManager.NextSlotCost.ToString();
			descriptionObject.SetActive(true);
			unlockCostObject.SetActive(true);
			swapButton.SetActive(false);
			unlockButton.SetActive(!isMerchantShopOpen);
		}
		else if (cachedSpecialPower != null) {
			descriptionObject.SetActive(true);
			nameField.text = cachedSpecialPower.Name.ToUpper();
			descriptionField.text = cachedSpecialPower.Description.ToUpper();
			// Heading and colors reflect whether the power is upgraded; a missing Upgrade gives an
			// empty upgrade description.
			UpgradeTitleField.text = cachedSpecialPower.IsUpgraded ? Loca.Get(upgraded_heading).ToUpper() : Loca.Get(upgrade_heading).ToUpper();
			UpgradeDescriptionField.text = cachedSpecialPower.Upgrade != null ? cachedSpecialPower.Upgrade.Description.ToUpper() : "";
			UpgradeTitleField.color = cachedSpecialPower.IsUpgraded ? upgradedUpgradeColor : standardUpgradeColor;
			UpgradeDescriptionField.color = cachedSpecialPower.IsUpgraded ? upgradedUpgradeColor : standardUpgradeColor;
			// Between waves or in the shop, this shows the upgrade block and flavour text, plus
			// the cost when the power is not upgraded. During a wave outside the shop, only an
			// upgraded power's block appears. The upgrade button stays hidden while the shop is
			// open.
			if (!manager.WaveInfo.IsWaveRunning || isMerchantShopOpen) {
				// The flavour text is wrapped in single quotes, and its field is hidden when the
				// text is empty.
				bool hasFlavourText = cachedSpecialPower.FlavourText != "";
				flavourTextField.text = string.Format("'{0}'", cachedSpecialPower.FlavourText);
				flavourTextField.gameObject.SetActive(hasFlavourText);
				upgradeObject.SetActive(true);
				if (!cachedSpecialPower.IsUpgraded) {
					upgradeButton.SetActive(!isMerchantShopOpen);
					costField.text = cachedSpecialPower.UpgradeCost.ToString();
					costObject.SetActive(true);
				}
			}
			else if (cachedSpecialPower.IsUpgraded) {
				upgradeObject.SetActive(true);
			}
		}
		else if (cachedUsable) {
			descriptionObject.SetActive(true);
			// Usable names and descriptions are localization keys, passed through Loca.Get before
			// upper-casing.
			nameField.text = Loca.Get(cachedUsable.Meta.name).ToUpper();
			descriptionField.text = Loca.Get(cachedUsable.Meta.description).ToUpper();
		}
		else {
			nameField.text = Loca.Get(noItem_string).ToUpper();
			descriptionObject.SetActive(false);
		}
	}
}
