/*
 * Drops a weapon container by sending the plane mover over the target position. Half a second
 * later it instantiates the container prefab at the closest pathfinding position and fills it with
 * a random weapon built for the given type.
 */
using System.Collections;
using UnityEngine;

public sealed class WeaponSpawner : MonoBehaviour
{
    [SerializeField] private PlaneMover planeMover;
    [SerializeField] private float spawnRange;
    [SerializeField] private float spawnTime = 5f;
    [SerializeField]
    private GameObject WeaponContainerPrefab;
    [SerializeField]
    private WeaponTypeSpecification typeSpec;

    public void SpawnContainer(Vector3 pos)
    {
        // Uses the serialized typeSpec when no weapon type is passed.
        SpawnContainer(pos, typeSpec);
    }

    public void SpawnContainer(Vector3 positionToSpawn,
                               WeaponTypeSpecification item)
    {
        planeMover.FlyOver(positionToSpawn);
        StartCoroutine(delayContainerDrop(positionToSpawn,item));
    }

    private IEnumerator delayContainerDrop(Vector3 positionToSpawn, WeaponTypeSpecification item)
    {
        yield return new WaitForSeconds(0.5f);

        var spawn = Instantiate(WeaponContainerPrefab,
                                PathfindingHelper.ClosestPosition(positionToSpawn),
                                Quaternion.identity);

        var build = spawn.GetComponent<ItemContainer>();

        var targetWeapon = WeaponBuilder.BuildRandomWeaponForType(item);
        build.SetupItemContainer(targetWeapon);

        // Makes characters re-evaluate their targets now that the new container is in the world.
        TacticHelpers.ForceTargetReEvaluationOfCharacters();
    }
}
