/*
 * Sign lootable that claims the looter when unlocking starts and, once looting finishes, activates
 * the extra mission whose id comes from its assigned mission generator.
 */
using UnityEngine;

public class LootableSign : ProgressLootable
{
    [SerializeField]
    private MapMissionGenerator extraMission;

    private ExtraMissionManager extraMissionManager;

    public MapMissionGenerator ExtraMission { get => extraMission; set => extraMission = value; }

    protected override void onFinishedLooting()
    {
        extraMissionManager = FindObjectOfType<ExtraMissionManager>();
        extraMissionManager.ActivateExtramission(ExtraMission.MissionId);
    }

    protected override void onStartUnlocking(CharacterBehaviour character)
    {
        assignLooter(character);
    }
}
