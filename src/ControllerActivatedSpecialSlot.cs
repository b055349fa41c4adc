/*
 * Selects the usable in the linked special power slot, but only while a wave is running, the slot
 * is unlocked and it holds a usable.
 */
using UnityEngine;

public class ControllerActivatedSpecialSlot : MonoBehaviour
{
    [SerializeField]
    private SpecialPowerSlotProxy slot;

    private RAGameManager gameManager;

    void Start()
    {
        gameManager = RAGameManager.FindInstance();
    }

    public void ActivateUsable()
    {
        if (!gameManager.WaveInfo.IsWaveRunning) return;
        if (!slot.Slot.IsUnlocked) return;
        if (slot.Slot.MyUsable == null) return;

        slot.Slot.MyUsable.Selected();
    }
}
