/*
 * Spawns a prefab as a child of every character, can point each copy at a target position, and
 * tracks the copies so they can be destroyed together. In Awake, the component looks up the game
 * manager and subscribes to its wave-won event, which destroys all tracked copies. Each spawned
 * object is also passed to a serialized event for extra setup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class GOUnityEvent : UnityEvent<GameObject> { }

public class GiveAllCharactersPrefab : MonoBehaviour {
    private readonly List<GameObject> spawnedInstances = new List<GameObject>();

    private RAGameManager gameManager;

    [SerializeField] private GOUnityEvent postProcessSpawnedPrefab;
    [SerializeField] private GameObject prefab;

    private void Awake() {
        this.gameManager = RAGameManager.FindInstance();
        this.gameManager.WaveWonBegin += this.OnWaveWonBegin;
    }

    private void OnDestroy() {
        if (this.gameManager != null) this.gameManager.WaveWonBegin -= this.OnWaveWonBegin;
    }

    private void OnWaveWonBegin(int obj) {
        this.StopAllPreviouslySpawnedInstances();
    }

    public void StopAllPreviouslySpawnedInstances() {
        foreach (var instance in this.spawnedInstances) Destroy(instance);

        // Clearing the list stops a later call from destroying the same entries again.
        this.spawnedInstances.Clear();
    }

    public void GiveAllCharactersMyPrefab() {
        foreach (var character in FindObjectsOfType<CharacterBehaviour>()) {
            var go = Instantiate(this.prefab, character.transform);
            this.postProcessSpawnedPrefab.Invoke(go);
            this.spawnedInstances.Add(go);
        }
    }

    public void GiveCharactersTargetedPrefab(Vector3 pos) {
        foreach (var character in FindObjectsOfType<CharacterBehaviour>()) {
            var go = Instantiate(this.prefab, character.transform);
            // A copy without an ITargetSetter component is still spawned and tracked, just without
            // a target.
            go.GetComponent<ITargetSetter>()?.SetTarget(pos);
            this.postProcessSpawnedPrefab.Invoke(go);
            this.spawnedInstances.Add(go);
        }
    }
}
