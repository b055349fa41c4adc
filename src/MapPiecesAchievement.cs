/*
 * Mirrors MapPieceManager's piece count and unlocks once it reaches needed; reading the current
 * count on enable lets earlier progress count at once.
 */
using UnityEngine;

public class MapPiecesAchievement : AbstractAchievement
{
    [SerializeField]
    private MapPieceManager manager;
    [SerializeField]
    private int needed;

    private int current;

    protected override void OnEnable()
    {
        base.OnEnable();

        manager.OnPiecesUpdated += OnPiecesUpdated;
        OnPiecesUpdated(manager.CurrentPieces);
    }

    private void OnPiecesUpdated(int pieces)
    {
        // Stores the reported total instead of adding to it, so repeated events can't inflate the
        // count.
        current = pieces;
        CheckAchievement();
    }

    protected override void OnDisable()
    {        
        base.OnDisable();

        if (manager != null)
        {
            manager.OnPiecesUpdated -= OnPiecesUpdated;
        }
    }

    public override void CheckAchievement()
    {
        if (current >= needed)
        {
            Unlocked = true;
        }
    }
}
