/*
 * Tracks which GUI mode is current and broadcasts every change. It starts in Base, switches to
 * Game when the game manager starts a wave, and returns to Base when a mission finishes. Listeners
 * read the new state from OnStateChange or CurrentState.
 */
using System;



public class GUIStateManager : GameObjectSingleton<GUIStateManager>
{
    private RAGameManager gameManager;
    private StartButton    startButton;

    public event Action<GUIState> OnStateChange;

    public GUIState CurrentState { get; private set; }

    protected override bool dontDestroyOnLoad => false;

    private void Start()
    {
        gameManager = RAGameManager.FindInstance();

        if (gameManager != null)
        {
            gameManager.WaveStarted += WaveStarted;
            gameManager.MissionFinished += ReturnToBase;
        }

        // Runs after the subscriptions, so listeners registered before Start get an initial Base
        // notification.
        ChangeState(GUIState.Base);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        
        if (gameManager != null)
        {
            gameManager.WaveStarted -= WaveStarted;
            gameManager.MissionFinished -= ReturnToBase;
        }
    }

    public void ChangeState(GUIState state)
    {
        CurrentState = state;
        OnStateChange?.Invoke(CurrentState);
    }

    private void ReturnToBase() => ChangeState(GUIState.Base);

    private void WaveStarted(int wave)
    {
        ChangeState(GUIState.Game);
    }
}
