/*
 * Scatters prefab instances from a point to random spots within a radius, snaps each spot to the
 * nearest pathfinding position, and then animates a DOTween jump there or places the instance at
 * once. The instance method uses the serialized amount, prefab and radius. The static helpers
 * either instantiate new objects or take them from the DDPoolFactory pool.
 */
using DG.Tweening;
using Rewired;
using UnityEngine;
using UnityEngine.Rendering;

public class SpawnPrefabsInRadius : MonoBehaviour
{
    [SerializeField] private int amount;
    [SerializeField] private GameObject prefab;
    [SerializeField] private float radius;

    public int Amount
    {
        get { return amount; }
        set { amount = value; }
    }

    public GameObject Prefab
    {
        get { return prefab; }
        set { prefab = value; }
    }

    public float Radius
    {
        get { return radius; }
        set { radius = value; }
    }

    public void SpawnPrefabs()
    {
        SpawnPrefabs(transform.position, Amount, new GameObject[] { prefab}, Radius);
    }

    /// <summary>
    /// For each of the amount instances, a prefab is picked uniformly from the array.
    /// </summary>
    public static void SpawnPrefabs(Vector3 position, int amount, GameObject[] prefabs, float radius, bool dropImmediate = false)
    {
        for (int i = 0; i < amount; i++)
        {
            ExplodeObjectToRandomPosition(Instantiate(prefabs[Random.Range(0, prefabs.Length)], position, Quaternion.identity), position, radius, dropImmediate);
        }
    }

    public static void SpawnPrefabsPooled(Vector3 position, int amount, GameObject[] prefabs, float radius, bool dropImmediate = false)
    {
        for (int i = 0; i < amount; i++)
        {
            // The pool callback moves the instance to the origin before the jump starts.
            ExplodeObjectToRandomPosition(GameObjectSingleton<DDPoolFactory>.Instance.Pool
                .RequestInstance(prefabs[Random.Range(0, prefabs.Length)].transform, (t) => { t.SetPositionAndRotation(position, Quaternion.identity); }), position, radius, dropImmediate);
        }
    }

    public static Transform SpawnSinglePrefabPooled(Vector3 position, GameObject prefab, float radius)
    {
        Transform instance = GameObjectSingleton<DDPoolFactory>.Instance.Pool
            .RequestInstance(prefab.transform, (t) => { t.SetPositionAndRotation(position, Quaternion.identity); });
        ExplodeObjectToRandomPosition(instance,position, radius );
        return instance;
    }

    public static void ExplodeObjectToRandomPosition(GameObject instance, Vector3 position, float radius, bool immediate = false)
    {
        ExplodeObjectToRandomPosition(instance.transform, position, radius, immediate);
    }

    public static void ExplodeObjectToRandomPosition(Transform instance, Vector3 position, float radius, bool immediate = false)
    {
        // The destination's z becomes 0 once the Vector2 is passed on as the Vector3 destination.
        Vector2 randomPoint = Random.insideUnitCircle * radius + (Vector2)position;
        ExplodeObjectTo(instance, position, randomPoint, immediate);
    }

    public static void ExplodeObjectTo(Transform instance, Vector3 origin, Vector3 destination, bool immediate = false)
    {
        instance.transform.position = origin;

        destination = PathfindingHelper.ClosestPosition(destination);
        if (!immediate)
        {
            // Example: a distance of 4 gives a 1 second jump, and a distance of 1 gives 0.25,
            // raised to the 0.5 minimum. The jump has height 0.5 and 1 to 3 hops, because the
            // upper bound of the int Random.Range is exclusive.
            float duration = Mathf.Clamp(Vector2.Distance(origin, destination) * 0.25f, 0.5f, 100);
            int jumps = Random.Range(1, 4);
            instance.transform.DOJump(destination, 0.5f, jumps, duration);
        }
        else
        {
            instance.transform.position = destination;
        }
    }
}
