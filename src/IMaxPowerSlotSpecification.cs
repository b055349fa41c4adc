/*
 * Maximum capacity of the assigned power slot.
 */
using UnityEngine;

public interface IMaxPowerSlotSpecification {
    int MaxCapacityOfAssignedPowerSlot {
        get;
    }
}
