/*
 * Unit stats for a player-side pet, taken from serialized fields, with damage and attack speed
 * scaled by unit buffs.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class PlayerPetUnit : StupidUnit, IPlayerUnit
{
    [SerializeField] private float _meleeRange;

    [SerializeField] private float _damagePerAttack;

    [SerializeField] private float _movementSpeed;

    [SerializeField] private float _attacksPerSecond;

    [SerializeField] private float maxHealth;

    protected override void onEnable()
    {
        // Each enable restores full health; MaxHealth is set first so CurrentHealth copies the new
        // value.
        MaxHealth = maxHealth;
        CurrentHealth = MaxHealth;
    }

    public override float MeleeRange => _meleeRange;

    /// <summary>
    /// Additive multiplier: a buff sum of 0.5 gives 1.5 times base damage.
    /// </summary>
    protected override float DamagePerAttack =>
        _damagePerAttack * (1 + BuffAccounting.ReadBuffSum((int) UnitBuffFilter.DamageMultiplier));

    protected override float MovementSpeed => _movementSpeed;

    /// <summary>
    /// Scaled by one plus the buff product, e.g. a product of 0.2 gives 1.2 times the base rate.
    /// </summary>
    protected override float AttacksPerSecond => _attacksPerSecond *
                                                 (1 + BuffAccounting.ReadBuffProduct(
                                                     (int) UnitBuffFilter.AttackSpeedBoost, 1.0f));

    public override float Priority => _priority;
}
