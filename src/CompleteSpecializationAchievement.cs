using System;
using System.Linq;
using UnityEngine;

public class CompleteSpecializationAchievement : AbstractAchievement
{
    [SerializeField]
    private RunSpecialization[] specializations;

    [SerializeField]
    private int amountNeeded = 1;

    private RunSpecializationExperienceRewarder rewarder;

    protected override void OnEnable()
    {
        base.OnEnable();

        rewarder = UnityEngine.Object.FindObjectOfType<RunSpecializationExperienceRewarder>();
        rewarder.OnExperienceRewarded += OnExperienceRewarded;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        if (rewarder != null)
        {
            rewarder.OnExperienceRewarded -= OnExperienceRewarded;
        }
    }

    private void OnExperienceRewarded(int oldLevel, long oldExperience)
    {
        CheckAchievement();
    }

    public override void CheckAchievement()
    {
        var unlocked = specializations.Count(t => t.HasEverythingUnlocked()) >= amountNeeded;
        Unlocked = unlocked;
    }
}
