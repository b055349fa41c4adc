/*
 * Awards points per living character, but only after the final wave is won. Unlike most categories
 * it stores nothing: Count is read live from the run's characters each time it is asked, so the
 * result depends on when scoring happens.
 */
using System.Linq;
using UnityEngine;

public class AliveSurvivorsRatingPoints : AbstractRunRatingPoints
{
    [SerializeField]
    private int pointsPerSurvivor;

    private FinalWaveController finalWaveController;

    public override int Value
    {
        get { return Count * pointsPerSurvivor; }
    }

    public override int Count
    {
        get
        {
            // Without a FinalWaveController found at StartTracking, Count stays 0.
            if (finalWaveController == null)
            {
                return 0;
            }

            if (!finalWaveController.IsFinaLWaveWon())
            {
                return 0;
            }

            return RunStateFactory.Instance.Characters.Count(c => !c.Stats.IsDead);
        }
    }

    public override void StartTracking()
    {
        finalWaveController = FindObjectOfType<FinalWaveController>();
    }

    public override void StopTracking()
    {
        
    }
}
