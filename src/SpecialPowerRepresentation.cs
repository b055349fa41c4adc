/*
 * Inventory icon for one special power. It forwards select, highlight and deselect to the parent
 * SpecialPowerInventoryPanel and feeds the shared EquipableItemUpgrader. Only highlighting hands
 * the power to the upgrader; selecting and deselecting both clear it, so an upgrade acts on the
 * highlighted icon.
 */
using UnityEngine;

/// <summary>
/// Represents a special power or one "slot" of weapon inside the inventory
/// </summary>
public class SpecialPowerRepresentation : AbstractSelectableSpecialPower, INewBadge {
	[SerializeField]
	private GameObject newIcon;

	private SpecialPowerInventoryPanel specialPowerInventoryPanel;
	private EquipableItemUpgrader equipableItemUpgrader;

	protected override void Awake() {
		base.Awake();
		equipableItemUpgrader = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<EquipableItemUpgrader>();
		specialPowerInventoryPanel = GetComponentInParent<SpecialPowerInventoryPanel>();
	}
	public override void SetItem(SpecialPowerDefinition item) {
		SpecialPower = item;
		ApplyImage();
	}

	public override void Select() {
		specialPowerInventoryPanel.SelectItem(this);
		HighLightObject.SetActive(true);
		equipableItemUpgrader.ClearItem();
	}

	public override void Highlight() {
		specialPowerInventoryPanel.HighlightItem(this);
		HighLightObject.SetActive(true);
		// The icon itself is passed so the upgrader can call Refresh on it after a confirmed
		// upgrade.
		equipableItemUpgrader.SetItem(this, SpecialPower);
	}

	public override void Deselect() {
		specialPowerInventoryPanel.DeselectItem();
		HighLightObject.SetActive(false);
		equipableItemUpgrader.ClearItem();
	}

	public void SetAsNew(bool isNew) {
		newIcon.SetActive(isNew);
	}
}
