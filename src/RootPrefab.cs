/*
 * Carries a hidden ignoreApply flag that Start clears, in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RootPrefab : MonoBehaviour {
    [HideInInspector]
    public bool ignoreApply = false;

    void Start() {
        ignoreApply = false;
    }
}
