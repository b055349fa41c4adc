/*
 * Freezes each entity with buffs that the explosion hits, and attaches a freeze effect that lasts
 * the configured duration. It then lifts the freeze and destroys the bomb. Each hit buff account
 * is stored so that the delayed release, started from destructionHandling, removes the Frozen buff
 * that this bomb added from each of them.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FreezeBomb : Explodable {
    private readonly List<IBuffAccounting> freezedEnemies = new List<IBuffAccounting>();
    [SerializeField] private float duration;
    [SerializeField] private GameObject freezeEffect;

    protected override void destructionHandling(Transform myTrans) {
        this.StartCoroutine(this.delayedDestroy());
    }

    protected override void targetHandling(int damage, IDamageDealer damageDealer, Vector3 myPos,
        List<Collider2D> targets) {
        foreach (var target in (from c in targets select c.GetComponent<EntityBuffs>()).Where(t => t != null))
            if (target != null) {
                var buffAccounting = target.BuffAccounting;
                // The bomb is passed as the buff source here and again when the buff is removed.
                buffAccounting.AddBuff(this, (int) BuffTypes.Frozen, 0);
                Destroy(Instantiate(this.freezeEffect, target.transform).gameObject, this.duration);
                this.freezedEnemies.Add(buffAccounting);
            }
    }

    private IEnumerator delayedDestroy() {
        yield return new WaitForSeconds(this.duration);
        foreach (var freezedEnemy in this.freezedEnemies)
            freezedEnemy.RemoveBuff(this, (int) BuffTypes.Frozen);

        Destroy(this.gameObject);
    }
}
