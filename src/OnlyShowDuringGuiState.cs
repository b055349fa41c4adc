/*
 * Activates a target object only while the GUI state manager's current state is in the listed
 * states, and re-checks this on every state change.
 */
using System.Collections.Generic;
using UnityEngine;

public class OnlyShowDuringGuiState : MonoBehaviour
{
    [SerializeField] private List<GUIState> statesToShow;
    [SerializeField] private GameObject gameObjectToUse;

    private GUIStateManager guiStateManager;

    public bool isBeingShown { get; set; }

    private void Awake()
    {
        if (gameObjectToUse == null)
        {
            // Defaults to this object. The subscription stays alive while the object is hidden
            // because it is made in Awake rather than OnEnable.
            gameObjectToUse = gameObject;
        }
        guiStateManager = GameObjectSingleton<GUIStateManager>.Instance;
        guiStateManager.OnStateChange += OnStateChange;
        // Applies the current state right away instead of waiting for the next change.
        OnStateChange(guiStateManager.CurrentState);
    }

    private void OnDestroy()
    {
        if (guiStateManager != null)
        {
            guiStateManager.OnStateChange -= OnStateChange;
        }
    }

    private void OnStateChange(GUIState state)
    {
        isBeingShown = statesToShow.Contains(state);
        gameObjectToUse.SetActive(isBeingShown);
    }
}
