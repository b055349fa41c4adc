/*
 * Usable power that, once selected, spends tokens at a fixed interval through a separate ticker
 * object until it stops. TryStart checks the energy requirement, fires the activation event and
 * creates a TickingUsableTicker if none is running. StopTicking and the wave-won handler raise the
 * stop event, report that use has finished and destroy the ticker. The ticker reads TickInterval,
 * PerTickCost and NeedsUnscaledTime from this component.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class TickingAutoUsable : AutoUsable, IMaxPowerSlotSpecification
{
    [SerializeField] private int _maxCapacityOfAssignedPowerSlot;

    [SerializeField] private bool needsUnscaledTime;

    /// <summary>
    ///     How many tokens are taken per tick?
    /// </summary>
    [SerializeField] private int perTickCost;

    [SerializeField] private UnityEvent stopEvent;
    private TickingUsableTicker ticker;

    [SerializeField] private float tickInterval;
    [SerializeField] private bool requiresFullEnergy;
    private RAGameManager gameManager;

    public float TickInterval
    {
        get => tickInterval;
        set => tickInterval = value;
    }
    
    public int PerTickCost => perTickCost;
    public bool NeedsUnscaledTime => needsUnscaledTime;
    public int MaxCapacityOfAssignedPowerSlot => _maxCapacityOfAssignedPowerSlot;

    protected override void Awake()
    {
        base.Awake();
        gameManager = RAGameManager.FindInstance();
        gameManager.WaveWon += stopEffect;
        var power = TokenType as SpecialPowerDefinition;
        // An empty display name falls back to the power's localized name.
        if (usableMeta.name == string.Empty && power != null) usableMeta.name = power.Name;
    }

    private void OnDestroy()
    {
        if (gameManager != null) gameManager.WaveWon -= stopEffect;
    }

    private void stopEffect(int obj)
    {
        // Nothing happens when no ticker exists, so winning a wave while the power is inactive
        // raises no stop event.
        if (ticker == null) return;

        stopEvent?.Invoke();

        NotifyFinishedUsing();

        Destroy(ticker.gameObject);
    }
    
    public override void Selected()
    {
        TryStart();
    }

    private void TryStart()
    {
        if (WasUsedThisFrame) return;

        // Needs either a full slot (a balance of at least MaxCapacityOfAssignedPowerSlot) or
        // enough for the base cost plus one tick, e.g. a cost of 2 and a tick of 1 needs at least
        // 3.
        bool hasEnoughtEnergy = requiresFullEnergy
            ? TokenType.AvailableTokens >= MaxCapacityOfAssignedPowerSlot
            : TokenType.AvailableTokens >= RequiredAmountOfTokens + PerTickCost;
        
        if (!hasEnoughtEnergy)
        {
            NotEnoughEnergy();
            return;
        }

        // Selecting again while a ticker runs does not start a second one.
        if (hasEnoughtEnergy && ticker == null)
        {
            eventOnActivate?.Invoke(Vector3.zero);
            NotifyUse();

            // The ticker lives on its own new GameObject, so destroying that object ends the
            // ticking.
            ticker = new GameObject().AddComponent<TickingUsableTicker>();
            ticker.Setup(this);
        }

        if (forceReEvaluate) TacticHelpers.ForceTargetReEvaluationOfCharacters();
    }

    public void StopTicking()
    {
        stopEvent?.Invoke();
        NotifyFinishedUsing();

        if (ticker != null)
            Destroy(ticker.gameObject);
    }
}
