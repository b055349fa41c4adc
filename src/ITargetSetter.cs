using UnityEngine;

/// <summary>
/// Sets a Vector3 target.
/// </summary>
public interface ITargetSetter {
    void SetTarget(Vector3 target);
}
