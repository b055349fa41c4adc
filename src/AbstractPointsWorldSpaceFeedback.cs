/*
 * Spawns pooled floating feedback effects at a world position. Both methods take an instance of
 * prefabToSpawn from the shared pool, place it and start its animation. ShowPointsEmission also
 * shows a "+amount" label. With the default destroy flag, the instance goes back to the pool when
 * its animation ends.
 */
using UnityEngine;

public abstract class AbstractPointsWorldSpaceFeedback : MonoBehaviour {
    [SerializeField] private AddPointsWorldspaceEffectInstance prefabToSpawn;
    [SerializeField] private Transform targetToFlyTo;

    
    public void ShowEmission(Vector3 position, float delay = 0, Sprite iconOverride=null) {
        AddPointsWorldspaceEffectInstance instance = GameObjectSingleton<DDPoolFactory>.Instance.Pool.RequestInstance(prefabToSpawn.transform).GetComponent<AddPointsWorldspaceEffectInstance>();
        instance.transform.position = position;
        instance.StartAnimation(delay);
        // The icon is set after the animation starts; a null override keeps the prefab's own icon.
        if (iconOverride != null) {
            instance.SetIcon(iconOverride);
        }
    }

    public void ShowPointsEmission(Vector3 position, long amount, float delay = 0, Sprite iconOverride = null) {
        AddPointsWorldspaceEffectInstance instance = GameObjectSingleton<DDPoolFactory>.Instance.Pool.RequestInstance(prefabToSpawn.transform).GetComponent<AddPointsWorldspaceEffectInstance>();
        instance.transform.position = position;
        instance.StartAnimation(amount, delay);
        if (iconOverride != null) {
            instance.SetIcon(iconOverride);
        }
    }
}
