using UnityEngine;

public class SetTargetToTruck : MonoBehaviour
{
    [SerializeField] private SurvivorTruck truck;

    /// <summary>
    ///     Sets the target of the given gameobject to the position of the truck
    /// </summary>
    public void SetTargetWhereTruckIs(GameObject go)
    {
        var position = truck.transform.position;
        if (RAGameManager.FindInstance().MissionManager.SelectedMission is FinalWaveMission)
        {
            if (GameObjectSingleton<FinalWaveController>.Instance.RoomIndex > 0)
                position = GameObjectSingleton<FinalWaveController>.Instance.LastSpawnPoint;
        }

        go.GetComponent<ITargetSetter>()?.SetTarget(position);
    }
}
