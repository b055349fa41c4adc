/*
 * Saved special power: id and upgrade flag.
 */
using System;


[Serializable]
public struct SpecialPowerSerialization {
    public string powerId;
    public bool isUpgraded;
}
