/*
 * A zombie that carries something: it does not fight but runs from the survivor it notices, or
 * heads for a target it was sent to (and reports each frame it stands there). Subclasses decide
 * what happens on its death.
 */
using System;
using UnityEngine;

public class TreasureZombie : StupidEnemy
{
    [SerializeField] private float fleeDistance = 5f;

    [SerializeField] private float destinationReachedDistance = 0.5f;

    private Transform forcedTarget;

    public event Action OnReachedDestination;

    public void SetForcedTarget(Transform target)
    {
        forcedTarget = target;
    }

    protected override void onEnable()
    {
        base.onEnable();
        forcedTarget = null;
    }

    protected override void act()
    {
        if (forcedTarget != null)
        {
            if (Vector2.Distance(Position, forcedTarget.position) <= destinationReachedDistance)
            {
                stopMoving();
                OnReachedDestination?.Invoke();
                return;
            }

            moveTowards(forcedTarget.position);
            return;
        }

        if (currentTarget == null)
        {
            stopMoving();
            return;
        }

        moveTowards(Position + (Position - currentTarget.Position).normalized * fleeDistance);
    }

    protected override void onDie(IDamageDealer damageDealer)
    {
        base.onDie(damageDealer);
        OnDeath();
    }

    protected virtual void OnDeath()
    {
    }
}
