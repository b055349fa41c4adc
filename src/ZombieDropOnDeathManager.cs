/*
 * When the kill observer reports a destroyed enemy that is a MonoBehaviour, makes one chance roll.
 * On success it spawns quantity copies of the prefab, from the pool or by instantiation, flung
 * outward from the victim's position. It subscribes on enable and unsubscribes on disable.
 */
using UnityEngine;

public class ZombieDropOnDeathManager : MonoBehaviour
{
    [SerializeField]
    private float dropChance;

    [SerializeField]
    private int quantity = 1;

    private KillObserver killObserver;

    [SerializeField]
    private GameObject prefab;

    [SerializeField]
    private string probabilityString;

    [SerializeField]
    private bool usePooling;

    public int Quantity { get => quantity; set => quantity = value; } 

    private void OnEnable()
    {
        // A KillObserver must be registered with SingletonLookup by the time this component is
        // enabled.
        killObserver = SingletonLookup.Instance.InstanceOfType<KillObserver>();
        killObserver.DestroyedDamagable += OnDestroyedDamagable;
    }

    private void OnDisable()
    {
        killObserver.DestroyedDamagable -= OnDestroyedDamagable;
    }

    private void OnDestroyedDamagable(IDamagable damagable, IDamageDealer dealer)
    {
        if (!(damagable is IEnemy)) return;

        MonoBehaviour source = damagable as MonoBehaviour;
        if (source == null) return;

        // One roll per kill decides the whole batch: all quantity items drop or none do.
        if (!ForcedProbabilityRandom.RandomProbability(probabilityString, dropChance)) return;

        // A quantity of 0 or less spawns nothing.
        for (int i = 0; i < quantity; i++)
        {
            var dropPrefab = usePooling ? GameObjectSingleton<DDPoolFactory>.Instance.Pool.RequestInstance(prefab.transform).gameObject : Instantiate(prefab);

            dropPrefab.ExplodeObjectToRandomPosition(source.transform.position);
        }
    }
}
