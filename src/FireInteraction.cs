/*
 * A fire that only ice puts out: ice-typed damage, or an ice-typed collider entering its trigger,
 * spawns the smoke prefab at its position and destroys the fire's GameObject. Any other damage
 * only raises BeforeDamage.
 */
using UnityEngine;

public sealed class FireInteraction : MonoBehaviour, IDamagable
{
    [SerializeField]
    private GameObject smokePrefab;

    public bool IsCompletelyDamaged => true;
    public float RemainingLifePercentage => 1;
    public Vector3 Position => transform.position;

    public event System.Action<IDamagable, Damage> ReceivedDamage;
    public event System.Action<IDamagable, Damage> BeforeDamage;


    public void DealDamage(Damage damage)
    {
        BeforeDamage?.Invoke(this, damage);
        
        if (damage.damageType == DamageType.Ice)
        {
            handleDestruction();
        }
    }

    private void handleDestruction()
    {
        Instantiate(smokePrefab, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }

    /// <summary>
    /// Called by Unity physics on 2D trigger contact; the entering object must carry an
    /// IDamageTypable reporting Ice.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        var damageTypeable = collision.GetComponent<IDamageTypable>();
        if (damageTypeable != null && damageTypeable.DamageType == DamageType.Ice)
        {
            handleDestruction();
        }
    }
}
