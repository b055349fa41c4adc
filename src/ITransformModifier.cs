using UnityEngine;

/// <summary>
/// Modifies a transform and returns a bool.
/// </summary>
public interface ITransformModifier {
    bool Modify(Transform transformToModify);
}
