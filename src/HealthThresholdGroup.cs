/*
 * Maps a health factor to a color by scanning the thresholds in their stored order.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "RA/Health Threshhold Group")]
public class HealthThresholdGroup : ScriptableObject
{
    [SerializeField]
    private HealthColorThreshhold[] healthColors;

    // Properties
    public HealthColorThreshhold[] HealthColors
    {
        get { return healthColors; }
    }

    public Color GetColor(float factor)
    {
        foreach (HealthColorThreshhold ta in healthColors)
        {
            // The first entry whose percentage is below the factor wins. With thresholds 0.8, 0.5
            // and 0.2, a factor of 0.6 yields the 0.5 color. When nothing matches, the last entry
            // is used.
            if (factor > ta.percentage)
                return ta.color;
        }
        return healthColors[healthColors.Length - 1].color;
    }
}
