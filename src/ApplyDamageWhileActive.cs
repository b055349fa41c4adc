/*
 * Deals damage on every pulse to each IDamagable in the area, with the per-second rate scaled by
 * the pulse interval.
 */
using UnityEngine;

public class ApplyDamageWhileActive : PulsingAreaOfEffect, IDamageDealer
{
    [SerializeField]
    private float damagePerSecond = 50;
    [SerializeField]
    private DamageType damageType = default;

    public float DamagePerSecond
    {
        get => damagePerSecond;
        set => damagePerSecond = value;
    }

    protected override void tick()
    {
        var someTargets = targetsInArea<IDamagable>();
        foreach (var t in someTargets)
        {
            // At 50 per second and a 0.5 s interval each pulse deals 25, so the rate per second
            // stays the same whatever the interval.
            var dmg = new Damage
            {
                damage = damagePerSecond * EffectInterval,
                dealer = this,
                damageType = this.damageType
            };
            t.DealDamage(dmg);
        }
    }
}
