/*
 * Available only while the zombie threat level is at least min.
 */
using UnityEngine;

public class ThreatMinAvailability : AbstractAvailabilityChecker {

    [SerializeField]
    private int min;

    public override bool IsAvailable => GameObjectSingleton<ZombieThreatManager>.Instance.ZombieThreatLevel >= min;

}
