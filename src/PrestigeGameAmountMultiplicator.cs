/*
 * Decorates another IGameBalanceAdder so every added economy amount is first multiplied by the
 * prestige factor. AddAmount scales the Parts value and then forwards it to the wrapped adder.
 */
using UnityEngine;

public class PrestigeGameAmountMultiplicator : IGameBalanceAdder {
    public PrestigeGameAmountMultiplicator(IPrestigeLevel prestigeLevel, IGameBalanceAdder balanceAdderToWrap)
    {
        this.prestigeLevel = prestigeLevel;
        this.balanceAdderToWrap = balanceAdderToWrap;
    }
    private readonly IGameBalanceAdder balanceAdderToWrap;
    private readonly IPrestigeLevel prestigeLevel;
    public GameBalance.GameEconomyAmount AddAmount(GameBalance.GameEconomyAmount amount) {
        GameBalance.GameEconomyAmount factorizedAmount = FactorizedAmount(amount);
        return balanceAdderToWrap.AddAmount(factorizedAmount);
    }

    public GameBalance.GameEconomyAmount FactorizedAmount(GameBalance.GameEconomyAmount amount) {
        // it is a factor not percentage, thats why no 100f
        float factor = PrestigeMultiplicator.Factor(prestigeLevel.CurrentPrestigeLevel);
        // Only Parts is carried into the new amount; e.g. level 0 gives factor 1, so the amount is
        // unchanged, while level 1 gives 2.44, so 100 parts become 244.
        var factorizedAmount = new GameBalance.GameEconomyAmount() { Parts = (long)Mathf.Round(amount.Parts * factor) };
        return factorizedAmount;
    }
}
