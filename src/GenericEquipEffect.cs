/*
 * Equip effect that invokes configurable UnityEvents on equip and unequip. isEffectApplied makes
 * it fire only on state transitions, so repeated notifications of the same state are ignored. With
 * stateless set, every notification fires the matching event.
 */
using UnityEngine;
using UnityEngine.Events;

public class GenericEquipEffect : AbstractEquipEffect
{

    [SerializeField]
    UnityEvent actionWhenEquipped;

    [SerializeField]
    UnityEvent actionWhenUnequipped;

    [SerializeField]
    bool isEffectApplied = false;

    [SerializeField]
    bool stateless = false;

    protected override void OnEquipStatusChanged(IEquipable equip)
    {
        var equipped = equip.IsEquipped;

        if (equipped)
        {
            if (!isEffectApplied || stateless)
            {
                actionWhenEquipped.Invoke();
                isEffectApplied = true;
            }
        }

        if (!equipped)
        {
            if (isEffectApplied || stateless)
            {
                actionWhenUnequipped.Invoke();
                isEffectApplied = false;
            }
        }
    }
}
