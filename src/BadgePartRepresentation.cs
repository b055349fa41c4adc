/*
 * Tints one badge part and shows or hides it according to a badge level. The level comes from a
 * serialized object that should implement IBadgeLevel. Each level change re-picks the configured
 * state.
 */
using System;
using DG.Tweening;
using Sirenix.OdinInspector;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class BadgePartRepresentation : MonoBehaviour
{
    /// <summary>
    /// The badgeLevel property casts this object and yields null when it lacks IBadgeLevel.
    /// </summary>
    [ValidateInput("IsValidBadgeLevelObject", "Badge level object does not provide IBadgeLevel interface!", InfoMessageType.Error)]
    [SerializeField]
    Object badgeLevelObject;

    [SerializeField]
    BadgeStateForLevel[] badgeStates;

    [SerializeField]
    Image colorablePart;

    IBadgeLevel badgeLevel => badgeLevelObject as IBadgeLevel;

    void Awake()
    {
        badgeLevel.BadgeLevelChanged += adjustRepresentation;
    }

    void OnDestroy()
    {
        if (badgeLevel != null)
        {
            badgeLevel.BadgeLevelChanged -= adjustRepresentation;
        }
    }

    void Start()
    {
        adjustRepresentation();
    }

    void adjustRepresentation()
    {
        // Picks the state with the highest threshold not above the current level. For example,
        // thresholds 0, 3 and 5 at level 4 select the state at 3.
        var state = badgeStates.Where(t => t.BadgeLevel <= badgeLevel.BadgeLvl).OrderByDescending(t => t.BadgeLevel).FirstOrDefault();

        // The colour fades over half a second before the enabled flag applies.
        colorablePart.DOColor(state.Color.Color, .5f);
        
        gameObject.SetActive(state.Enabled);
    }

    [Serializable]
    public struct BadgeStateForLevel
    {
        public bool Enabled;

        public BadgeColor Color;

        public int BadgeLevel;
    }
}
