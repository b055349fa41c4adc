/*
 * At the start of every wave, spawns a drone at the survivor truck, ties it to this character and
 * sets its damage to 1 + level.
 */
using UnityEngine;

public class MiniDroneSpawner : MonoBehaviour
{
    CharacterBehaviour myChar;
    RAGameManager gameManager;
    [SerializeField] GameObject dronePrefab;
    void Start()
    {
        myChar = GetComponentInParent<CharacterBehaviour>();
        gameManager = RAGameManager.FindInstance();

        gameManager.WaveStarted += SpawnDrone;
    }

    private void OnDestroy()
    {
        if(gameManager != null)
        gameManager.WaveStarted -= SpawnDrone;
    }

    /// <summary>
    /// The int argument is not used.
    /// </summary>
    private void SpawnDrone(int obj)
    {
        var t = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<SurvivorTruck>();
        var d = Instantiate(dronePrefab, t.transform.position, Quaternion.identity);
        // Level 3 gives 4 damage; the value is set once, at spawn.
        d.GetComponentInChildren<AutoDrone>().DamageAmount = 1 + myChar.Character.Stats.Level;
        d.GetComponentInChildren<DroneMovement>().OverRideCharacter = myChar;
    }
}
