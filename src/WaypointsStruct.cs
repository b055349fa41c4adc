/// <summary>
/// One route of waypoints, in walking order.
/// </summary>
[System.Serializable]
public struct WaypointsStruct
{
    public UnityEngine.Transform[] DestinationTransform;
}
