/*
 * Shows either a lootable or an unlootable door object, depending on whether the final wave
 * controller holds a door key. It syncs once when enabled, then follows key-state events until
 * disabled.
 */
using UnityEngine;

public class FactoryDoorLock : MonoBehaviour
{
    [SerializeField] private GameObject lootable;
    [SerializeField] private GameObject unlootable;
    private FinalWaveController finalWaveController;

    private void OnEnable() {
        finalWaveController = GameObjectSingleton<FinalWaveController>.Instance;
        finalWaveController.OnDoorKeyStateUpdated += OnDoorKeyStateUpdated;
        // Applies the current key state immediately, so the objects are correct before any event
        // fires.
        OnDoorKeyStateUpdated(finalWaveController.HasADoorKey);
    }
    private void OnDisable() {
        if(finalWaveController != null)
            finalWaveController.OnDoorKeyStateUpdated -= OnDoorKeyStateUpdated;
    }

    private void OnDoorKeyStateUpdated(bool hasKey)
    {
        lootable.SetActive(hasKey);
        unlootable.SetActive(!hasKey);
    }
}
