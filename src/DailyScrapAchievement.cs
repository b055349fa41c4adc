using UnityEngine;

public class DailyScrapAchievement : AbstractGameplayAchievement
{
    [SerializeField]
    private int scrapNeeded;

    private GameBalance balance;
    private int currentScrap;

    protected override void Gameplaystarted()
    {
        Cleanup();

        balance = GameBalance.Instance;
        balance.TemporaryBalanceChanged += BalanceChanged;
    }

    protected override void Cleanup()
    {
        CheckAchievement();

        if (balance != null)
        {
            balance.TemporaryBalanceChanged -= BalanceChanged;
        }
        currentScrap = 0;
    }

    private void BalanceChanged(GameBalance.GameEconomyAmount newBalance)
    {
        currentScrap = (int)balance.TemporaryBalance.Parts;
    }

    public override void CheckAchievement()
    {
        if (currentScrap >= scrapNeeded)
        {
            Unlocked = true;
        }
    }
}
