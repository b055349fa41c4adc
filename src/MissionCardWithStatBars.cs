/*
 * A simpler mission card. For map missions it sets the three stat bars, tints the background and
 * description by threat level and shows the description of the picked modifier event.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class MissionCardWithStatBars : AbstractMissionCard
{
    [SerializeField]
    protected MissionCardStatBar sizeBar;

    [SerializeField]
    protected MissionCardStatBar lootBar;

    [SerializeField]
    protected MissionCardStatBar difficultyBar;

    [SerializeField]
    protected Color[] difficultyColors;

    [SerializeField]
    protected Image cardBackground;

    [SerializeField]
    protected TextMeshProUGUI descriptionField;

    public override void ApplyMission(IMission mission)
    {
        base.ApplyMission(mission);
        var mapMission = mission as IMapMission;

        // Non-map missions get only what the base class applies, so the bars, colours and
        // description stay as the prefab or an earlier mission left them.
        if (mapMission == null)
        {
            return;
        }

        sizeBar.SetFill((int)mapMission.MapSettings.size);
        lootBar.SetFill((int)mapMission.MapSettings.lootNiveu);
        difficultyBar.SetFill((int)mapMission.MapSettings.threatLevel);
        // Uses the same 1-based lookup as MissionCard, so threat level 1 uses difficultyColors[0].
        cardBackground.color = difficultyColors[(int)mapMission.MapSettings.threatLevel - 1];
        descriptionField.color = difficultyColors[(int)mapMission.MapSettings.threatLevel - 1];

        var eventText = mission as IMapEventSpecifier;
        if(eventText != null && eventText.PickedModifierEvent != null)
        {
            descriptionField.text = eventText.PickedModifierEvent.EventDescription.ToUpper();
        }
        else
        {
            // Without a modifier event the description is left blank rather than showing the
            // mission's own description.
            descriptionField.text = string.Empty;
        }
    }
}
