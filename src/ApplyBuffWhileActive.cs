/*
 * Keeps a buff on every EntityBuffs target for as long as it stays inside the pulsing area. Each
 * tick first removes the buff from last tick's targets that are no longer in range, then adds it
 * to every current target and records them for the next tick. Disabling removes the buff from
 * everyone recorded.
 */
using System.Collections.Generic;
using UnityEngine;

public class ApplyBuffWhileActive : PulsingAreaOfEffect
{
    [SerializeField]
    private BuffType buffType;
    [SerializeField]
    private float buffAmount;

    readonly private List<IBuffAccounting> oldTargets = new List<IBuffAccounting>();

    public float BuffAmount { get => buffAmount; set => buffAmount = value; }
    public BuffType BuffType { get => buffType; set => buffType = value; }

    protected override void tick()
    {
        var someTargets = targetsInArea<EntityBuffs>();

        // Remove buff of targets that are non-existent anymore
        foreach (var oldTarget in oldTargets)
        {
            var stillInArea = false;
            foreach (var t in someTargets)
            {
                // Targets are matched by their BuffAccounting reference, not by the EntityBuffs
                // component.
                if (oldTarget == t.BuffAccounting)
                {
                    stillInArea = true;
                    break;
                }
            }
            if (!stillInArea)
            {
                // The buff is keyed by this source and the integer buff type, so the key must
                // match the one used in AddBuff.
                oldTarget.RemoveBuff(this, (int)BuffType);
            }
        }

        // After clearing, the list holds exactly this tick's targets, which is what the next tick
        // and onDisableImpl rely on.
        oldTargets.Clear();

        // Buff Targets that still exist
        foreach (var entityBuffs in someTargets)
        {
            var target = entityBuffs.BuffAccounting;
            target.AddBuff(this, (int)BuffType, BuffAmount);
            oldTargets.Add(target);
        }
    }

    protected override void onDisableImpl()
    {
        // Debuff all buffed ones
        foreach (var target in oldTargets)
        {
            target.RemoveBuff(this, (int)BuffType);
        }
    }
}
