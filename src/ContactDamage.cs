/*
 * On any 2D trigger entry, deals one point of Explosive damage to the entering collider's
 * DestroyableObject, if it has one.
 */
using UnityEngine;

public class ContactDamage : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        DestroyableObject destroyable = other.GetComponent<DestroyableObject>();
        if (destroyable != null)
        {
            destroyable.DealDamage(new Damage() { damage = 1, damageType = DamageType.Explosive });
        }
    }
}
