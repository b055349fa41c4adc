/*
 * Shows the map piece sprite for the current count. Looting adds a piece, flags an event choice,
 * and plays the completion sound once enough pieces exist, otherwise the normal loot sound.
 */
using UnityEngine;

public class LootableMapPiece : AbstractCurrencyLoot
{
    [SerializeField]
    MapPieceManager mapPieceManager;

    [SerializeField]
    SpriteRenderer mapPieceRenderer;

    [SerializeField]
    VariableSound allMapPiecesFoundSound;

    protected override void onEnable()
    {
        base.onEnable();

        // The sprite index is the count already collected: with 2 pieces held,
        // PieceRepresentations[2] is shown.
        mapPieceRenderer.sprite = mapPieceManager.PieceRepresentations[mapPieceManager.CurrentPieces];
    }

    protected override void lootImpl()
    {
        mapPieceManager.AddPiece();
        RunStateFactory.Instance.HasEventChoice = true;

        if (mapPieceManager.HasEnoughPieces)
        {
            GameObjectSingleton<SoundSpawner>.Instance.PlaySound(allMapPiecesFoundSound);
        }
        else
        {
            PlayLootSound();
        }

        lootAnimation(true);
    }
}
