/*
 * When GenerateHints is called, it gathers the transforms of every ProgressLootable in the scene
 * into a list and loops over them; a prefab reference is kept as a serialized field.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ParticleHintGenerator : MonoBehaviour
{
    [SerializeField]
    private GameObject prefab;

    public void GenerateHints()
    {
        var lootForPool = new List<Transform>();

        lootForPool.AddRange(FindObjectsOfType<ProgressLootable>().Select(t => t.transform));

        foreach (var t in lootForPool)
        {
        }
    }
}
