/*
 * Queues achievement popups and shows them one at a time in an info bubble. Each popup stays for
 * bubbleStayDuration before the next one, and the bubble collapses once the queue is empty. A null
 * queueTween marks the idle state.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AchievementUnlockedInfoBubble : AbstractInfoBubble
{
    [SerializeField] private AchievementList achievementLookup;
    [SerializeField] private TextMeshProUGUI nameField;
    [SerializeField] private Image imageField;
    [SerializeField] private float bubbleStayDuration;

    private List<AchievementData> queue = new List<AchievementData>();
    private AchievementData cachedAchievement;
    private Tween queueTween;

    private AchievementData[] allAchievements;
    protected override GameObject ActivatableObject => null;

    protected override void Awake()
    {
        base.Awake();
        allAchievements = achievementLookup.Objects<AchievementData>();
    }

    public void UnlockAchievement(string achievementId)
    {
        // Unknown ids are ignored, and calling twice with the same id queues it twice.
        AchievementData item = allAchievements.FirstOrDefault(t => t.AchievementId == achievementId);
        if (item != null)
        {
            AddPopupToQueue(item);
        }
    }

    public void AddPopupToQueue(AchievementData item)
    {
        queue.Add(item);

        // Only an idle queue starts display at once; otherwise the running delay picks the item
        // up. With a stay of 2 seconds, three items show at 0, 2 and 4 seconds, and the bubble
        // collapses at 6.
        if (queueTween == null)
        {
            DisplayNextPopup();
        }
    }

    public void DisplayNextPopup()
    {
        if (queue.Count == 0)
        {
            queueTween = null;
            SetPanelExpanded(false);
            return;
        }
        
        DisplayPopup(queue[0]);
        queue.RemoveAt(0);
    }
    
    public void DisplayPopup(AchievementData item)
    {
        cachedAchievement = item;
        
        SetTarget(transform.position);
        
        queueTween = DOVirtual.DelayedCall(bubbleStayDuration, () =>
        {
            DisplayNextPopup();
        });
    }

    public override void ApplyCachedInformation()
    {
        nameField.text = cachedAchievement.Name.ToUpper();
        imageField.sprite = cachedAchievement.Icon;
        // Clearing the cache means each popup's data is applied once; a call with nothing cached
        // would dereference null.
        cachedAchievement = null;
    }
}
