/*
 * While enabled, gives each newly spawned StupidEnemy an AOE buff of 2 through its child
 * EntityBuffs, using this component as the key; other spawned damagables are ignored.
 */
using UnityEngine;

public class FireDamageBuff : MonoBehaviour
{
  EnemySpawnObserver observer;

  void OnEnable()
  {
    observer = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<EnemySpawnObserver>();
    observer.SpawnedDamagable += onSpawned;
  }


  void onSpawned(IDamagable damagable)
  {
    var enemy = damagable as StupidEnemy;

    if ((enemy is StupidEnemy) == false)
      return;

    var s = damagable as StupidEnemy;

    if (s == null)
      return;

    var buffs = s.GetComponentInChildren<EntityBuffs>();
    buffs.BuffAccounting.AddBuff(this, (int)BuffType.AOE, 2f);
  }

  private void OnDisable()
  {
    observer.SpawnedDamagable -= onSpawned;
  }

}
