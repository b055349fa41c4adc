/*
 * At the start of each wave, spawns copies of a prefab scattered around the survivor truck, more
 * at higher levels of the parent character. It subscribes to WaveStarted in Start and unsubscribes
 * in OnDestroy.
 */
using System;
using UnityEngine;

public class BatSpawner : MonoBehaviour {
    [SerializeField] private GameObject prefab;
    CharacterBehaviour myChar;
    RAGameManager gameManager;

    private void Start() {
        myChar = GetComponentInParent<CharacterBehaviour>();
        gameManager = RAGameManager.FindInstance();
        gameManager.WaveStarted += SpawnBats;
    }

    private void OnDestroy() {
        if(gameManager != null) {
            gameManager.WaveStarted -= SpawnBats;
        }
    }

    private void SpawnBats(int obj) {
        var truck = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<SurvivorTruck>();
        // Spawns level + 1 instances, e.g. level 2 gives 3, each at a random offset within 5 units
        // of the truck.
        for (int i = 0; i < myChar.Character.Stats.Level + 1; i++) {
            Instantiate(prefab, truck.transform.position + (Vector3)UnityEngine.Random.insideUnitCircle * 5, Quaternion.identity);
        }
    }
}
