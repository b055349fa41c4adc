/*
 * Run modifier exposing a destroy probability that reads 0 unless the modifier is active;
 * DestroyWithChance reads it on start to decide whether to return its object to the pool.
 */
using UnityEngine;

public class SetAutoDestroyChance : AbstractRunModifier
{
    [SerializeField] private float destroyChance;
    [SerializeField] private GameObject go;
    
    private bool isActive;

    public float DestroyChance => isActive ? destroyChance : 0;

    public override void ActivateModifier() => isActive = true;

    public override void DisableModifier() => isActive = false;
}
