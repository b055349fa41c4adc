/*
 * Shows the gameplay timer only while the GUI is in the Game state and the final wave has not been
 * activated.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TopBarManager : MonoBehaviour
{
    [SerializeField] GameObject GameplayTimer;

    GUIStateManager guiStateManager;
    FinalWaveController finalWaveController;

    void Start()
    {
        finalWaveController = GameObjectSingleton<FinalWaveController>.Instance;
        guiStateManager = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<GUIStateManager>();
        guiStateManager.OnStateChange += OnStateChange;
        // Applies the current state right away, so the timer is correct before any state change is
        // raised.
        OnStateChange(guiStateManager.CurrentState);
    }

    void OnDestroy()
    {
        if(guiStateManager != null)
        {
            guiStateManager.OnStateChange -= OnStateChange;
        }
    }

    void OnStateChange(GUIState state)
    {
        GameplayTimer.SetActive(state == GUIState.Game && !finalWaveController.FinalWaveActivated);
    }
}
