/// <summary>
/// Zombie spawner with its previous frequency and amount.
/// </summary>
public struct SpawnerData {
    public ProgressBasedZombieSpawner Spawner;
    public float OldFrequency;
    public int OldAmount;
}
