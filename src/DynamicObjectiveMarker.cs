/*
 * Raises the target of the mission-based objective system for one objective asset after a delay,
 * waiting for map generation to finish first if a map is still loading.
 */
#pragma warning disable 0649
using MapGeneration;
using UnityEngine;
using DG.Tweening;

public class DynamicObjectiveMarker : MonoBehaviour
{
    [SerializeField] private AbstractObjectiveDefinition targetObjective;
    [SerializeField] private float delay;
    private MapGenerationCoordinator mapGeneration;

    private void OnEnable()
    {
        mapGeneration = GameObjectSingleton<MapGenerationCoordinator>.Instance;


        if (mapGeneration.IsMapLoading)
        {
            mapGeneration.MapDoneLoading += RegisterObjective;
        }
        else
        {
            RegisterObjective();
        }
    }

    private void OnDisable()
    {
        if (mapGeneration != null)
        {
            mapGeneration.MapDoneLoading -= RegisterObjective;
        }
    }

    private void RegisterObjective()
    {
        if (mapGeneration != null)
        {
            // Unsubscribing here makes the registration run once per wait, even when it was
            // triggered by the event.
            mapGeneration.MapDoneLoading -= RegisterObjective;
        }

        // The delay is in seconds through DOTween; the system is looked up when the call fires,
        // and nothing happens if none exists.
        DOVirtual.DelayedCall(delay, () =>
        {
            var missionObjectives = GameObjectSingleton<SingletonLookup>.Instance
                .InstanceOfType<MissionBasedObjectiveSysten>();
            if (missionObjectives != null)
            {
                missionObjectives.IncreaseTargetForDynamicObjective(targetObjective);
            }
        });
    }
}
