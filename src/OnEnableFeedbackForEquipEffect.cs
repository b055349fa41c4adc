/*
 * Each time the object is enabled, casts the assigned holder to IEquipable and reports a use of it
 * to the equip usage notifications factory.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class OnEnableFeedbackForEquipEffect : MonoBehaviour
{
    /// <summary>
    /// The inspector check flags a holder that does not implement IEquipable; for such a holder the
    /// cast below yields null.
    /// </summary>
    [ValidateInput("IsIequipable", "Equipable needs to implement IEquipable", InfoMessageType.Error)]
    [SerializeField] private Object equipableHolder;
    private IEquipable equipable;

    private void OnEnable()
    {
        equipable = equipableHolder as IEquipable;
        BaseEquipUsageNotificationsFactory.Instance.NotifyUse(equipable);
    }
}
