/*
 * Explodes once, damagedelay seconds after Start, using its radius and damage and counting itself
 * as the damage dealer.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
public sealed class LightningStrike : Explodable, IDamageDealer
{
    [SerializeField]
    float damagedelay;
    [SerializeField]
    float radius;

    public void Start()
    {
        DOVirtual.DelayedCall(damagedelay, () =>
        {
            Explode(radius, damage, this);
        });
    }
}
