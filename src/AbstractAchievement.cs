using UnityEngine;

public abstract class AbstractAchievement : MonoBehaviour
{
    [SerializeField]
    private EncyclopediaPersistency persistency;

    [SerializeField]
    private AchievementData data;
    public AchievementData Data { get { return data; } }

    private bool unlocked;
    public bool Unlocked
    {
        get { return unlocked; }
        set
        {
            if (unlocked == value)
            {
                return;
            }
            unlocked = value;
            if (unlocked)
            {
                Unlock();
            }
        }
    }

    protected virtual bool unlockableInDailyMode { get { return false; } }

    public abstract void CheckAchievement();

    protected virtual void OnEnable() { }
    protected virtual void OnDisable() { }

    private void Unlock()
    {
        if (!GameObjectSingleton<DailyModeController>.Instance.Active || unlockableInDailyMode)
        {
            if (!GameObjectSingleton<TutorialManager>.Instance.Active)
            {
                persistency.SetUnlockState(data, EncyclopediaUnlockState.Unlocked);
                ZENRIVAN.Social.SocialAccess.Instance.UnlockAchievement(data.AchievementId);
            }
        }

        Destroy(this);
    }

}
