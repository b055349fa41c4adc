/*
 * Makes a zombie die from any single damage. The first hit marks it dead, raises both damage
 * events, and destroys the parent object, or the zombie's own object when no parent is set. Later
 * hits are ignored.
 */
using System;
using UnityEngine;

public class WanderingZombie : MonoBehaviour, IDamagable
{
    [SerializeField]
    private GameObject parent;

    public bool IsCompletelyDamaged => !alive;
    /// <summary>
    /// There are no partial health values: the zombie is either at full life or fully damaged.
    /// </summary>
    public float RemainingLifePercentage => alive ? 1 : 0;

    public Vector3 Position => transform.position;

    public event Action<IDamagable, Damage> ReceivedDamage;
    public event Action<IDamagable, Damage> BeforeDamage;

    private bool alive = true;
    
    private void Start()
    {
        if (parent == null)
        {
            parent = gameObject;
        }

        gameObject.AddComponent<DeathGoreEnemySetup>();
    }

    public void DealDamage(Damage damage)
    {
        if (IsCompletelyDamaged)
            return;

        // Dead is set before the events fire, so listeners already see IsCompletelyDamaged as
        // true.
        alive = false;
        
        BeforeDamage?.Invoke(this, damage);
        ReceivedDamage?.Invoke(this, damage);
        
        if (!IsCompletelyDamaged)
            return;

        Destroy(parent);
    }
}
