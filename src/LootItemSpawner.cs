/*
 * Scatters currency loot prefabs at random free points inside a map rect. It requests pool
 * instances that are parented under this object. Positions and prefab picks draw on the map
 * generator's shared random source.
 */
using System;
using UnityEngine;

public class LootItemSpawner : MonoBehaviour
{
    [SerializeField]
    float checkRadius;

    [SerializeField]
    RectTransform map;

    [SerializeField]
    int maxChecks;

    public event Action CurrencyItemsSpawned;

    Vector3 generateSpawnPoint()
    {
        Bounds worldBounds = map.GetWorldBounds();

        // Tries up to maxChecks points and takes the first with no collider within checkRadius.
        for (int i = 0; i < maxChecks; i++)
        {
            Vector3 candidate = new Vector3(MapGeneration.MapGeneratorRandomInstance.Next(worldBounds.min.x, worldBounds.max.x), MapGeneration.MapGeneratorRandomInstance.Next(worldBounds.min.y, worldBounds.max.y), 0);

            bool overlap = Physics2D.OverlapCircle(candidate, checkRadius);

            if (!overlap)
            {
                return candidate;
            }
        }

        // Signals that no free spot was found.
        return Vector3.negativeInfinity;
    }

    public int SpawnItems(int amount, AbstractCurrencyLoot[] prefabs)
    {
        int amountLeft = amount;

        for (int i = 0; i < amount; i++)
        {
            AbstractCurrencyLoot candidate = prefabs[MapGeneration.MapGeneratorRandomInstance.Next(0, prefabs.Length)];

            Vector3 pos = generateSpawnPoint();

            // Each failed placement lowers the returned count, so amount 5 with one failed spot
            // returns 4.
            if (pos.Equals(Vector3.negativeInfinity))
            {
                amountLeft--;
                continue;
            }

            GameObjectSingleton<DDPoolFactory>.Instance.Pool.RequestInstance(
                candidate.transform,
                t =>
                {
                    t.SetPositionAndRotation(pos, Quaternion.identity);
                    t.SetParent(transform);
                },
                true);
        }

        // Raised after every call, including when amount is zero.
        CurrencyItemsSpawned?.Invoke();

        return amountLeft;
    }
}
