/*
 * Abstract ScriptableObject asset whose IsAvailable flag lets a mission generator skip a mission.
 */
using UnityEngine;

public abstract class AbstractAvailabilityChecker : ScriptableObject
{
	public abstract bool IsAvailable { get; }
}
