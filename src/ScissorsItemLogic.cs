using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ScissorsItemLogic : MonoBehaviour
{
    [SerializeField]
    private BaseItemDefinition itemRef;

    [SerializeField]
    private float feedbackShowTime;

    [SerializeField]
    private float standardChance;

    [SerializeField]
    private float upgradeChance;

    private ItemFeedbackManager itemFeedbackManager;
    private bool useUpgrade;

    private List<IDamagable> currentEnemies = new List<IDamagable>();
    private readonly HashSet<IDamagable> scissoredEnemies = new HashSet<IDamagable>();

    private EnemySpawnObserver enemySpawnObserver;

    private void OnDestroy()
    {
        DeactivateScissors();
    }

    public void ActivateScissors()
    {
        enemySpawnObserver = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<EnemySpawnObserver>();
        enemySpawnObserver.SpawnedDamagable += OnEnemySpawned;
    }

    public void DeactivateScissors()
    {
        CleanUpListeners();

        if (enemySpawnObserver != null)
        {
            enemySpawnObserver.SpawnedDamagable -= OnEnemySpawned;
        }
    }

    private void CleanUpListeners()
    {
        foreach (var d in currentEnemies)
        {
            if (d != null)
            {
                d.ReceivedDamage -= OnDamageRecieved;
            }
        }
        currentEnemies.Clear();
    }

    private void OnEnemySpawned(IDamagable damagable)
    {
        scissoredEnemies.Remove(damagable);

        damagable.ReceivedDamage -= OnDamageRecieved;
        damagable.ReceivedDamage += OnDamageRecieved;
        currentEnemies.Add(damagable);
    }

    private void OnDamageRecieved(IDamagable damagable, Damage damage)
    {
        if (damagable.IsCompletelyDamaged)
        {
            damagable.ReceivedDamage -= OnDamageRecieved;
        }

        if (scissoredEnemies.Contains(damagable))
        {
            return;
        }

        if (damage.dealer == null)
        {
            return;
        }

        if (!(damage.dealer is CharacterBehaviour))
        {
            return;
        }

        if (damage.damageType != DamageType.Normal)
        {
            return;
        }

        var chance = useUpgrade ? upgradeChance : standardChance;
        if (UnityEngine.Random.value > chance)
        {
            return;
        }

        var newDamage = damage;
        newDamage.dealer = null;
        newDamage.isCrit = false;

        var enemy = damagable as IEnemy;
        if (enemy == null)
        {
            return;
        }

        var dmg = Mathf.Round(enemy.TypeStats.MaxHealth * enemy.RemainingLifePercentage * 0.5f);
        if (dmg <= 0.5f)
        {
            return;
        }
        newDamage.damage = dmg;
        var monob = enemy as MonoBehaviour;
        var t = monob.transform;

        if (itemFeedbackManager == null) { itemFeedbackManager = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<ItemFeedbackManager>(); }
        if (itemFeedbackManager != null)
        {
            var col = monob.GetComponent<CapsuleCollider2D>();
            if (col != null)
            {
                itemFeedbackManager.PlaceWorldFeedback(itemRef.Icon, feedbackShowTime, t.position + (Vector3)col.offset);
            }
        }
        damagable.DealDamage(newDamage);
        scissoredEnemies.Add(damagable);
    }

    public void ActivateScissorsUpgrade()
    {
        useUpgrade = true;
    }

    public void DeactivateScissorsUpgrade()
    {
        useUpgrade = false;
    }
}
