/*
 * While IsActive is set, spawns one drone prefab near the survivor truck at the start of every
 * wave. The handler is attached to the game manager in Start and detached in OnDestroy.
 */
using UnityEngine;

public class DroneDeployer : MonoBehaviour
{

    #region Properties

    public bool IsActive { get; set; }

    #endregion Properties

    #region Methods

    private void Start()
    {
        manager = RAGameManager.FindInstance();
        manager.WaveStarted += SpawnDrones;
    }

    private void OnDestroy()
    {
        if (manager != null)
        {
            manager.WaveStarted -= SpawnDrones;
        }
    }

    private void SpawnDrones(int obj)
    {
        if (!IsActive)
        {
            return;
        }
        SurvivorTruck truck = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<SurvivorTruck>();

        // insideUnitCircle times 3 offsets the drone up to 3 units from the truck in X and Y,
        // leaving Z unchanged.
        Instantiate(dronePrefab, truck.transform.position + (Vector3)UnityEngine.Random.insideUnitCircle * 3, Quaternion.identity);
    }

    #endregion Methods

    #region Fields

    [SerializeField]
    private GameObject dronePrefab;

    private RAGameManager manager;

    #endregion Fields
}
