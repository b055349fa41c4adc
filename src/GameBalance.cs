/*
 * Process-wide economy state: a lazily created singleton that owns one parts balance, one food
 * balance and a temporary amount with its own change event. Adding and reducing split a
 * GameEconomyAmount across both balances. The check methods compare required amounts against the
 * balances.
 */
using System;

public class GameBalance : IGameBalanceAdder
{
	private GameBalance() {
		PartsBalance = new PartsBalance();
		FoodBalance = new FoodBalance();
	}

    public enum InsufficientFundsType
    {
        InsufficientParts,
        InsufficientScrap,
        InsufficientPartsAndScrap,
        Unknown
    }

    private GameEconomyAmount _tempBalance;

    public PartsBalance PartsBalance { get; }
    public FoodBalance FoodBalance { get; }

    public GameEconomyAmount TemporaryBalance
    {
        get => _tempBalance;
        set
        {
            _tempBalance = value;
            TemporaryBalanceChanged?.Invoke(_tempBalance);
        }
    }

    private static GameBalance _instance;

    /// <summary>
    /// Created on first access; the constructor is private, so this is the only instance.
    /// </summary>
    public static GameBalance Instance => _instance ?? (_instance = new GameBalance());

    public GameEconomyAmount AddAmount(GameEconomyAmount amount) {
        PartsBalance.AddAmount(amount.Parts);
        FoodBalance.AddAmount(amount.Food);
        return amount;
    }

    public event Action<GameEconomyAmount> TemporaryBalanceChanged;

    public GameEconomyAmount ReduceAmount(GameEconomyAmount amount)
    {
        // Reducing adds negated amounts, and nothing here stops a balance going negative.
        // ActivatablesActivator checks SufficientFunds before calling it.
        PartsBalance.AddAmount(-amount.Parts);
        FoodBalance.AddAmount(-amount.Food);
        return amount;
    }

    public bool SufficientFunds(GameEconomyAmount amountToCheck)
    {
        // Only parts are compared; food is checked separately by SufficientFood. A zero
        // requirement always passes, even against a negative balance.
        return amountToCheck.Parts == 0L || PartsBalance.Amount >= amountToCheck.Parts;
    }

    public bool SufficientFood(GameEconomyAmount amountToCheck)
    {
        return SufficientFood(FoodBalance.Amount, amountToCheck);
    }

    /// <summary>
    /// Static so any food amount, not only the current balance, can be tested against a
    /// requirement.
    /// </summary>
    public static bool SufficientFood(float foodAmount, GameEconomyAmount amountToCheck)
    {
        return amountToCheck.Food == 0 || foodAmount >= amountToCheck.Food;
    }

    [Serializable]
    public struct GameEconomyAmount
    {
        /// <summary>
        /// Whole-number amounts, converted to float when added to the balances.
        /// </summary>
        public long Parts;
        public long Food;
    }
}
