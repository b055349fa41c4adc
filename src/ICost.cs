/*
 * Exposes a GameEconomyAmount cost.
 */
using static GameBalance;

public interface ICost {
    GameEconomyAmount Cost {
        get;
    }
}
