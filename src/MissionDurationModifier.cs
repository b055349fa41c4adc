/*
 * Night mission modifier that never blocks the start. When applied, it sets the selected mission's
 * DaysRemaining to a configured number of days, which its localized info also shows.
 */
using Sirenix.OdinInspector;
using UnityEngine;

[CreateAssetMenu(menuName = "Nightmissions/Modifiers/MissionDurationModifier")]
public class MissionDurationModifier : AbstractNightMissionModifier {

    [SerializeField]
    private int daysDuration = 2;
    

    public override bool CanStartMission {
        get {
            return true;
        }
    }

    public override string GetInfo {
        get {
            return string.Format(Loca.Get("night_missions/mod_x_day_duration"), daysDuration);
        }
    }

    /// <summary>
    /// Needs a NightMissionSender with a selected mission in the scene; reverting leaves the value
    /// as it was set.
    /// </summary>
    public override void ApplyModifier() {
        FindObjectOfType<NightMissionSender>().SelectedMission.DaysRemaining = daysDuration;
    }

    public override void RevertModifier() {
        
    }
}
