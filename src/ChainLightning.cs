/*
 * Strikes random targets with lightning. LaunchLightningStorm shuffles the kill observer's
 * registered damageables, takes up to numberOfLightnings of them, and starts a coroutine per
 * target that spawns the strike prefab after a staggered delay. If there are too few targets, the
 * remaining strikes land at random points near the first alive team survivor.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class ChainLightning : MonoBehaviour
{
    [SerializeField]
    int damage;

    [SerializeField]
    GameObject effect;
    StupidEnemy[] enemies;

    [SerializeField]
    GameObject lightningStrike;

    [SerializeField]
    int numberOfLightnings;

    KillObserver killObserver;

    void Awake()
    {
        killObserver = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<KillObserver>();
    }

    public int Damage { get => damage; set => damage = value; }
    public int NumberOfLightnings { get => numberOfLightnings; set => numberOfLightnings = value; }

    public void LaunchLightningStorm()
    {
        // Ordering by a fresh random key per element shuffles the list before taking the first
        // numberOfLightnings.
        var list = killObserver.RegistereDamagables
            .OrderBy(z => UnityEngine.Random.Range(0, 100))
            .Take(numberOfLightnings)
            .ToList();

        int count = 0;
        for (int i = 0; i < list.Count; i++)
        {
            MonoBehaviour target = list[i] as MonoBehaviour;
            // Entries that are not MonoBehaviours get no strike, and count only advances for
            // spawned strikes, so delays stay 0.1 s apart.
            if (target == null) continue;

            Transform targetTransform = target.transform;

            StartCoroutine(delayedInstantiate(targetTransform.position, count * 0.1f));
            count++;
        }

        if (list.Count >= numberOfLightnings) return;

        if (GameObjectSingleton<SurvivorManager>.Instance.AliveSurvivorsInTeam.ToList().Count == 0) return;

        var survivor = GameObjectSingleton<SurvivorManager>.Instance.AliveSurvivorsInTeam[0];

        // The filler strikes continue the stagger from list.Count: with 5 lightnings and 3
        // targets, survivor strikes come at 0.3 s and 0.4 s.
        for (int i = list.Count; i < numberOfLightnings; i++)
        {
            StartCoroutine(delayedInstantiate(survivor.Position + RandomExtension.RandomPointOnUnitCircle(10), i * 0.1f));
        }
    }

    IEnumerator delayedInstantiate(Vector3 target, float delay)
    {
        yield return new WaitForSeconds(delay);
        Instantiate(lightningStrike, target, Quaternion.identity);
    }
}
