/*
 * Lobs projectiles at the nearest living survivor within range and leaves a poison gas cloud where
 * each one lands. It can also drop a cloud at its own position when its damageable is fully
 * damaged. OnEnable starts the loop when spawnFrequency is nonzero. Each cycle waits
 * spawnFrequency, picks the closest survivor from SurvivorManager, and either retries or launches
 * a DOTween jump whose completion spawns the cloud; the next cycle starts after the flight time.
 * Every cloud is given damage per second, tick interval, this object's damage dealer and a
 * lifetime.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public sealed class ZombieGasSpawner : MonoBehaviour
{
    [SerializeField]
    private ApplyPoisonWhileActive gasCloudPrefab;
    [SerializeField]
    private float damagePerSecond = 50f;
    [SerializeField]
    private float interval = 0.1f;
    [SerializeField]
    private float gasDuration;
    [SerializeField]
    private GameObject projectilePrefab;
    [SerializeField]
    private float range;
    [SerializeField]
    private float spawnFrequency;
    [SerializeField]
    private float bulletTravelDurationFactor = 0.2f;
    [SerializeField]
    private bool spawnOnDeath;

    private IDamageDealer damageDealer;
    private SurvivorManager survivorSpawner;
    private Transform trans;

    private void Awake()
    {
        survivorSpawner = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<SurvivorManager>();

        if (spawnOnDeath)
        {
            myDamagable = GetComponent<IDamagable>();
            myDamagable.ReceivedDamage += ReceivedDamage;
        }
    }

    private void OnDestroy()
    {
        if (myDamagable != null)
        {
            myDamagable.ReceivedDamage -= ReceivedDamage;
        }
    }

    private IDamagable myDamagable;
    private void ReceivedDamage(IDamagable damagable, Damage damage)
    {
        // The handler runs on every hit, but the cloud drops only once fully damaged and then
        // unsubscribes so later hits add no more clouds.
        if (myDamagable.IsCompletelyDamaged && spawnOnDeath)
        {
            onProjectileArrived(transform.position);
            myDamagable.ReceivedDamage -= ReceivedDamage;
        }
    }

    private void OnEnable()
    {
        damageDealer = GetComponent<IDamageDealer>();
        trans = transform;
        // A spawnFrequency of 0 disables throwing entirely.
        if (spawnFrequency != 0)
        {
            spawnGas();
        }
    }

    private void spawnGas()
    {
        StartCoroutine(delayedSpawnGas());
    }

    private IEnumerator delayedSpawnGas()
    {
        yield return new WaitForSeconds(spawnFrequency);
        Vector3 myPosition = this.transform.position;
        // FirstOrDefault yields null when no survivor is alive.
        var closestSurvivor = survivorSpawner.AliveSurvivorsInTeam.OrderBy(s => Vector2.Distance(s.Position, myPosition)).FirstOrDefault();

        if (closestSurvivor == null)
        {
            spawnGas();
            yield break;
        }
        var targetSpot = closestSurvivor.Position;
        var distance = Vector2.Distance(targetSpot, myPosition);

        // When no target is in reach, the cycle just waits spawnFrequency again without firing.
        if (distance > range)
        {
            spawnGas();
            yield break;
        }
        var projectile = Instantiate(projectilePrefab, myPosition, Quaternion.identity);
        var targetSpot2 = targetSpot;
        // Flight time and arc height scale with distance: at distance 5 and factor 0.2 the flight
        // takes 1s with a jump height of 1.5.
        var traveltime = distance * bulletTravelDurationFactor;
        projectile.transform.DOJump(targetSpot, distance * bulletTravelDurationFactor * 1.5f, 1, traveltime).SetEase(Ease.Linear)
            .OnComplete(() => onProjectileArrived(targetSpot2, projectile));

        // A full cycle therefore lasts spawnFrequency plus the flight time.
        yield return new WaitForSeconds(traveltime);
        spawnGas();
    }

    private void onProjectileArrived(Vector3 targetSpot, GameObject projectile = null)
    {
        var spawnedGas = Instantiate(gasCloudPrefab, targetSpot, Quaternion.identity, trans);
        if (spawnedGas != null)
        {
            // Detached right after spawning so the cloud neither follows nor is destroyed with the
            // spawner.
            spawnedGas.transform.SetParent(null);
            spawnedGas.SetStats(damagePerSecond, interval, damageDealer);
            // The cloud prefab must carry DestroyAfterDuration.
            spawnedGas.GetComponent<DestroyAfterDuration>().DestroyAfterSeconds(gasDuration);
            if (projectile != null)
            {
                Destroy(projectile);
            }
        }
    }
}
