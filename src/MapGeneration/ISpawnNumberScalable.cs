/*
 * Spawner whose number of spawns scales with the area its section was resized to.
 */
namespace MapGeneration
{
    public interface ISpawnNumberScalable
    {
        float SpawnNumberScale { get; set; }
    }
}
