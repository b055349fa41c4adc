/*
 * Unlocks the next special power slot for parts, after a confirmation popup. While readyToUnlock
 * is set, Update polls the UIConfirm button every frame. HandleUpgradePressed can also be called
 * directly. It checks again for the flag, a remaining locked slot and an open popup, then compares
 * the balance with NextSlotCost.
 */
using UnityEngine;

public class SpecialSlotUnlocker : MonoBehaviour {
	private const string unlockButtonString = "interface/unlock_power_slot_heading";
	private const string unlockSlotDescription = "interface/unlock_power_slot_description";
	private const string unlockButton = "UIConfirm";
	public bool readyToUnlock;
	private InputInformation inputInformation;
	private SpecialPowerSlotManager specialPowerSlotManager;

	[SerializeField]
	private VariableSound unlockSound;

	private void Start() {
		inputInformation = GameObjectSingleton<InputInformation>.Instance;
		specialPowerSlotManager = GameObjectSingleton<SpecialPowerSlotManager>.Instance;
	}

	public void SetReadyToUnlock(bool _readyToUnlock) {
		readyToUnlock = _readyToUnlock;
	}

	public void Cancel() {
		readyToUnlock = false;
	}

	protected virtual void Update() {
		if (readyToUnlock) {
			if (inputInformation.GetButtonDown(unlockButton, false)) {
				HandleUpgradePressed();
			}
		}
	}

	public void HandleUpgradePressed() {
		if (!readyToUnlock) { return; }
		if (specialPowerSlotManager.NextLockedSlot == null) { return; }
		Popup popup = Popup.Instance;
		if (popup.IsExpanded) { return; }
		GameBalance gamebalance = GameBalance.Instance;
		if (gamebalance.PartsBalance.Amount >= specialPowerSlotManager.NextSlotCost) {
			popup.SetText(unlockButtonString,unlockSlotDescription, true);
			popup.ShowPrompt(delegate {
				// The cost is read again on confirm and deducted before UnlockNextSlot runs, so
				// the charge is the value at confirm time, not necessarily the one shown in the
				// prompt.
				gamebalance.PartsBalance.AddAmount(-specialPowerSlotManager.NextSlotCost);
				specialPowerSlotManager.UnlockNextSlot();
				GameObjectSingleton<SoundSpawner>.Instance.PlaySound(unlockSound);
			}, specialPowerSlotManager.NextSlotCost);
		}
		else {
			popup.SetText("interface/insufficient_scrap", "", "", Popup.defaultCloseMessage, true);
			popup.ShowPrompt(null, 0f);
		}
	}
}
