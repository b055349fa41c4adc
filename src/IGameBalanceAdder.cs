/*
 * Adds a GameEconomyAmount and returns a GameEconomyAmount.
 */
using static GameBalance;

public interface IGameBalanceAdder {
    GameEconomyAmount AddAmount(GameEconomyAmount amount);
}
