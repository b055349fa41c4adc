/*
 * Lets the player toggle a pause of their own with the TempPause input during a wave, using
 * PauseManager requests keyed on this component. Toggling is enabled only when the truck starts
 * unloading characters while the GUI is in the Game state. It is switched off, and any pause
 * request removed, when the GUI leaves Game, a wave is won, the game finishes or the object is
 * destroyed. Every change of pauseActive, including forced resets, is reported through
 * OnPauseStateChanged.
 */
using UnityEngine;
using System;

/// <summary>
/// This class handles a temporary pause during gameplay, toggled with its own key
/// </summary>
public class TemporaryPause : MonoBehaviour
{
    /// <summary>
    /// The key bound to pause (on such as p or esc or even spacebar)
    /// </summary>
    private string pauseButtonKey = "TempPause";

    /// <summary>
    /// To notify whenever the temporary pause is turned on or off
    /// </summary>
    public event Action<bool> OnPauseStateChanged;

    /// <summary>
    /// To request and remove the pause
    /// </summary>
    private PauseManager pauseManager;

    /// <summary>
    /// Component used for checking key binds
    /// </summary>
    private InputInformation inputInformation;

    /// <summary>
    /// To check if the player is allowed to pause right now
    /// </summary>
    private GUIStateManager guiStateManager;
    /// <summary>
    /// To check if the player is allowed to pause right now
    /// </summary>
    private SurvivorTruck truck;

    // To deactivate when a wave is won or the game is finished
    private RAGameManager gameManager;
    /// <summary>
    /// Stays false until the unloading event; while false, Update ignores the pause key.
    /// </summary>
    private bool ableToActivate;

    private bool pauseActive;
    public bool PauseActive
    {
        get { return pauseActive; }
    }

    // Classes are set up
    private void Start()
    {
        inputInformation = GameObjectSingleton<InputInformation>.Instance;
        pauseManager = GameObjectSingleton<PauseManager>.Instance;
        guiStateManager = GameObjectSingleton<GUIStateManager>.Instance;
        guiStateManager.OnStateChange += OnGuiStateChange;
        // The result is dereferenced immediately, so an RAGameManager must exist when Start runs.
        gameManager = RAGameManager.FindInstance();
        gameManager.WaveWon += WaveWon;
        gameManager.GameFinished += GameFinished;
        truck = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<SurvivorTruck>();
        truck.OnStartedUnloadingCharacters += OnStartedUnloadingCharacters;
        // Applies the current state at startup: if it is not Game, ForceDeactivate runs and
        // listeners receive false.
        OnGuiStateChange(guiStateManager.CurrentState);
    }

    private void OnDestroy() {
        if (guiStateManager != null) {
            guiStateManager.OnStateChange -= OnGuiStateChange;
        }
        if (truck != null) {
            truck.OnStartedUnloadingCharacters -= OnStartedUnloadingCharacters;
        }

        if (gameManager != null) {
            gameManager.WaveWon -= WaveWon;
            gameManager.GameFinished -= GameFinished;
        }

        // Also raises OnPauseStateChanged(false) on destroy; the null check inside covers
        // destruction before Start.
        ForceDeactivate();
    }

    private void OnStartedUnloadingCharacters()
    {
        // Unloading during any other GUI state leaves toggling disabled until the next unloading
        // event.
        if (guiStateManager.CurrentState == GUIState.Game)
        {
            ableToActivate = true;
        }
    }

    // When wave is won then deactivate pausability
    private void WaveWon(int wave)
    {   
        ForceDeactivate();
    }
    
    // When the game is finished then deactivate pausability
    private void GameFinished(bool win)
    {
        ForceDeactivate();
    }

    private void OnGuiStateChange(GUIState state)
    {
        if (state != GUIState.Game)
        {
            ForceDeactivate();
        }
    }

    /// <summary>
    /// Safe to call repeatedly, but it raises the event every time, so listeners may receive false
    /// several times in a row.
    /// </summary>
    private void ForceDeactivate()
    {
        ableToActivate = false;
        if (pauseManager != null) {
            pauseManager.RemovePauseRequest(this);
        }
        pauseActive = false;
        OnPauseStateChanged?.Invoke(pauseActive);
    }

    /// <summary>
    /// We simply listen for our pause key being pressed
    /// </summary>
    private void Update()
    {
        if (ableToActivate && inputInformation.GetButtonDown(pauseButtonKey, false))
        {
            // First press requests the pause and sets pauseActive true; the next press removes the
            // request and sets it false.
            if (pauseActive)
            {
                pauseManager.RemovePauseRequest(this);
                pauseActive = false;
            } else {
                pauseManager.RequestPause(this);
                pauseActive = true;
            }
            OnPauseStateChanged?.Invoke(pauseActive);
        }
    }
}
