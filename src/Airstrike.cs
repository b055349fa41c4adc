/*
 * Drops a chain of pooled bombs around this object, one every timeBetweenBombs seconds, then
 * returns itself to the pool. Each bomb is placed by an ITransformModifier on the same object when
 * one claims it, otherwise at a random point within placementRadius. Every Explodable on the bomb
 * is then triggered with the buffed Damage. Launch must start the chain, and the launch count is
 * shared between Launch and the coroutine.
 */
using System.Collections;
using UnityEngine;

public class Airstrike : MonoBehaviour, IDamageDealer
{
    [SerializeField] private bool _useOverrideLayermask = false;
    [SerializeField] private GameObject bombPrefab;

    [SerializeField] private int damage;
    [SerializeField] private LayerMask layerMaskToUseOnOverride;
    [SerializeField] private int numberOfBombs;

    [SerializeField] private float explosionRadius;
    [SerializeField] private float placementRadius;
    [SerializeField] private float timeBetweenBombs;

    private IBuffAccounting buff;
    private int numberOfBombsLaunched = 0;

    public int Damage
    {
        get
        {
            // Scales by one plus the summed Damage buffs and truncates, so damage 10 with a sum of
            // 0.25 gives 12.5, returned as 12.
            float dmg = damage;
            if (buff != null) dmg *= 1 + buff.ReadBuffSum((int) BuffType.Damage);
            return (int) dmg;
        }
        set => damage = value;
    }

    public bool UseOverrideLayermask { get => _useOverrideLayermask; set => _useOverrideLayermask = value; }

    public float PlacementRadius => placementRadius;

    public float ExplosionRadius
    {
        get => explosionRadius;
        set => explosionRadius = value;
    }


    private void Awake()
    {
        IBuffAccountingProvider buffProvider = GetComponent<IBuffAccountingProvider>();
        if (buffProvider != null) buff = buffProvider.BuffAccounting;
    }

    public void Launch()
    {
        numberOfBombsLaunched = 0;
        // Resets the chain, so launching a reused pooled instance again never runs two bomb chains
        // side by side.
        StopAllCoroutines();
        StartCoroutine(dropBomb());
    }

    private IEnumerator dropBomb()
    {
        yield return new WaitForSeconds(timeBetweenBombs);
        spawnAndExplode();
        // The count is checked only after a drop, so at least one bomb falls even when
        // numberOfBombs is zero. With 3, the wait-and-drop step runs three times before the object
        // goes back to the pool.
        if (numberOfBombsLaunched < numberOfBombs) StartCoroutine(dropBomb());
        else GameObjectSingleton<DDPoolFactory>.Instance.Pool.ReturnInstance(transform);
    }

    private void spawnAndExplode()
    {
        // Computed as a Vector2, so the bomb's z becomes 0 when this position is used.
        Vector2 randomCirlce = (Vector2) transform.position + Random.insideUnitCircle * placementRadius;

        Transform bomb = GameObjectSingleton<DDPoolFactory>.Instance.Pool.RequestInstance(bombPrefab.transform);
        ITransformModifier mod = GetComponent<ITransformModifier>();
        bool regularPositioning = true;
        if (mod != null)
        {
            // A true result means the modifier has already positioned the bomb, so the random
            // placement below is skipped.
            regularPositioning = !mod.Modify(bomb);
        }

        if (regularPositioning) bomb.SetPositionAndRotation(randomCirlce, Quaternion.identity);

        Explodable[] explosions = bomb.GetComponents<Explodable>();
        foreach (var explodable in explosions)
        {
            // The override mask is passed only when UseOverrideLayermask is set; otherwise
            // Explode's own default layer handling applies.
            if (!UseOverrideLayermask) explodable?.Explode(ExplosionRadius, Damage, this);
            else explodable?.Explode(ExplosionRadius, Damage, this, layerMaskToUseOnOverride);
        }

        numberOfBombsLaunched += 1;
    }
}
