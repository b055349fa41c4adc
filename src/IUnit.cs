using UnityEngine;

/// <summary>
/// Damagable unit with a priority value.
/// </summary>
public interface IUnit : IDamagable {
    float Priority {
        get;
    }
}
