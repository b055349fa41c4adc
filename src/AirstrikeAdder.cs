/*
 * Adds extra airstrikes to each strike fired by the AirstrikeLauncher on the same object. Start
 * subscribes to the launcher's AirstrikeLaunched event, and every raised target then spawns one
 * pooled instance of each active prefab there and launches it. Which prefabs are active is toggled
 * by index into airstrikePrefabs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AirstrikeAdder : MonoBehaviour
{
    [SerializeField] private GameObject[] airstrikePrefabs;

    private AirstrikeLauncher launcher;

    private List<GameObject> activeAirstrikes = new List<GameObject>();
    private List<GameObject> deactiveAirstrikes = new List<GameObject>();

    private void Start()
    {
        launcher = GetComponent<AirstrikeLauncher>();
        launcher.AirstrikeLaunched += LaunchAirStrike;
        deactiveAirstrikes = airstrikePrefabs.ToList();
    }

    public void AddAirstike(int index)
    {
        // A list allows duplicates, so adding the same index twice launches that prefab twice per
        // strike, and each RemoveAirstrike call removes only one of those copies.
        activeAirstrikes.Add(airstrikePrefabs[index]);
        deactiveAirstrikes.Remove(airstrikePrefabs[index]);
    }

    public void RemoveAirstrike(int index)
    {
        deactiveAirstrikes.Add(airstrikePrefabs[index]);
        activeAirstrikes.Remove(airstrikePrefabs[index]);
    }

    public void LaunchAirStrike(Vector3 targetPosition)
    {
        foreach (var airstrike in activeAirstrikes)
        {
            // Each extra strike is placed exactly on the target, with no random offset.
            Transform currentPrefab = GameObjectSingleton<DDPoolFactory>.Instance.Pool.RequestInstance(airstrike.transform);
            currentPrefab.SetPositionAndRotation(targetPosition, Quaternion.identity);
            currentPrefab.GetComponent<Airstrike>().Launch();
        }
    }
}
