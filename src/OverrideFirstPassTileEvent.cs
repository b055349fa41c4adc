/*
 * Event that, on selection, tells AdjustMapToMission to override originalTile with newTile after a
 * 0.2 second DOTween delay; start and cleanup do nothing.
 */
using DG.Tweening;
using UnityEngine;

public class OverrideFirstPassTileEvent : AbstractGameEvent
{
    [SerializeField]
    private FirstPassTile originalTile;

    [SerializeField]
    private FirstPassTile newTile;

    public override bool SupportedByMapSize(Vector2 mapSize)
    {
        return IsValidSizedMap(mapSize);
    }

    protected bool IsValidSizedMap(Vector2 mapSize)
    {
        // Both tiles must fit on each axis: minimum sizes (20,20) and (30,25) need a map of at
        // least (30,25).
        return mapSize.x >= originalTile.minMapSize.x && mapSize.y >= originalTile.minMapSize.y
               && mapSize.x >= newTile.minMapSize.x && mapSize.y >= newTile.minMapSize.y;
    }

    public override void SelectEvent()
    {
        DOVirtual.DelayedCall(0.2f, () =>
        {
            GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<AdjustMapToMission>()
                .OverrideFirstPassTile(originalTile, newTile, true);
        });
    }

    public override void StartEvent()
    {
    }

    public override void CleanupEvent()
    {
    }
}
