using UnityEngine;

/// <summary>
/// A component to highlight that you will lose your win streak once you
/// start a new run.
/// Needs to know whether there is a run in progress - this is a filtering
/// if condition for the gameobject/component containing this script.
/// </summary>
public class WinStreakResetWarning : MonoBehaviour
{
    [SerializeField]
    private RunPersistencyManager persistency;

    private void Start()
    {
        WinsTracker winsTracker = GameObjectSingleton<WinsTracker>.Instance;

        bool isRunInProgress = persistency.IsThereRunToContinue();

        gameObject.SetActive(winsTracker.CurrentWonGamesStreak > 0 && persistency.IsThereRunToContinue());
    }
}
