/*
 * Damage receiver: takes Damage values, reports completion, remaining life percentage and
 * position, and raises BeforeDamage and ReceivedDamage events.
 */
using UnityEngine;
using System;

public interface IDamagable {
    void DealDamage(Damage damage);
    bool IsCompletelyDamaged {
        get;
    }
    float RemainingLifePercentage {
        get;
    }
    Vector3 Position {
        get;
    }
    event Action<IDamagable, Damage> ReceivedDamage;
    event Action<IDamagable, Damage> BeforeDamage;
}
