/*
 * Spawns one copy of the prefab at this object's position, with no rotation, each time SpawnPrefab
 * is called.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class SpawnPrefabOnTransform : MonoBehaviour
{
    [SerializeField] private GameObject prefab;
    
    public void SpawnPrefab()
    {
        Instantiate(prefab, transform.position, Quaternion.identity);
    }
}
