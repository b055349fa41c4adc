/*
 * At Start, destroys every achievement under container whose data is not in the release filter's
 * list, then activates the container.
 */
using System.Linq;
using UnityEngine;

public class UnreleasedAchievementLocker : MonoBehaviour
{
    [SerializeField]
    private ReleaseLockFilter filter;
    [SerializeField]
    private Transform container;

    private void Start()
    {
        var filteredObjects = filter.Objects<AchievementData>().ToList();
        // The true argument includes inactive children, which matters because the container is
        // activated only afterwards.
        var achievements = container.GetComponentsInChildren<AbstractAchievement>(true);
        foreach (var achievement in achievements.Where(t => !filteredObjects.Contains(t.Data)))
        {
            Destroy(achievement.gameObject);
        }
        
        container.gameObject.SetActive(true);
    }
}
