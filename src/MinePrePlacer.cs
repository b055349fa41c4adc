/*
 * Places mines at the start of each wave. Each of the AmountToPlace mines gets a random point
 * inside the current map bounds, snapped to the closest pathfinding position before it is
 * instantiated. With the default count of 0, no mines are placed.
 */
using MapGeneration;
using UnityEngine;

public class MinePrePlacer : MonoBehaviour
{
    public int AmountToPlace { get; set; }

    private RAGameManager gameManager;

    [SerializeField] private GameObject minePrefab;
    private MapGenerationCoordinator coordinator;

    private void Start()
    {
        gameManager = RAGameManager.FindInstance();
        gameManager.WaveStarted += OnWaveStarted;
    }

    private void OnWaveStarted(int i1)
    {
        PlaceMines();
    }

    private void PlaceMines()
    {
        Bounds mapInstanceBounds = GameObjectSingleton<MapGenerationCoordinator>.Instance.MapBounds;

        for (int i = 0; i < AmountToPlace; i++)
        {
            // Float Random.Range is inclusive on both ends, so a point may sit exactly on the
            // bounds edge before snapping.
            Vector3 randomPosition = new Vector3(
                Random.Range(mapInstanceBounds.min.x, mapInstanceBounds.max.x),
                Random.Range(mapInstanceBounds.min.y, mapInstanceBounds.max.y),
                Random.Range(mapInstanceBounds.min.z, mapInstanceBounds.max.z)
            );

            Instantiate(minePrefab, PathfindingHelper.ClosestPosition(randomPosition), Quaternion.identity);
        }
    }
}
