/// <summary>
/// A kind of zombie and how strongly it weighs in the spawn lists.
/// </summary>
[System.Serializable]
public class ZombieSpawn
{
    public ZombieType ZombieType;
    public int SpawnWeight = 1;
}
