/*
 * Connects the in-game start and continue controls to mission selection, gated by GUI state and by
 * whether the truck is at base. Start caches the managers and subscribes to the truck's arrive and
 * leave events and to GUI state changes, so it has to run before any handler is used. Each frame,
 * the StartGame input presses the first active start button unless the game is paused. The public
 * handlers go ahead only in the Base state with the truck at base. Once the unequipped-warning
 * check calls back, they hide the content, switch the GUI to MissionSelect and raise OnPressed.
 * OnDestroy removes the event subscriptions.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Component used for managing the functionality related to the game being started
/// i.e. when the player clicks start and all characters become activated
/// </summary>
public class StartButton : MonoBehaviour
{
    /// <summary>
    /// The character panel
    /// </summary>
    private CharacterPanel characterPanel;
    /// <summary>
    /// The content that is shown or hidden
    /// </summary>
    [SerializeField]
    private GameObject Content;
    /// <summary>
    /// The start buttons, the first active one is pressed by the start game input
    /// </summary>
    [SerializeField]
    private Button[] startButtons;

    /// <summary>
    /// The gui state manager, so that we can hide the GUI elements etc.
    /// </summary>
    private GUIStateManager guiStateManager;

    /// <summary>
    /// To check for the start game input
    /// </summary>
    private InputInformation inputInformation;

    /// <summary>
    /// Optional warning component if any survivors are missing equipment
    /// </summary>
    private UnequippedWarning unequippedWarning;

    /// <summary>
    /// To allow or disallow the start button based on pausedness.
    /// </summary>
    private PauseManager pauseManager;

    /// <summary>
    /// To check the status of our truck
    /// </summary>
    private SurvivorTruck truck;

    /// <summary>
    /// Whether the player is in the base or not.
    /// </summary>
    public bool TruckIsInBase { get; set; } = true;

    /// <summary>
    /// Scans the buttons in array order and returns the first one that is active in the hierarchy
    /// and enabled, or null when none is.
    /// </summary>
    public Button GetActiveButton() {
        return startButtons.FirstOrDefault(t => t.isActiveAndEnabled);
    }
    /// <summary>
    /// Whether or not the player is allowed to press the start button right now or not
    /// </summary>
    private bool allowedToPress
    {
        // Both conditions must hold: in the Base state after OnLeavingBase has fired, this returns
        // false until OnArrivedAtBase sets the flag again.
        get
        {
            // Allow starting upon pocket truck entering base.
            return (guiStateManager.CurrentState == GUIState.Base) && TruckIsInBase;
        }
    }

    /// <summary>
    /// When this event is invoked, the game should start
    /// </summary>
    public event Action OnPressed;

    /// <summary>
    /// To collect data from the manager classes on singleton instances
    /// </summary>
    private void Start()
    {
        inputInformation = GameObjectSingleton<InputInformation>.Instance;
        pauseManager = GameObjectSingleton<PauseManager>.Instance;
        // A SurvivorTruck must exist in the scene, because the result is dereferenced right away
        // to subscribe.
        truck = GameObject.FindObjectOfType<SurvivorTruck>();
        truck.OnArrivedAtBase += OnArrivedAtBase;
        truck.OnLeavingBase += OnLeavingBase;

        // Register and set initial state and events.
        guiStateManager = GameObjectSingleton<GUIStateManager>.Instance;
        // Only later changes arrive here and no initial call is made, so Content keeps its scene
        // state until the first state change.
        guiStateManager.OnStateChange += OnStateChange;

        // Both handlers call this component without a null check, so it must be on the same
        // GameObject.
        unequippedWarning = GetComponent<UnequippedWarning>();
    }

    private void OnLeavingBase()
    {
        TruckIsInBase = false;
    }

    private void OnArrivedAtBase()
    {
        TruckIsInBase = true;
    }

    private void Update()
    {
        if (inputInformation.GetButtonDown("StartGame", false))
        {
            // The check comes before the button lookup, so presses made while paused are dropped
            // rather than queued.
            if (pauseManager.Paused) {
                // Dont trigger events when game is paused.
                return;
            }

            Button active = GetActiveButton();
            if (active != null) {
                // Invoking onClick runs the button's listeners directly, as a click would, without
                // going through the Button's pointer handling.
                active.onClick.Invoke();
            }
        }
    }

    /// <summary>
    /// Cleanup references.
    /// </summary>
    private void OnDestroy()
    {
        // Start may not have run if the object is destroyed early, which leaves these references
        // null.
        if (guiStateManager != null)
        {
            guiStateManager.OnStateChange -= OnStateChange;
        }
        if (truck != null)
        {
            truck.OnArrivedAtBase -= OnArrivedAtBase;
            truck.OnLeavingBase -= OnLeavingBase;
        }
    }

    /// <summary>
    /// Sets the panel 'hidden' - simply by disabling the content
    /// </summary>
    public void SetHidden(bool hidden)
    {
        Content.SetActive(!hidden);
    }

    /// <summary>
    /// Update state of button depending on gui state.
    /// </summary>
    private void OnStateChange(GUIState state)
    {
        // Only the Base state shows the content; any other state hides it, including the
        // MissionSelect state the handlers switch to.
        SetHidden(state != GUIState.Base);
    }

    /// <summary>
    /// Last chance to warn if survivors are not equipped before starting the game.
    /// </summary>
    public void HandleFirstWaveStart()
    {
        // The gate is checked only here; the closure runs later, whenever the warning check calls
        // back, without checking again.
        if (!allowedToPress) { return; }

        // Hides first, then changes state (which hides again through OnStateChange), then notifies
        // listeners.
        Action onfinish = () =>
        {
            SetHidden(true);
            startMissionSelection();
            OnPressed?.Invoke();
        };

        unequippedWarning.CheckForWarning(onfinish);
    }

    /// <summary>
    /// This is for the Continue button instead of the start button
    /// </summary>
    public void HandleContinue()
    {
        if (!allowedToPress) { return; }

        // Switches state before hiding, unlike HandleFirstWaveStart; the state change already
        // hides the content, so the end state is the same.
        Action onfinish = () =>
        {
            startMissionSelection();
            SetHidden(true);
            OnPressed?.Invoke();
        };

        unequippedWarning.CheckForWarning(onfinish);
    }

    /// <summary>
    /// Show mission selection page.
    /// </summary>
    private static void startMissionSelection()
    {
        // Reads the singleton directly instead of the cached field, which lets this method be
        // static.
        GameObjectSingleton<GUIStateManager>.Instance.ChangeState(GUIState.MissionSelect);
    }
}
