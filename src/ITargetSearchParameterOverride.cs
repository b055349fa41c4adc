using UnityEngine;

/// <summary>
/// Overrides the target search position and radius, with a priority.
/// </summary>
public interface ITargetSearchParameterOverride {
    Vector3 TargetSearchPosition { get; }
    float TargetSearchRadius { get; }
    float Priority { get; }
}
