/*
 * Each time a collider enters this 2D trigger, a WanderingZombie on it takes one point of damage;
 * colliders without one are ignored.
 */
using UnityEngine;

public class BusContactDamage : MonoBehaviour
{
    #region MONOBEHAVIOUR ================================================================
    void OnTriggerEnter2D(Collider2D other)
    {
        WanderingZombie wanderingZombie = other.GetComponent<WanderingZombie>();
        if(wanderingZombie != null)
        {
            wanderingZombie.DealDamage(new Damage() { damage = 1});
        }
    }
    #endregion ===========================================================================
}
