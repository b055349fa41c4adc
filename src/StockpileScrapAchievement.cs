/*
 * Unlocks once the parts balance reaches scrapNeeded, reading the current amount on enable and
 * again on every change.
 */
using UnityEngine;

public class StockpileScrapAchievement : AbstractAchievement
{
    [SerializeField]
    private int scrapNeeded;

    private GameBalance gameBalance;
    private int currentScrap;

    protected override void OnEnable()
    {
        base.OnEnable();

        gameBalance = GameBalance.Instance;
        gameBalance.PartsBalance.BalanceChanged += BalanceChanged;
        BalanceChanged(gameBalance.PartsBalance.Amount);
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        if (gameBalance != null)
        {
            gameBalance.PartsBalance.BalanceChanged -= BalanceChanged;
        }
    }

    private void BalanceChanged(float newBalance)
    {
        // The cast truncates: a balance of 49.5 counts as 49, so scrapNeeded 50 isn't yet met.
        currentScrap = (int)newBalance;
        CheckAchievement();
    }

    public override void CheckAchievement()
    {
        // Spending scrap later doesn't relock, since only true is ever assigned.
        if (currentScrap >= scrapNeeded)
        {
            Unlocked = true;
        }
    }
}
