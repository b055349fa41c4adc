/*
 * An info bubble that appears when an energy type is full. It listens for changes to the energy's
 * available tokens. When the GUI is in the game state and the tokens have reached the maximum, it
 * places itself at its own position and hides again after bubbleStayDuration. The listener is
 * added in Awake and removed in OnDestroy.
 */
using DG.Tweening;
using UnityEngine;

public class EnergyFullInfoBubble : AbstractInfoBubble
{
    #region Fields

    [SerializeField]
    private float bubbleStayDuration;

    [SerializeField]
    private EnergyType energy;

    GUIStateManager guiStateManager;

    #endregion Fields

    #region Methods

    protected override void Awake()
    {
        base.Awake();

        guiStateManager = GameObjectSingleton<GUIStateManager>.Instance;
        energy.AvailableTokensChanged += OnTokensChanged;
    }

    private void OnDestroy()
    {
        if (energy != null)
        {
            energy.AvailableTokensChanged -= OnTokensChanged;
        }
    }

    private void OnTokensChanged(IUsageToken token, int amount)
    {
        if (guiStateManager.CurrentState != GUIState.Game)
            return;

        // For example, with a maximum of 5 the bubble only reacts once 5 or more tokens are
        // available.
        if (energy.AvailableTokens < energy.MaxAmount)
            return;

        SetTarget(transform.position);
        // Each qualifying change schedules its own delayed Hide.
        DOVirtual.DelayedCall(bubbleStayDuration, () => Hide());
    }

    public override void ApplyCachedInformation()
    {
    }

    #endregion Methods
}
