/*
 * Marks a tutorial page as read when a damageable object takes damage. The object comes from the
 * containsDamagable field if it is set, otherwise from this object or its parents.
 */
using UnityEngine;

public class RemoveTutorialOnDamage : MonoBehaviour
{
    [SerializeField] private TutorialPage tutorial;

    // sadly, difficult to find out of the box ...
    [SerializeField] private GameObject containsDamagable;

    IDamagable damagable;

    void Start()
    {
        if (containsDamagable == null)
        {
            damagable = GetComponentInParent<IDamagable>();
        }
        else
        {
            damagable = containsDamagable.GetComponent<IDamagable>();
        }

        // There is no null check, so Start needs a damageable to be found.
        damagable.ReceivedDamage += OnDamaged;
    }

    private void OnDestroy()
    {
        if (damagable != null)
        {
            damagable.ReceivedDamage -= OnDamaged;
        }
    }

    /// <summary>
    /// Any damage event counts; both arguments are ignored, and the page is marked read on every
    /// hit.
    /// </summary>
    private void OnDamaged(IDamagable arg1, Damage arg2)
    {
        tutorial.MarkAsRead();
    }
}
