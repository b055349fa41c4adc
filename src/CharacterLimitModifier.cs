/*
 * Night mission modifier that only limits how many characters may be sent. It reads the selected
 * mission of the scene's NightMissionSender to decide whether the mission may start, and builds a
 * localized hint; applying and reverting do nothing.
 */
using UnityEngine;

[CreateAssetMenu(menuName ="Nightmissions/Modifiers/CharacterLimitModifier")]
public class CharacterLimitModifier : AbstractNightMissionModifier {

    [SerializeField]
    private int maxCharacters;

    [SerializeField]
    private int minCharacters;

    /// <summary>
    /// Both bounds are inclusive: with min 1 and max 3, two or three assigned characters pass and
    /// zero or four fail. A scene without a sender also fails.
    /// </summary>
    public override bool CanStartMission {
        get {
            var sender = FindObjectOfType<NightMissionSender>();
            if (sender == null)
                return false;

            if (sender.SelectedMission.AssignedCharacters.Count > maxCharacters)
                return false;

            if (sender.SelectedMission.AssignedCharacters.Count < minCharacters)
                return false;

            return true;
        }
    }

    public override string GetInfo {
        get {            
            // A max above 100 is treated as no upper limit, so the text names the minimum: min 2,
            // max 999 gives the x_min text formatted with 2, while min 1 uses the singular key.
            if(minCharacters > 0 && maxCharacters > 100 ) {
                if (minCharacters == 1)
                    return Loca.Get(string_1_min);
                else
                    return string.Format(Loca.Get(string_x_min), minCharacters);
            } else if(minCharacters <= 0 && maxCharacters >= 1) {
                // With no minimum, the maximum is shown instead, e.g. min 0, max 1 gives the
                // singular key; setting both bounds, such as min 1 and max 3, falls through to an
                // empty string.
                if (maxCharacters == 1)
                    return Loca.Get(string_1_max);
                else
                    return string.Format(Loca.Get(string_x_max), maxCharacters);
            }
            // normally this cannot happen in that implementation, if yes, then dont show info
            return string.Empty;
        }
    }


    /// <summary>
    /// The limit works only through CanStartMission, so there is nothing to apply or undo.
    /// </summary>
    public override void ApplyModifier() {
        
    }

    public override void RevertModifier() {
        
    }

    #region
    private const string string_1_max = "night_missions/mod_1_survivor_max";
    private const string string_x_max = "night_missions/mod_x_survivor_max";
    private const string string_1_min = "night_missions/mod_1_survivor_min";
    private const string string_x_min = "night_missions/mod_x_survivor_min";

    #endregion
}
