using UnityEngine;

public abstract class AbstractWinRunAchievement : AbstractGameplayAchievement
{
    protected bool achieved;
    protected bool initialized;

    protected abstract void Initialize();

    protected override void Gameplaystarted()
    {
        if (!initialized)
        {
            Initialize();
            initialized = true;
        }
    }

    protected override void Cleanup()
    {
    }

    protected void SuccessfulRun()
    {
        achieved = true;

        CheckAchievement();
    }

    public override void CheckAchievement()
    {
        if (achieved)
        {
            Unlocked = true;
        }
    }
}
