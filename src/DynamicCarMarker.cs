/*
 * Adds one to a dynamic objective's target when its SearchableContainer gets filled with contents.
 */
using UnityEngine;

public class DynamicCarMarker : MonoBehaviour
{
    private SearchableContainer container;
    [SerializeField]
    private float delay;
    [SerializeField]
    private AbstractObjectiveDefinition targetObjective;
    private SurvivorTruck truck;

    private void OnEnable()
    {
        container = GetComponent<SearchableContainer>();

        if (container != null)
        {
            // Removing before adding keeps a single subscription when the component is enabled
            // more than once.
            container.WasFilled -= OnWasFilled;
            container.WasFilled += OnWasFilled;
        }
    }

    private void OnWasFilled()
    {
        // Empty containers add nothing. This matches LootableCarDefiner, which likewise only
        // counts containers with prefabs.
        if (container != null && container.ContainedPrefabs.Length > 0)
        {
            GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<MissionBasedObjectiveSysten>().IncreaseTargetForDynamicObjective(targetObjective);
        }
        container.WasFilled -= OnWasFilled;
        // This destroys only this component, not the object, so each container contributes at most
        // once.
        Destroy(this);
    }

    private void OnDestroy()
    {
        if (container != null)
        {
            container.WasFilled -= OnWasFilled;
        }
    }
}
