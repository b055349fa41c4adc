/*
 * Prestige scaling curves: Factor adds the level to 1.2 raised to twice the level, and
 * ProgressFactor multiplies that by a step multiplier.
 */
using UnityEngine;

public static class PrestigeMultiplicator {
    public static float Factor(int prestigeLevel)
    {
        return prestigeLevel + Mathf.Pow(1.2f, prestigeLevel * 2);
    }

    public static float ProgressFactor(int prestigeLevel)
    {
        // The level is halved with integer division and the result is at least 1, e.g. level 3
        // gives 3 / 2 = 1, and level 4 gives 2.
        return Factor(prestigeLevel) * Mathf.Max(prestigeLevel / 2, 1);
    }
}
