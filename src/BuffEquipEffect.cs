/*
 * Equip effect that adds a buff of the configured type and value while the item is equipped and
 * removes it when unequipped, using this component as the key. The buff accounting comes from the
 * holder's provider, which is resolved once in Awake.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class BuffEquipEffect : AbstractEquipEffect
{
    IBuffAccounting buffAccounting;

    [SerializeField]
    [ValidateInput("IsBuffAccounting", "Buff Holder needs to implement IBuffAccounting", InfoMessageType.Error)]
    Object buffHolder;

    [SerializeField]
    BuffType buffType;

    [SerializeField]
    float value;

    void Awake()
    {
        var provider = buffHolder as IBuffAccountingProvider;
        if (provider != null)
            buffAccounting = provider.BuffAccounting;
    }

    protected override void OnEquipStatusChanged(IEquipable obj)
    {
        var bt = (int)buffType;
        if (obj.IsEquipped)
        {
            buffAccounting.AddBuff(this, bt, value);
        }
        else
        {
            buffAccounting.RemoveBuff(this, bt);
        }
    }
}
