/*
 * When the game finishes, grants experience to the current run specialization and then saves.
 * Outside daily mode, chaos specializations get ExpForNextLevel on a win and nothing on a loss,
 * and others get the run's final score. Listeners receive the level and experience from before the
 * grant.
 */
using System;
using UnityEngine;

public class RunSpecializationExperienceRewarder : MonoBehaviour
{
    public event Action<int, long> OnExperienceRewarded;

    [SerializeField]
    RunRater runRater;
    [SerializeField]
    SaveGameManager saveGameManager;
    private Leveling _leveling;
    private RAGameManager gameManager;

    void Start ()
    {
        _leveling = GameObjectSingleton<RunSpecializationSelection>.Instance.CurrentRunSpecialization.Leveling;
        gameManager = RAGameManager.FindInstance();
        gameManager.GameFinished += RewardRunPointsAsExperience;
    }

    void OnDestroy ()
    {
        if (gameManager != null)
            gameManager.GameFinished -= RewardRunPointsAsExperience;
    }
    
    void RewardRunPointsAsExperience(bool win)
    {
        if (!GameObjectSingleton<DailyModeController>.Instance.Active)
        {
            if (GameObjectSingleton<RunSpecializationSelection>.Instance.CurrentRunSpecialization is ChaosRunSpecialization)
            {
                if (win)
                    AddExperience(_leveling.ExpForNextLevel);
            }
            else
            {
                AddExperience(runRater.FinalScore);
            }
        }
        // Saving happens in every case, daily runs included.
        saveGameManager.Save();
    }

    void AddExperience(long amount)
    {
        var preLevel = _leveling.Level;
        var preExp = _leveling.Experience;
        _leveling.AddExperience(amount);
        OnExperienceRewarded?.Invoke(preLevel, preExp);
    }
}
