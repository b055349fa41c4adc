/*
 * Kills its unit once the unit has made a set number of attacks since it was last enabled,
 * counting each AttackingUnit event.
 */
using UnityEngine;

public class DieAfterNumOfAttacks : MonoBehaviour
{
    [SerializeField] private int numAttacksUntilDeath;
    private int attacksSinceAlive = 0;
    private StupidUnit unit;

    private void OnEnable()
    {
        unit = GetComponent<StupidUnit>();
        if (unit != null)
        {
            unit.AttackingUnit += OnAttackingUnit;
        }

        // Reset on each enable so a reused object starts counting from zero.
        attacksSinceAlive = 0;
    }

    private void OnDisable()
    {
        if (unit != null)
        {
            unit.AttackingUnit -= OnAttackingUnit;
        }
    }

    private void OnAttackingUnit(IDamagable target)
    {
        this.attacksSinceAlive++;

        // With numAttacksUntilDeath 3 this fires on the third attack, while 0 or 1 fires on the
        // first; the damage is twice current health, e.g. 80 for 40 health.
        if (this.attacksSinceAlive >= this.numAttacksUntilDeath)
        {
            this.unit.DealDamage(new Damage()
            {
                damage = this.unit.CurrentHealth * 2,
            });
        }
    }
}
