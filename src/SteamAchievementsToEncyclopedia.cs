/*
 * Marks encyclopedia entries as Seen for every completed platform achievement whose id matches an
 * AchievementData in the configured list. Start polls once a second until the Social local user is
 * authenticated, then DoUnlocking loads the achievements asynchronously and applies the matches.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using DG.Tweening;
using System.Linq;

/// <summary>
/// Unlock encyclopedia entries when you unlock the matching Steam achievement.
/// </summary>
public class SteamAchievementsToEncyclopedia : MonoBehaviour
{
    [SerializeField]
    private AchievementList achievementList = null;
    [SerializeField]
    private EncyclopediaPersistency persistency = null;

    private Tween retryTween;

    private void OnDestroy() {
        if (retryTween != null && retryTween.IsActive()) {
            retryTween.Kill();
        }
    }

    private void Start() {
        TryToDoUnlocking();
    }

    private void TryToDoUnlocking() {
        if (Social.localUser != null && Social.localUser.authenticated) {
            DoUnlocking();
        } else {
            // Keeps rescheduling itself every second, until authentication succeeds or this
            // component is destroyed.
            retryTween = DOVirtual.DelayedCall(1f, TryToDoUnlocking);
        }
    }

    [Button]
    public void DoUnlocking()
    {
        // The list is read before the asynchronous load, so the callback matches against this
        // array.
        AchievementData[] achievementDatas = achievementList.Objects<AchievementData>();
        
        Social.LoadAchievements(achievements =>
        {
            foreach (IAchievement achievement in achievements) {
                if (achievement != null && achievement.completed) {
                    // The first AchievementData with the same id wins; completed achievements with
                    // no match are skipped.
                    AchievementData data = achievementDatas.FirstOrDefault(t => t.AchievementId == achievement.id);

                    if (data != null) {
                        persistency.SetUnlockState(data, EncyclopediaUnlockState.Seen);
                    }
                }
            }
        });
    }
}
