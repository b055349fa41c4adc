/*
 * Scores the number of objects in the filtered modifier list. It pays only when the run was won
 * and tracks no events.
 */
using UnityEngine;

public class NegativeModifierRunRating : AbstractRunRatingPoints
{
    [SerializeField]
    private AbstractObjectListFilter filteredBuffList;
    
    private FinalWaveController finalWaveController;
    private RAGameManager gameManager;

    public override int Value
    {
        get
        {
            int won = RunRatingStatsFactory.Instance.LoadStat("wave_won");
            if (won != 1) { return 0;}

            // Grows faster than linearly: Count 1 gives 2 × 1 × 40 = 80, and Count 2 gives 164.
            return Mathf.RoundToInt((float)(2 * Count * (Count + 39)));
        }
    }

    public override int Count
    {
        get { return filteredBuffList.Objects<AbstractRunModifier>().Length; }
    }

    public override void StartTracking()
    {

    }

    public override void StopTracking()
    {

    }
}
