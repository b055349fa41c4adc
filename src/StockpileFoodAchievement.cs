/*
 * Unlocks once the food balance reaches foodNeeded, reading the current amount on enable and again
 * on every change.
 */
using UnityEngine;

public sealed class StockpileFoodAchievement : AbstractAchievement
{
    [SerializeField]
    private int foodNeeded;

    private GameBalance gameBalance;
    private int currentFood;

    protected override void OnEnable()
    {
        base.OnEnable();

        gameBalance = GameBalance.Instance;
        gameBalance.FoodBalance.BalanceChanged += BalanceChanged;
        BalanceChanged(gameBalance.FoodBalance.Amount);
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        if (gameBalance != null)
        {
            gameBalance.FoodBalance.BalanceChanged -= BalanceChanged;
        }
    }

    private void BalanceChanged(float newBalance)
    {
        // The cast truncates: 9.9 food becomes 9, so foodNeeded 10 isn't met until the balance
        // reaches 10.
        currentFood = (int) newBalance;
        CheckAchievement();
    }

    public override void CheckAchievement()
    {
        // A later drop in food doesn't relock, since only true is ever assigned.
        if (currentFood >= foodNeeded)
        {
            Unlocked = true;
        }
    }
}
