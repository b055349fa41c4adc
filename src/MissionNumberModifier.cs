/*
 * Run modifier that sets the mission selection manager's extra mission count to numberModifier
 * while active and resets it to 0 on disable.
 */
using UnityEngine;

public class MissionNumberModifier : AbstractRunModifier
{
    [SerializeField] private MissionSelectionManager missionManager;
    [SerializeField] private int numberModifier;
    
    public override void ActivateModifier()
    {
        // Assigns the value rather than adding to it, so only one such modifier's value holds at a
        // time.
        missionManager.AdditionalMissionNumber = numberModifier;
    }

    public override void DisableModifier()
    {
        missionManager.AdditionalMissionNumber = 0;
    }
}
