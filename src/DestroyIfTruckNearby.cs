/*
 * Destroys its object when the survivor truck appears on the map within reach.
 */
using UnityEngine;

public class DestroyIfTruckNearby : MonoBehaviour
{
    private SurvivorTruck truck;

    private const float destroyRange = 3;

    private void Start()
    {
        // If no truck is found, nothing subscribes and this check never runs.
        truck = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<SurvivorTruck>();
        if (truck != null)
        {
            truck.OnAppearedOnMap += CheckForDestroy;
        }
    }

    private void OnDestroy()
    {
        if (truck != null)
        {
            truck.OnAppearedOnMap -= CheckForDestroy;
        }
    }

    public void CheckForDestroy(Vector3 truckPosition)
    {
        // The reach grows with the truck's MapMoveDistance, so a value of 2 gives 5 units.
        // Distance is taken in x and y only.
        if (Vector2.Distance(transform.position, truckPosition) < destroyRange + truck.MapMoveDistance)
        { 
            Destroy(gameObject);
        }
    }
}
