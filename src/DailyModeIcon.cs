/*
 * Selectable icon for a daily mode entry that passes select, highlight and deselect on to the
 * DailyModePanel above it.
 */
using UnityEngine;

public class DailyModeIcon : AbstractSelectableIcon
{
    public IEncyclopediaEntry entry;

    DailyModePanel dailyPanel;

    void Start()
    {
        dailyPanel = GetComponentInParent<DailyModePanel>();
    }

    public override void Select()
    {
        dailyPanel.SelectItem(this);
    }

    public override void Highlight()
    {
        dailyPanel.HighlightItem(this);
    }

    public override void Deselect()
    {
        dailyPanel.DeselectItem();
    }
}
