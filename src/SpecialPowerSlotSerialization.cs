/*
 * Saved power slot: equipped power id and unlock flag.
 */
using System;
using UnityEngine;

[Serializable]
public struct SpecialPowerSlotSerialization {
    public string equippedPowerId;
    public bool isUnlocked;
}
