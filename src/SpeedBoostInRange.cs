/*
 * Adds a movement-speed multiplier to the enemy while its current target is closer than
 * sprintInRange, and removes it when the target moves out. didSet makes the buff change only on
 * each transition, not every frame.
 */
using System;
using UnityEngine;

public class SpeedBoostInRange : MonoBehaviour
{
    [SerializeField]
    private float sprintInRange = 5.0f;
    [SerializeField]
    private float sprintMultiplier = 2.0f;
    private StupidEnemy myEnemy;
    private IBuffAccounting buffAccounting;
    private bool didSet;
    
    private void Start()
    {
        myEnemy = GetComponent<StupidEnemy>();
        var provider = GetComponent<IBuffAccountingProvider>();
        if (provider == null) return;
        buffAccounting = provider.BuffAccounting;
    }

    private void Update()
    {
        var target = myEnemy.currentTarget;
        if (target == null) return;
        // Catches a destroyed Unity object behind the interface reference, which the plain null
        // check does not.
        if (target.Equals(null)) return;
        bool isInRange = Vector2.Distance(myEnemy.Position, target.Position) < sprintInRange;
        if (!didSet & isInRange) {
            buffAccounting.AddBuff(this, (int)Buff.CommonStats.MovementSpeed, sprintMultiplier);
            didSet = true;
        }
        else if (didSet && !isInRange) {
            buffAccounting.RemoveBuff(this, (int)Buff.CommonStats.MovementSpeed);
            didSet = false;
        }
    }
}
