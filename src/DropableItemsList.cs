/*
 * Holds a weighted item pool as an asset. Each entry is expanded into weight copies of its prefab,
 * so a uniform index pick is weighted. RandomItem drops prefabs that report they cannot be
 * dropped, then picks one with Unity's random or a given run random.
 */
using System.Linq;
using UnityEngine;


[CreateAssetMenu(menuName = "RA/Dropable Item List")]
public class DropableItemsList : ScriptableObject
{
    [SerializeField]
    WeightedItem[] weightedItems;
    GameObject[] weightedPrefabs;

    void Awake()
    {
        layOutList();
    }

    void layOutList()
    {
        // Weights become copies: A with weight 3 and B with weight 1 give [A, A, A, B], so A is
        // picked 3 times in 4.
        weightedPrefabs = weightedItems.SelectMany(l => Enumerable.Repeat(l.itemPrefab, l.weight)).ToArray();
    }

    public GameObject RandomItem()
    {
        var array = getDropableItems();
        // Returns null when every prefab is filtered out or the list is empty.
        if (array.Length == 0)
            return null;
        return array[UnityEngine.Random.Range(0, array.Length)];
    }

    GameObject[] getDropableItems()
    {
        // The expansion is rebuilt whenever it is null or empty.
        if (weightedPrefabs == null || weightedPrefabs.Length == 0)
            layOutList();

        return weightedPrefabs.Where(r =>
        {
            var dropable = r.GetComponent<ICanBeDropped>();
            // Prefabs without ICanBeDropped always count as droppable.
            return dropable == null || dropable.CanBeDropped;
        }).ToArray();
    }

    public GameObject RandomItem(RandomNumberGeneration.Random random)
    {
        var array = getDropableItems();
        if (array.Length == 0)
            return null;
        return array[random.Next(0, array.Length)];
    }
}
