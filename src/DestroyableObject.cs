/*
 * Scenery that a single explosive hit destroys, after which it shows one object and hides another.
 */
using UnityEngine;

public class DestroyableObject : MonoBehaviour, IDamagable
{
    public event System.Action<IDamagable, Damage> ReceivedDamage;
    public event System.Action<IDamagable, Damage> BeforeDamage;

    [SerializeField]
    private GameObject objectToShow;
    [SerializeField]
    private GameObject objectToHide;

    private bool intact = true;

    public bool IsCompletelyDamaged => !intact;

    public float RemainingLifePercentage => intact? 1 : 0;

    public Vector3 Position => transform.position;

    public void DealDamage(Damage damage) {
        if (IsCompletelyDamaged) {
            return;
        }

        // Non-explosive damage is ignored entirely, and no damage events fire for it.
        if (damage.damageType != DamageType.Explosive) {
            return;
        }

        // Marked destroyed before the events fire, so listeners already see IsCompletelyDamaged as
        // true and RemainingLifePercentage as 0.
        intact = false;

        BeforeDamage?.Invoke(this, damage);
        ReceivedDamage?.Invoke(this, damage);

        if (!IsCompletelyDamaged) {
            return;
        }

        if (objectToShow != null) {
            objectToShow.SetActive(true);
        }

        if (objectToHide != null) {
            objectToHide.SetActive(false);
        }
    } 
}
