/*
 * Object-list filter that keeps a ScriptableObject only if the achievement mapped to it is
 * unlocked in achievementPersistency, or if no achievement is mapped.
 */
using System.Linq;
using UnityEngine;

public sealed class UnlockedAchievementFilter: AbstractObjectListFilter
{
    [SerializeField]
    private AchievementUnlockMappingList achievementMappingList;
    [SerializeField]
    private EncyclopediaPersistency achievementPersistency;
    public bool IgnoreFilter { get; set; }

    protected override bool Filter<T2>(T2 elem)
    {
        // Without persistency nothing passes, and elements that aren't ScriptableObjects are
        // always rejected.
        if (achievementPersistency == null)
        {
            return false;
        }

        var elemAsScriptable = elem as ScriptableObject;
        if (elemAsScriptable == null)
        {
            return false;
        }

        // Takes the first mapping whose Object matches this element.
        var achievement = achievementMappingList.Mappings.FirstOrDefault(t => t.Object == elemAsScriptable).achievement;
        if (achievement == null)
        {
            // A null achievement means the object has no unlock requirement and is kept.
            return true;
        }

        return achievementPersistency.IsUnlocked(achievement);
    }
}
