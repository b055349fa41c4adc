/*
 * Sets off an explosion where its unit dies, dealt by the unit itself.
 */
using UnityEngine;

public class ExplodeOnDeath : MonoBehaviour
{
    [SerializeField] private Explodable explosionPrefab;

    [SerializeField] private float explosionRadius = 2f;

    private StupidUnit unit;

    public Explodable ExplosionPrefab
    {
        get => explosionPrefab;
        set => explosionPrefab = value;
    }

    /// <summary>
    /// Hooks the death event of a StupidUnit on the same object and unhooks it on disable. Without
    /// such a unit, no explosion ever fires.
    /// </summary>
    private void OnEnable()
    {
        unit = GetComponent<StupidUnit>();
        if (unit != null)
        {
            unit.HasDied += OnDied;
        }
    }

    private void OnDisable()
    {
        if (unit != null)
        {
            unit.HasDied -= OnDied;
        }
    }

    private void OnDied()
    {
        if (explosionPrefab == null)
        {
            return;
        }

        // The instance is requested by the prefab's transform and moved to where the unit died.
        // Its damage comes from the prefab, and its dealer is the dying unit itself.
        Transform explosion = GameObjectSingleton<DDPoolFactory>.Instance.Pool.RequestInstance(explosionPrefab.transform);
        explosion.position = transform.position;
        explosion.GetComponent<Explodable>().Explode(explosionRadius, explosionPrefab.Damage, unit);
    }
}
