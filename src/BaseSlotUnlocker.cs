/*
 * Unlock flow for the next locked slot. While readyToUnlock is set, which a highlighted locked
 * portrait does, pressing UIConfirm opens a popup. If the parts balance covers NextSlotCost,
 * confirming deducts the cost, unlocks the next slot and plays a sound. Otherwise the popup shows
 * an insufficient-scrap message. Nothing happens when no slot is locked or a popup is already
 * open.
 */
using UnityEngine;

public class BaseSlotUnlocker : MonoBehaviour
{
    public bool readyToUnlock;
    private InputInformation inputInformation;
    [SerializeField] private BaseItemSlotManager baseItemSlotManager;
    [SerializeField] private VariableSound unlockSound;
    /// <summary>
    /// Text keys passed to popup.SetText for the heading and description.
    /// </summary>
    private const string unlockButtonString = "interface/unlock_item_slot_heading";
    private const string unlockSlotDescription = "interface/unlock_item_slot_description";
    private const string unlockButton = "UIConfirm";

    
    void Start()
    {
        inputInformation = GameObjectSingleton<InputInformation>.Instance;
    }

    public void SetReadyToUnlock(bool _readyToUnlock)
    {
        readyToUnlock = _readyToUnlock;
    }

    public void Cancel()
    {
        readyToUnlock = false;
    }

    protected virtual void Update()
    {
        if (readyToUnlock && inputInformation.GetButtonDown(unlockButton))
        {
            HandleUpgradePressed();
        }
    }

    /// <summary>
    /// Public so BaseSlotsPanel can call it when a locked portrait is selected, and the readiness
    /// check still applies.
    /// </summary>
    public void HandleUpgradePressed()
    {
        if (!readyToUnlock)
        {
            return;
        }
        
        if (baseItemSlotManager.NextLockedSlot == null)
        {
            return;
        }
        
        var popup = Popup.Instance;
        if(popup.IsExpanded)
        {
            return;
        }

        var gameBalance = GameBalance.Instance;
        
        // Equal counts as enough, so a balance of 50 against a cost of 50 unlocks and leaves 0.
        if (gameBalance.PartsBalance.Amount >= baseItemSlotManager.NextSlotCost)
        {
            popup.SetText(unlockButtonString, unlockSlotDescription, true);
            popup.ShowPrompt(() =>
                {
                    // The cost is read at confirm time, before UnlockNextSlot runs, so the
                    // deducted amount belongs to the slot being unlocked.
                    gameBalance.PartsBalance.AddAmount(-baseItemSlotManager.NextSlotCost);
                    baseItemSlotManager.UnlockNextSlot();
                    GameObjectSingleton<SoundSpawner>.Instance.PlaySound(unlockSound);
                },
                baseItemSlotManager.NextSlotCost);
        }
        else
        {
            popup.SetText("interface/insufficient_scrap", "", "", Popup.defaultCloseMessage,true);
            // No action and a cost of 0, so this prompt only informs.
            popup.ShowPrompt(null, 0f);
            
        }
    }
}
