/*
 * Adds a GameEconomyAmount and returns a GameEconomyAmount.
 */
using GameBalance;

public interface IGameBalanceAdder {
    GameEconomyAmount AddAmount(GameEconomyAmount amount);
}
