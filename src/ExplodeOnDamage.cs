/*
 * Object that explodes the first time it takes damage: it raises BeforeDamage, marks itself
 * completely damaged, raises ReceivedDamage, then calls Explode with its radius.
 */
using UnityEngine;

public sealed class ExplodeOnDamage : Explodable, IDamagable, IDamageDealer
{
    [SerializeField]
    private float radius;

    public bool IsCompletelyDamaged { get; private set; }


    public float RemainingLifePercentage => IsCompletelyDamaged ? 0 : 1;
    public Vector3 Position => transform.position;


    public event System.Action<IDamagable, Damage> ReceivedDamage;
    public event System.Action<IDamagable, Damage> BeforeDamage;

    public void DealDamage(Damage damage)
    {
        if (IsCompletelyDamaged) return;

        BeforeDamage?.Invoke(this, damage);
        
        // Set before exploding so any later damage, even one raised during Explode, returns at the
        // guard above.
        IsCompletelyDamaged = true;
        
        ReceivedDamage?.Invoke(this, damage);
        
        Explode(radius, Damage, this);
    }
}
