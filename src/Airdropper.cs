/*
 * Drops spawned objects around the world point under the screen centre. Each drop is announced by
 * a plane fly-over and appears half a second later. The drop count can be raised or lowered at
 * runtime.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Airdropper : MonoBehaviour
{
    [SerializeField] private GameObject dropPrefab;
    [SerializeField] private PlaneMover planeMover;
    [SerializeField] private float radius;
    [SerializeField] private int amount;

    private WorldMouseClicker mouseClicker;

    public void IncreaseAmount(int amount)
    {
        this.amount += amount;
    }

    public void DecreaseAmount(int amount)
    {
        this.amount -= amount;
    }

    private void Start()
    {
        mouseClicker = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<WorldMouseClicker>();
    }

    public void SpawnDrops(Vector3 center)
    {
        // The bound is inclusive, so amount 2 gives three drops.
        for (int i = 0; i <= amount; i++)
        {
            // A point exactly radius away from the centre point in a random direction; a radius of
            // 5 puts it 5 units out.
            var worldpos = mouseClicker.FindWorldPositionAtScreenTarget(WorldMouseClicker.ScreenCenterPosition(-10)) + (Vector3)(Random.insideUnitCircle.normalized * radius);

            // Adds a second random offset of up to radius, then snaps the point with
            // ClosestPosition. Drops therefore land up to twice radius from the centre, 10 units
            // for radius 5.
            Vector3 position = PathfindingHelper.ClosestPosition((Vector2)worldpos + Random.insideUnitCircle * radius);
            planeMover.FlyOver(position);
            StartCoroutine(delayContainerDrop(position));
        }
    }

    IEnumerator delayContainerDrop(Vector3 positionToSpawn)
    {
        yield return new WaitForSeconds(0.5f);

        // The position is snapped again at spawn time.
        Instantiate(dropPrefab, PathfindingHelper.ClosestPosition(positionToSpawn), Quaternion.identity);
    }
}
