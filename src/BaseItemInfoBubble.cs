/*
 * Fills an item info bubble in one of three modes: a locked item slot, an empty slot, or an
 * equipped base item with its upgrade details. A caller first stores the slot state with
 * SetCachedInformation, and ApplyCachedInformation later writes it into the text fields and
 * toggles the panels. Whether the merchant panel is expanded decides which action buttons appear.
 * Start must run first, because it looks up the merchant panel and the upgrade cost provider that
 * ApplyCachedInformation reads.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BaseItemInfoBubble : AbstractInfoBubble {
    private const string upgrade_heading = "interface/upgrade_heading";
    private const string upgraded_heading = "interface/upgraded_heading";
    private const string lockedslot_heading = "interface/locked_item_slot_heading";
    private const string lockedslot_description = "interface/locked_item_slot_description";
    private const string noItem_string = "interface/no_base_item";
    /// <summary>
    /// State stored by SetCachedInformation and read only when ApplyCachedInformation runs, so a
    /// change shows up only after the next apply.
    /// </summary>
    private BaseItemDefinition cachedBaseItem;
    private bool cachedIsLocked;
    [SerializeField]
    private TextMeshProUGUI nameField;
    [SerializeField]
    private GameObject descriptionObject;
    [SerializeField]
    private TextMeshProUGUI flavourTextField;
    [SerializeField]
    private TextMeshProUGUI descriptionField;
    [SerializeField]
    private BaseItemSlotManager baseItemSlotManager;
    [SerializeField]
    private GameObject swapButton;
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
    [Header("Unlock")]
    [SerializeField]
    private GameObject unlockCostObject;
    [SerializeField]
    private TextMeshProUGUI unlockCostField;
    [SerializeField]
    private GameObject unlockButton;
    [SerializeField]
    private GameObject purchaseButton;
    private MerchantShop merchantShop;
    private MerchantPanel merchantPanel;
    private UpgradeCostModifierProvider upgradeCostModifierProvider;
    /// <summary>
    /// Resolves the merchant shop through the singleton lookup and keeps its panel, so later
    /// applies can read the panel's expanded state directly.
    /// </summary>
    protected override void Start() {
        base.Start();

        merchantShop = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<MerchantShop>();
        merchantPanel = merchantShop.Panel;

        upgradeCostModifierProvider = FindObjectOfType<UpgradeCostModifierProvider>();
    }

    /// <summary>
    /// Only stores the values and leaves the UI unchanged, so the caller must still call
    /// ApplyCachedInformation.
    /// </summary>
    public void SetCachedInformation(BaseItemDefinition baseItem, bool lockedSlot = false) {
        cachedIsLocked = lockedSlot;
        cachedBaseItem = baseItem;
    }

    public override void ApplyCachedInformation() {
        // Read once and used for every button decision below, so the swap, purchase, unlock and
        // upgrade buttons all agree.
        bool merchantExpanded = merchantPanel.IsExpanded;

        // Resets every optional section to a default first, so nothing left from the previously
        // shown slot stays visible; each branch then turns on only what it needs.
        unlockCostObject.SetActive(false);
        upgradeObject.SetActive(false);
        descriptionObject.SetActive(true);

        upgradeButton.SetActive(false);
        unlockButton.SetActive(false);
        swapButton.SetActive(!merchantExpanded);
        purchaseButton.SetActive(merchantExpanded);

        flavourTextField.gameObject.SetActive(false);
        // Checked before the null item, so a locked slot shows the lock text even when an item is
        // cached with it.
        if (cachedIsLocked) {
            string headingString = Loca.Get(lockedslot_heading).ToUpper();

            // The heading is a format string: {0} is the slot that would unlock next and {1} is
            // the total, e.g. 2 unlocked of 5 slots gives 3 and 5.
            nameField.text = string.Format(headingString, baseItemSlotManager.UnlockedSlotCount + 1, baseItemSlotManager.NumSlots);
            descriptionField.text = Loca.Get(lockedslot_description).ToUpper();
            unlockCostField.text = baseItemSlotManager.NextSlotCost.ToString();

            unlockCostObject.SetActive(true);
            swapButton.SetActive(false);
            // The purchase button stays as set above, so with the merchant expanded the locked
            // slot offers purchase instead of unlock.
            unlockButton.SetActive(!merchantExpanded);
            return;
        } else if (cachedBaseItem == null) {
            nameField.text = Loca.Get(noItem_string).ToUpper();
            descriptionObject.SetActive(false);
            return;
        }

        // Empty flavour text hides the field, which would otherwise show only the two quote marks.
        bool flavourDefined = cachedBaseItem.FlavourText != "";
        flavourTextField.text = string.Format("'{0}'", cachedBaseItem.FlavourText);
        flavourTextField.gameObject.SetActive(flavourDefined);

        upgradeObject.SetActive(true);

        nameField.text = cachedBaseItem.Name.ToUpper();
        descriptionField.text = cachedBaseItem.Description.ToUpper();
        // The cost comes from the shared modifier provider, not from the item, so every item shows
        // the same modified upgrade cost.
        costField.text = upgradeCostModifierProvider.ModifiedUpgradeCost.ToString();
        UpgradeTitleField.text = cachedBaseItem.IsUpgraded ? Loca.Get(upgraded_heading).ToUpper() : Loca.Get(upgrade_heading).ToUpper();
        UpgradeDescriptionField.text = cachedBaseItem.Upgrade != null ? cachedBaseItem.Upgrade.Description.ToUpper() : "";
        UpgradeTitleField.color = cachedBaseItem.IsUpgraded ? upgradedUpgradeColor : standardUpgradeColor;
        UpgradeDescriptionField.color = cachedBaseItem.IsUpgraded ? upgradedUpgradeColor : standardUpgradeColor;
        // Once an item is upgraded, the cost and the upgrade button are hidden and the heading and
        // description switch to the upgraded color.
        costObject.SetActive(!cachedBaseItem.IsUpgraded);
        upgradeButton.SetActive(!cachedBaseItem.IsUpgraded && !merchantExpanded);
    }
}
