/*
 * Rebuilds a compact list of objective progress widgets under this object each time a wave starts,
 * one widget per objective slot that currently holds an objective. OnEnable subscribes to the game
 * manager's WaveStarted event and rebuilds at once if a wave is already running, so enabling
 * mid-wave still fills the list. OnDisable removes that subscription. ShowFullOverview opens the
 * full objective panel with its collect, new and skip buttons turned off and its close button
 * reset to just hide it.
 */
using UnityEngine;

public class CompactObjectiveStatusUI : MonoBehaviour
{
    private RAGameManager gameManager;
    [SerializeField] private ObjectiveSystem objectiveSystem;
    [SerializeField] private ObjectiveOverViewUI overviewUI;
    [SerializeField] private ObjectiveProgressUIInstance prefab;

    private void OnEnable()
    {
        gameManager = RAGameManager.FindInstance();
        if (gameManager == null) { return; }

        gameManager.WaveStarted += OnWaveStarted;

        if (gameManager.WaveInfo != null && gameManager.WaveInfo.IsWaveRunning)
        {
            OnWaveStarted(gameManager.WaveInfo.WaveNumber);
        }
    }

    private void OnDisable()
    {
        if (gameManager != null)
        {
            gameManager.WaveStarted -= OnWaveStarted;
        }
    }

    private void OnWaveStarted(int i) => rebuild();

    private void rebuild()
    {
        // Destroy is deferred to the end of the frame, so iterating the children while destroying
        // them is fine, but the old widgets still exist until then.
        foreach (Transform child in transform)
        {
            Destroy(child.gameObject);
        }

        var slots = objectiveSystem.CurrentObjectiveSlots;
        if (slots == null) { return; }
        foreach (var slot in slots)
        {
            setupForSlot(slot);
        }
    }

    private void setupForSlot(ObjectiveSlot slot)
    {
        // Slots with no current objective get no widget here.
        if (slot.CurrentObjective == null) { return; }
        var instance = Instantiate(prefab, transform);
        instance.Setup(slot);
    }

    public void ShowFullOverview()
    {
        overviewUI.SetRewardCollectionEnabled(false);
        overviewUI.SetNewEnabled(false);
        overviewUI.SetSkipEnabled(false);
        overviewUI.ClearCloseCallback();
        overviewUI.SetVisiblity(true);
    }
}
