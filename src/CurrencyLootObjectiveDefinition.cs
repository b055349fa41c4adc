/*
 * Counts gains in the Parts balance during a running wave toward a target, either as the sum of
 * the increases or as the number of increasing changes. startImpl attaches a handler to the
 * balance's change event and, when user interaction is required, a second one to the looter's
 * start event. OnStartingLoot arms a flag and takes a fresh baseline, so only the next balance
 * change is measured. OnBalanceChanged diffs each new amount against the baseline, adds positive
 * gains to memory, and completes the objective once Progress reaches 1. cleanUpImpl detaches both
 * handlers.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "RA/Objectives/Currency Loot Objective")]
public class CurrencyLootObjectiveDefinition : AbstractObjectiveDefinition
{
    private const string memoryKey = "lootAmount";
    private bool _startedLoot;
    private IBalance balanceToTrack;
    /// <summary>
    /// Baseline that each balance change is diffed against; it is moved to the new amount on every
    /// counted change.
    /// </summary>
    private float beforeAmount;
    
    [SerializeField]
    private CurrencyEnum currency;
    private CurrencyLooter currencyLooter;

    [SerializeField]
    private bool lootActionsInsteadOfAmount;

    [SerializeField]
    private bool needsUserInteraction=true;

    [SerializeField]
    private float targetQuantity;
    private RAGameManager gameManager;

    /// <summary>
    /// Stored total over the target, e.g. 30 looted with a target of 120 gives 0.25; with no memory
    /// the result is 0.
    /// </summary>
    public override float TrackedProgress =>
        memory?.RememberFloat(memoryKey, 0) / targetQuantity ?? 0;

    protected override string formatDescription(string input)
    {
        input = input.Replace("{{quantity}}", targetQuantity.ToString());
        input = input.Replace("{{scope}}", scopeString(scope));

        return input;
    }

    protected override void startImpl()
    {
        gameManager = RAGameManager.FindInstance();
        // Each early return in this method happens before any handler is attached, so the
        // objective then never receives balance changes.
        if (gameManager == null) return;
        
        var balance = GameBalance.Instance;
        if (balance == null) return;

        currencyLooter = FindObjectOfType<CurrencyLooter>();
        if (needsUserInteraction && currencyLooter == null) return;

        // Reset first so that a currency with no case in the switch leaves this null and start
        // stops below.
        balanceToTrack = null;
        switch (currency)
        {
            case CurrencyEnum.Parts:
                balanceToTrack = balance.PartsBalance;
                break;
        }
        
        if (balanceToTrack == null) return;
        balanceToTrack.BalanceChanged += OnBalanceChanged;
        
        if (needsUserInteraction)
        {
            currencyLooter.StartingLootingCurrency += OnStartingLoot;
        }

        // Baseline taken at start, so the first change is measured from the balance the objective
        // began with.
        beforeAmount = balanceToTrack.Amount;
        startScope(memoryKey);
    }

    private void OnStartingLoot()
    {
        _startedLoot = true;
        beforeAmount = balanceToTrack.Amount;
    }

    private void OnBalanceChanged(float newAmount)
    {
        // Outside a running wave, changes such as spending only move the baseline and are never
        // counted.
        if (!gameManager.WaveInfo.IsWaveRunning)
        {
            beforeAmount = newAmount;
            return;
        }
        
        if (!Active)
        {
            _startedLoot = false;
            return;
        }

        if (needsUserInteraction)
        {
            
            // With user interaction, only a change that follows OnStartingLoot counts.
            if (!_startedLoot)
                return;
        }

        // Example: baseline 40 and new amount 55 give a diff of 15, and 55 becomes the next
        // baseline.
        var diff = newAmount - beforeAmount;
        beforeAmount = newAmount;
        //no loot action when negative
        if (diff > 0)
        {
            if (Progress == 0)
                startScope(memoryKey);

            // Adds 1 per gain in action mode, otherwise the gained amount.
            memory.Increase(memoryKey, lootActionsInsteadOfAmount ? 1 : diff);

            if (Progress >= 1)
                InjectCompleted();

            notifiyAboutProgress();
        }

        // Cleared after every change handled during an active wave, so one loot start arms at most
        // one change.
        _startedLoot = false;
    }

    protected override void cleanUpImpl()
    {
        if (balanceToTrack != null) balanceToTrack.BalanceChanged -= OnBalanceChanged;
        if (needsUserInteraction)
        {
            if (currencyLooter != null) currencyLooter.StartingLootingCurrency -= OnStartingLoot;
        }
    }

    public enum CurrencyEnum
    {
        Parts
    }
}
