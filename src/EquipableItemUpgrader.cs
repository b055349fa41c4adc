/*
 * Spends parts to mark the highlighted equipable item as upgraded, after a confirmation popup.
 * SetItem and ClearItem hold the icon and upgradable that the inherited AbstractUpgrader flow
 * checks through hasItemSelected and allowedToUpgrade before it calls TryUpgrade. TryUpgrade finds
 * the cost modifier provider on first use. It then shows either a prompt whose confirm callback
 * applies the upgrade, or a notice that there is not enough scrap.
 */
using System;
using UnityEngine;

public class EquipableItemUpgrader : AbstractUpgrader {
	private AbstractSelectableIcon itemGuiIcon;
	private IEquipUpgradable upgradable;
	[SerializeField]
	protected VariableSound upgradeSound;
	private const string upgradeButtonString = "interface/upgrade_button";
	private UpgradeCostModifierProvider costModifierProvider;

	protected override string upgradeButton {
		get { return "UpgradeBaseItem"; }
	}
	protected override bool hasItemSelected {
		get { return itemGuiIcon != null; }
	}
	/// <summary>
	/// An item qualifies only when both references are set, it is not yet upgraded and it has an
	/// Upgrade to describe.
	/// </summary>
	protected override bool allowedToUpgrade {
		get {
			if (itemGuiIcon == null) { return false; }
			if (upgradable == null) { return false; }
			if (upgradable.IsUpgraded) { return false; }
			if (upgradable.Upgrade == null) { return false; }
			return true;
		}
	}

	public event Action<IEquipUpgradable> OnItemUpgraded;

	public void SetItem(AbstractSelectableIcon itemRep, IEquipUpgradable _upgradable) {
		itemGuiIcon = itemRep;
		upgradable = _upgradable;
	}
	public void ClearItem() {
		itemGuiIcon = null;
		upgradable = null;
	}

	public override void TryUpgrade() {
		Popup popup = Popup.Instance;
		if (popup.IsExpanded) { return; }
		// Local copies keep the confirm callback acting on this item even if ClearItem or SetItem
		// runs while the popup is open.
		AbstractSelectableIcon cachedGuiIcon = itemGuiIcon;
		IEquipUpgradable cachedUpgradable = upgradable;
		GameBalance gamebalance = GameBalance.Instance;
		if (costModifierProvider == null) {
			costModifierProvider = FindObjectOfType<UpgradeCostModifierProvider>();
		}

		float modifiedUpgradeCost = costModifierProvider.ModifiedUpgradeCost;
		if (gamebalance.PartsBalance.Amount >= modifiedUpgradeCost) {
			popup.SetText(Loca.Get(upgradeButtonString), cachedUpgradable.Upgrade.Description, false);
			popup.ShowPrompt(delegate {
				cachedUpgradable.IsUpgraded = true;
				cachedGuiIcon.Refresh();
				gamebalance.PartsBalance.AddAmount(-modifiedUpgradeCost);
				GameObjectSingleton<SoundSpawner>.Instance.PlaySound(upgradeSound);
				OnItemUpgraded?.Invoke(cachedUpgradable);

			}, modifiedUpgradeCost);
		}
		else {
			popup.SetText("interface/insufficient_scrap", "", "", Popup.defaultCloseMessage, true);
			popup.ShowPrompt(null, 0f);
		}
	}
}
