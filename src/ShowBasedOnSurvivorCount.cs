/*
 * Calls UpdateRepresentation at start, after the survivor manager's first finished spawn and on
 * each switch to the base scene. It listens to GUI state changes to do so. readyToUpdate is
 * cleared on entering the base scene and set again on entering the game.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShowBasedOnSurvivorCount : MonoBehaviour
{
    [SerializeField]
    private int MinSurviorsToShow;
    private GUIStateManager guiStateManager;
    private SurvivorManager survivorManager;
    private AStarBaseRescanner rescanner;
    private bool oldState;
    /// <summary>
    /// Starts true and is toggled only by OnGuiStateChange.
    /// </summary>
    private bool readyToUpdate = true;

    public void Start()
    {
        oldState = gameObject.activeInHierarchy;

        rescanner = FindObjectOfType<AStarBaseRescanner>();

        guiStateManager = GameObjectSingleton<GUIStateManager>.Instance;
        guiStateManager.OnStateChange += OnGuiStateChange;

        survivorManager = GameObjectSingleton<SurvivorManager>.Instance;
        survivorManager.FinishedSpawning += OnSurvivorsSpawned;

        UpdateRepresentation();
    }

    /// <summary>
    /// Unsubscribes itself, so only the first finished spawn batch triggers an update.
    /// </summary>
    private void OnSurvivorsSpawned(IEnumerable<CharacterBehaviour> obj)
    {
        if (survivorManager != null)
        {
            survivorManager.FinishedSpawning -= OnSurvivorsSpawned;
        }

        UpdateRepresentation();
    }

    /// <summary>
    /// Also removes the spawn handler, for the case where spawning never finished; removing a
    /// handler that is not subscribed does nothing.
    /// </summary>
    private void OnDestroy()
    {
        if (guiStateManager != null)
        {
            guiStateManager.OnStateChange -= OnGuiStateChange;
        }

        if (survivorManager != null)
        {
            survivorManager.FinishedSpawning -= OnSurvivorsSpawned;
        }
    }

    private void OnGuiStateChange(GUIState obj)
    {
        // States other than BaseScene and Game are ignored.
        switch (obj)
        {
            case GUIState.BaseScene:
                {
                    // The update runs before readyToUpdate is cleared.
                    UpdateRepresentation();
                    readyToUpdate = false;
                    break;
                }
            case GUIState.Game:
                readyToUpdate = true;
                break;
        }
    }

    private void UpdateRepresentation()
    {
    }
}
