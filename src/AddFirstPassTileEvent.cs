/*
 * On selection, waits 0.2 seconds with DOTween and then adds the configured first-pass tile to the
 * selected mission's required tiles, if that mission provides tile requirements. Start and cleanup
 * do nothing.
 */
using DG.Tweening;
using UnityEngine;

public class AddFirstPassTileEvent : AbstractGameEvent
{
    [SerializeField]
    private FirstPassTile tile;

    public override bool SupportedByMapSize(Vector2 mapSize)
    {
        // Both axes must reach the tile's minimum. For example, a 20x10 map fails a 12x12 minimum.
        return mapSize.x >= tile.minMapSize.x && mapSize.y >= tile.minMapSize.y;
    }

    public override void SelectEvent()
    {
        DOVirtual.DelayedCall(0.2f, () =>
        {
            if (!(RAGameManager.FindInstance().MissionManager.SelectedMission is IFirstTileRequirementProvider firstTileRequirementProvider))
                return;
            
            firstTileRequirementProvider.RequiredTiles.Add(tile);
        });
    }

    public override void StartEvent()
    {
        
    }

    public override void CleanupEvent()
    {
        
    }
}
