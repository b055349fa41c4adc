/*
 * Base of the parts of a building (wall, roof) that follow the building's height: the height is set on the
 * part and applied to its rect when it starts.
 */
using UnityEngine;

public abstract class AbstractBuildingSizeApplier : MonoBehaviour {
    [SerializeField]
    private float buildingHeight;

    protected RectTransform rectTransform => (RectTransform)transform;

    protected float GetBuildingHeight() {
        return buildingHeight;
    }

    protected abstract void ApplySize();

    protected virtual void Start() {
        ApplySize();
    }
}
