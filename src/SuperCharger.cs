/*
 * Refreshes a configurable number of energy slots for the Usable on the same object; SuperCharge
 * is also exposed as an inspector button.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

public class SuperCharger : MonoBehaviour
{
    [SerializeField] private int slotsToRefresh;

    public void SetSlotCount(int count)
    {
        slotsToRefresh = count;
    }

    [Button]
    public void SuperCharge()
    {
        var us = GetComponent<Usable>();
        EnergyRefiller.FindAndRefreshSlots(slotsToRefresh, new List<Usable> {us});
    }
}
