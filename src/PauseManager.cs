/*
 * Pauses the game while any object holds a pause request. Time scale and fixed delta time are set
 * to zero, and the values captured in Awake are restored once the last request is gone.
 * OnPauseStateChanged fires only when the paused flag actually flips.
 */
using System.Collections.Generic;
using UnityEngine;

public class PauseManager : GameObjectSingleton<PauseManager>
{
    public event System.Action<bool> OnPauseStateChanged;

    private List<Object> pauseRequests = new List<Object>();
    public List<Object> PauseRequests
    {
        get => pauseRequests;
        set 
        {
            // Replacing the list re-evaluates the pause state at once.
            pauseRequests = value;
            RefreshPausedState();
        }
    }
    
    private bool paused = false;
    public bool Paused => paused;

    private GUIStateManager guiStateManager;

    private float startingTimescale;
    private float startingFixedDeltaTime;

    
    private void Awake()
    {
        guiStateManager = GameObjectSingleton<GUIStateManager>.Instance;
        startingTimescale = Time.timeScale;
        startingFixedDeltaTime = Time.fixedDeltaTime;
    }

    public int TemporaryPauseBlockers { get; set; }
    public bool DisabledPausing { get; set; }

    /// <summary>
    /// Refuses pausing when pausing is disabled, when any temporary blocker is counted, or during
    /// the GoingToGame GUI state. The GUI manager is looked up again if it is missing.
    /// </summary>
    public bool AllowedToPause
    {
        get
        {
            if (DisabledPausing)
            {
                return false;
            }
            if (TemporaryPauseBlockers > 0)
            {
                return false;
            }
            if (guiStateManager == null)
            {
                guiStateManager = GameObjectSingleton<GUIStateManager>.Instance;
            }
            if (guiStateManager.CurrentState != GUIState.GoingToGame)
            {
                return true;
            }
            return false;
        }
    }

    public void RequestPause(Object requestor)
    {
        // A requester counts once however often it asks, so a single removal undoes its request.
        if(!PauseRequests.Contains(requestor))
        {
            PauseRequests.Add(requestor);
        }
        RefreshPausedState();
    }

    public void RemovePauseRequest(Object requestor)
    {
        PauseRequests.Remove(requestor);
        RefreshPausedState();
    }

    private void RefreshPausedState()
    {
        bool prevPaused = paused;
        paused = PauseRequests.Count > 0;
        // Time values are written on every refresh, even when the state did not change.
        Time.timeScale = paused ? 0f : startingTimescale;
        Time.fixedDeltaTime = paused ? 0f : startingFixedDeltaTime;
        if (prevPaused != paused)
        {
            OnPauseStateChanged?.Invoke(paused);
        }
    }

    public void SetPaused(bool state)
    {
        if (state)
        {
            // The manager itself acts as a requester, so SetPaused(false) leaves the game paused
            // while other objects still hold requests.
            RequestPause(this);
        }
        else
        {
            RemovePauseRequest(this);
        }
    }
}
