/*
 * Instantiates a prefab a set number of times at a given position and passes each instance to a
 * serialized event for further setup.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class AtPositionSpawner : MonoBehaviour
{
    [SerializeField]
    private int amount = 1;
    [SerializeField]
    [FormerlySerializedAs("groupHealPrefab")]
    private GameObject prefab;
    [SerializeField] private GOUnityEvent postProcessInstance;

    public int Amount { get => amount; set => amount = value; }
    public GameObject Prefab { get => prefab; set => prefab = value; }

    [SerializeField] bool onlyOneActive;
    GameObject lastGO;

    public void SpawnAtPosition(Vector3 targetPosition)
    {
        for (int i = 0; i < amount; i++)
        {
            // With onlyOneActive, each new spawn destroys the previous one, so amount 3 still
            // leaves a single instance. lastGO persists across calls, so a later call also
            // replaces the result of an earlier one.
            if(onlyOneActive && lastGO != null)
                Destroy(lastGO);

            var spawnedGO = Instantiate(Prefab, targetPosition, Quaternion.identity);
            lastGO = spawnedGO;
            // Invoked once per instance, after lastGO has been updated.
            postProcessInstance.Invoke(spawnedGO);
        }
    }
}
