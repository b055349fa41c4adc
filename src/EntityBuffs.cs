/*
 * Exposes one BuffAccounting per object and wipes it on disable, so a re-enabled object starts
 * without its old buffs.
 */
using UnityEngine;

public class EntityBuffs : MonoBehaviour, IBuffAccountingProvider
{
    readonly BuffAccounting buffAccounting = new BuffAccounting();

    public IBuffAccounting BuffAccounting => buffAccounting;

    void OnDisable()
    {
        buffAccounting.ClearAll();
    }
}
