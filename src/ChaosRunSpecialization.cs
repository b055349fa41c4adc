/*
 * Run specialization that counts as unlocked once any game has been won or the player level is
 * above 2.
 */
using UnityEngine;

public class ChaosRunSpecialization : RunSpecialization
{
    [SerializeField] private RunSpecializationList list;

    public override bool IsUnlocked =>
        GameObjectSingleton<WinsTracker>.Instance.TotalGamesWon > 0
        || Leveling.Level > 2;
}
