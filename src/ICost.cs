/*
 * Exposes a GameEconomyAmount cost.
 */
using GameBalance;

public interface ICost {
    GameEconomyAmount Cost {
        get;
    }
}
