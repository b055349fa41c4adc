/*
 * Briefly sets its character's knockback factor to zero after a damaging hit from a StupidEnemy.
 * The buff lasts effectDuration, and a further cantBeAffectedDuration must pass before another hit
 * can trigger it.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

public class StopOnDamage : MonoBehaviour
{
    private CharacterBehaviour myChar;
    private bool canBeAffected = true;
    private const float effectDuration = 0.25f;
    private const float cantBeAffectedDuration = 0.25f;

    private void Start()
    {
        myChar = GetComponent<CharacterBehaviour>();
        myChar.ReceivedDamage += OnDamage;
    }

    private void OnDestroy()
    {
        if (myChar != null)
        {
            myChar.ReceivedDamage -= OnDamage;
        }
    }

    private void OnDamage(IDamagable arg1, Damage arg2)
    {
        // With both durations at 0.25s, a hit at 0s clears the buff at 0.25s and re-arms the
        // effect at 0.5s. Hits with zero damage never trigger it.
        if (canBeAffected && arg2.damage > 0 && arg2.dealer is StupidEnemy)
        {
            canBeAffected = false;
            myChar.BuffAccounting.AddBuff(this, (int)BuffType.KnockBackFactor, 0f);
            DOVirtual.DelayedCall(effectDuration, () =>
            {
                myChar.BuffAccounting.RemoveBuff(this, (int)BuffType.KnockBackFactor);
            });
            DOVirtual.DelayedCall(effectDuration + cantBeAffectedDuration, () =>
            {
                canBeAffected = true;
            });
        }
    }
}
