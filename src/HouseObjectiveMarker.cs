/*
 * After a delay, adds one to the survivor objective or the house objective, depending on whether
 * the house it belongs to shows a help banner.
 */
using UnityEngine;
using DG.Tweening;
using MapGeneration;

public class HouseObjectiveMarker : MonoBehaviour
{
    [SerializeField]
    private AbstractObjectiveDefinition houseObjective;
    [SerializeField]
    private AbstractObjectiveDefinition survivorObjective;
    [SerializeField]
    private float delay;

    private void OnEnable()
    {
        // The delay ignores time scale. Each enable schedules one more increase.
        DOVirtual.DelayedCall(delay, () =>
        {
            var feedback = transform.GetComponentInParent<CompositePrefab>().GetComponentInChildren<LootableHouseFeedback>();

            var objSystem = FindObjectOfType<MissionBasedObjectiveSysten>();

            // A help banner sends the count to the survivor objective, matching
            // SurvivorHouseDefiner; otherwise it goes to the house objective, matching
            // LootableHouseDefiner.
            if (feedback.UseHelpBanner)
            {
                objSystem.IncreaseTargetForDynamicObjective(survivorObjective);
            }
            else
            {
                objSystem.IncreaseTargetForDynamicObjective(houseObjective);
            }
        }, true);
    }
}
