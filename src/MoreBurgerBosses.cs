/*
 * Run modifier holding a factor that reads as 0 unless the modifier is active;
 * AdjustSpawnZombiesUntilDestruction reads it to enlarge spawn counts.
 */
using RandomNumberGeneration;
using UnityEngine;

public class MoreBurgerBosses : AbstractRunModifier
{
    [SerializeField] private float modifier;

    private bool isActive;

    public float Modifier => isActive ? modifier : 0;

    public override void ActivateModifier() => isActive = true;

    public override void DisableModifier() => isActive = false;
}
