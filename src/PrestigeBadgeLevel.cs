/*
 * Supplies a badge level equal to the current prestige level, raising BadgeLevelChanged on each
 * prestige change. Start pushes the initial level, and the subscription lasts from enable to
 * disable.
 */
using System;
using UnityEngine;

public class PrestigeBadgeLevel : MonoBehaviour, IBadgeLevel
{
    IPrestigeLevel prestigeManager;

    public int BadgeLvl { get; set; }

    public event Action BadgeLevelChanged;

    void OnEnable()
    {
        prestigeManager = PrestigeManager.FindInstance();

        prestigeManager.PrestigeLevelChanged += adjustBadgeLevel;
    }

    void OnDisable()
    {
        if (prestigeManager != null)
        {
            prestigeManager.PrestigeLevelChanged -= adjustBadgeLevel;
        }
    }

    void Start()
    {
        adjustBadgeLevel(prestigeManager.CurrentPrestigeLevel);
    }

    void adjustBadgeLevel(int obj)
    {
        BadgeLvl = obj;

        BadgeLevelChanged?.Invoke();
    }
}
