/*
 * Deals poison damage on every pulse to each CharacterBehaviour in the area. The damage is
 * prepared by SetStats, which must run before the first tick.
 */
using System.Collections.Generic;
using UnityEngine;

public class ApplyPoisonWhileActive : PulsingAreaOfEffect
{
    readonly private HashSet<CharacterBehaviour> infectedCharacters = new HashSet<CharacterBehaviour>();

    private float applicationInterval;
    private Damage myDamage;

    public void SetStats(float damagePerSecond, float interval, IDamageDealer damageDealer)
    {
        applicationInterval = interval;
        // Damage is scaled by the interval passed in, not by the area's EffectInterval: 10 per
        // second with an interval of 0.5 gives 5 per hit.
        myDamage = new Damage
        {
            damage = damagePerSecond * applicationInterval,
            damageType = DamageType.Poison,
            dealer = damageDealer
        };
    }

    protected override void onEnableImpl()
    {
        infectedCharacters.Clear();
    }

    protected override void tick()
    {
        var someTargets = targetsInArea<CharacterBehaviour>();
        foreach (var t in someTargets)
        {
            t.DealDamage(myDamage);
        }
    }
}
