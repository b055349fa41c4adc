/*
 * Counts how many objectives the scene's ObjectiveSystem reports as completed toward Quantity,
 * which it also inserts into the description; startImpl finds the system and subscribes to its
 * completion event, cleanUpImpl unsubscribes.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "RA/Objectives/Completed Missions Num Objective")]
public class CompleteNumMissionsObjectiveDefinition : AbstractObjectiveDefinition
{
    private ObjectiveSystem objSystem;

    protected override string formatDescription(string input)
    {
        input = input.Replace("{{quantity}}", apb.ToString());
        return input;
    }

    /// <summary>
    /// Before startImpl has found the system, progress reads as 0.
    /// </summary>
    public override float TrackedProgress => objSystem == null
        ? 0f
        : (float) objSystem.ObjectiveState.CompletedObjectiveIds.Length;

    protected override void cleanUpImpl()
    {
        if (objSystem != null)
        {
            objSystem.ObjectiveState.ObjectiveCompleted -= OnObjectiveCompleted;
        }
    }

    protected override void startImpl()
    {
        objSystem = FindObjectOfType<ObjectiveSystem>();
        objSystem.ObjectiveState.ObjectiveCompleted += OnObjectiveCompleted;
    }

    private void OnObjectiveCompleted(IGameObjective obj)
    {
        // Exact equality: with Quantity 5, five completed IDs give 1 and force completion.
        if (Progress == 1f)
        {
            InjectCompleted();
        }

        notifiyAboutProgress();
    }
}
