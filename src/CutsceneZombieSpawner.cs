/*
 * Spawns cutscene zombies in an endless chain. Each spawn places the prefab near this object's
 * height, sends it along a randomly chosen waypoint path with jittered points, and schedules the
 * next spawn after a random delay. The chain stops once this component is destroyed or disabled.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

public class CutsceneZombieSpawner : MonoBehaviour
{
    [SerializeField] private float minDelay;
    [SerializeField] private float maxDelay;

    [SerializeField] private float minSpeed;
    [SerializeField] private float maxSpeed;

    [SerializeField] private float startingPositionVariance;
    [SerializeField] private float destinationPositionVariance;

    [SerializeField] private WaypointsStruct[] destinationStructs;

    [SerializeField] private GameObject zombiePrefab;

    private void Start()
    {
        SpawnAZombie();
    }

    private void SpawnAZombie()
    {

        // The delayed call can fire after destruction, so the Unity null check ends the chain
        // there.
        if (this == null || !isActiveAndEnabled)
        {
            return;
        }

        var startingPosition = transform.position;
        startingPosition.y += Random.Range(-startingPositionVariance, startingPositionVariance);

        var zombie = Instantiate(zombiePrefab);
        zombie.transform.position = startingPosition;

        // Travel distance is measured to the first waypoint of the first struct, whichever path is
        // chosen below.
        var destination = destinationStructs[0].DestinationTransform[0].position;
        destination.y += Random.Range(-destinationPositionVariance, destinationPositionVariance);

        var destinationPath = destinationStructs[Random.Range(0, destinationStructs.Length)].DestinationTransform
            .Select(t => t.position).ToArray();

        for (var i = 0; i < destinationPath.Length; i++)
        {
            destinationPath[i].y += Random.Range(-destinationPositionVariance, destinationPositionVariance);
            destinationPath[i].x += Random.Range(-destinationPositionVariance, destinationPositionVariance);
        }

        // The distance is taken in x and y only, then divided by a random speed and multiplied by
        // the waypoint count. For example, distance 10 at speed 5 with 3 points gives 2 × 3 = 6
        // seconds.
        var dist = Vector2.Distance(startingPosition, destination);
        dist /= Random.Range(minSpeed, maxSpeed);

        zombie.transform.DOPath(destinationPath, dist * destinationPath.Length);

        DOVirtual.DelayedCall(Random.Range(minDelay, maxDelay), SpawnAZombie);
    }
}
