/*
 * Tracks the current prestige level as a fraction of the level to reach. startImpl evaluates it
 * once immediately, so an objective whose level is already reached completes at start rather than
 * on the next level change. Completion needs exactly 1, e.g. level 3 with levelToReach 3.
 */
using DG.Tweening;
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "RA/Objectives/Reach Year Objective")]
public class ReachYearObjectiveDefinition : AbstractObjectiveDefinition
{
    [SerializeField]
    private int levelToReach;

    public override float TrackedProgress
    {
        get
        {
            // Reads 0 until startImpl has found the prestige manager.
            if (prestigeLevel == null) return 0f;
            return (float) prestigeLevel.CurrentPrestigeLevel / (float) levelToReach;
        }
    }

    private IPrestigeLevel prestigeLevel;

    protected override string formatDescription(string input)
    {
        input = input.Replace("{{levelToReach}}", levelToReach.ToString());

        return input;
    }

    protected override void cleanUpImpl()
    {
        if (prestigeLevel != null) prestigeLevel.PrestigeLevelChanged -= OnPrestigeLevelChanged;
    }

    protected override void startImpl()
    {
        prestigeLevel = PrestigeManager.FindInstance();
        prestigeLevel.PrestigeLevelChanged += OnPrestigeLevelChanged;

        // Immediate check against the current level, without waiting for a change event.
        OnPrestigeLevelChanged(prestigeLevel.CurrentPrestigeLevel);
    }

    private void OnPrestigeLevelChanged(int i)
    {
        if (TrackedProgress == 1)
            InjectCompleted();

        notifiyAboutProgress();
    }
}
