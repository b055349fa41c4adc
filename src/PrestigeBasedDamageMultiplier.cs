/*
 * Scales integer damage up by 15 % per prestige level, treating a null prestige source as level 0.
 */
using UnityEngine;

public class PrestigeBasedDamageMultiplier {
    private readonly IPrestigeLevel prestige;
    private static readonly float damageIncreaseFactor = 0.15f;
    public PrestigeBasedDamageMultiplier(IPrestigeLevel prestigeLevel)
    {
        prestige = prestigeLevel;
    }
    public float CurrentDamageIncrease => damageIncreaseFactor * ((prestige == null) ? 0 : prestige.CurrentPrestigeLevel);
    public int IncreaseDamage(int damage) {
        // Rounds up, e.g. prestige 2 gives a factor of 1.3, so damage 7 becomes 9.1 and then 10.
        return Mathf.CeilToInt(damage * (1 +CurrentDamageIncrease));
    }
}
