/*
 * Stands in for another player unit assigned in the inspector. It forwards damage to that unit,
 * relays its ReceivedDamage and reports its life values, while using its own position and a
 * configurable priority.
 */
using System;
using Sirenix.OdinInspector;
using UnityEngine;

public class ProxyPlayerUnit : MonoBehaviour, IPlayerUnit
{
    [ValidateInput("IsValidPlayerUnit","Does not provide IPlayerUnit interface!", Sirenix.OdinInspector.InfoMessageType.Error)]
    [SerializeField]
    private UnityEngine.Object targetUnitObject;

    [SerializeField]
    private int prio = 1;

    private IPlayerUnit target;

    private Transform myTransform;
    
    private void OnEnable()
    {
        myTransform = transform;
        // The as cast gives null if the object lacks IPlayerUnit. In that case no subscription is
        // made, and Odin's ValidateInput flags the field in the editor.
        target = targetUnitObject as IPlayerUnit;
        if (target != null)
        {
            target.ReceivedDamage += TargetOnReceivedDamage;
        }
    }

    private void OnDisable()
    {
        if (target != null)
        {
            target.ReceivedDamage -= TargetOnReceivedDamage;
        }

    }

    private void TargetOnReceivedDamage(IDamagable damagable, Damage damage)
    {
        // Passes on the sender given by the target, not this proxy.
        ReceivedDamage?.Invoke(damagable, damage);
    }

    public void DealDamage(Damage damage)
    {
        // BeforeDamage is raised with the proxy as sender, before the target handles the damage.
        BeforeDamage?.Invoke(this, damage);
        target.DealDamage(damage);
    }

    public bool IsCompletelyDamaged
    {
        get { return target.IsCompletelyDamaged; }
    }
    public float RemainingLifePercentage => target.RemainingLifePercentage;

    public event Action<IDamagable, Damage> ReceivedDamage;
    public event Action<IDamagable, Damage> BeforeDamage;

    public Vector3 Position
    {
        // myTransform is cached in OnEnable, so Position relies on the component having been
        // enabled.
        get { return myTransform.position; }
    }

    public float Priority
    {
        get { return prio; }
    }
}
