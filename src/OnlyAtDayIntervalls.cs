/*
 * Reports availability only on waves whose number is a multiple of intervall; for example,
 * intervall 3 allows waves 0, 3, 6 and 9.
 */
using UnityEngine;

public class OnlyAtDayIntervalls : AbstractAvailabilityChecker
{
    [SerializeField] private int intervall;

    
    public override bool IsAvailable => RAGameManager.FindInstance().WaveInfo.WaveNumber % intervall == 0;
}
