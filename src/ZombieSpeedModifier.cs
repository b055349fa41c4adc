/*
 * Tiered modifier that gives each zombie spawned after it starts a speed buff: it listens to the
 * spawner's SpawnedDamagable event until cleanup.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "RA/Modifiers/ZombieSpeedModifier")]
public class ZombieSpeedModifier : AbstractGameEvent, TieredEvent
{
    private ProgressBasedZombieSpawner spawner;

    [SerializeField]
    private float speedboost;

    [SerializeField]
    private int tier;

    public int Tier
    {
        get { return tier; }
    }

    public override void CleanupEvent()
    {
        spawner.SpawnedDamagable -= modifiyZombieSpeed;
    }

    private void resolveDependencies()
    {
        spawner = FindObjectOfType<ProgressBasedZombieSpawner>();
    }

    public override void StartEvent()
    {
        resolveDependencies();

        spawner.SpawnedDamagable += modifiyZombieSpeed;
    }

    private void modifiyZombieSpeed(IDamagable obj)
    {
        var zombie = obj as StupidEnemy;
        if (zombie == null) return;

        var buffs = zombie.GetComponent<EntityBuffs>();
        if (buffs == null) return;

        // The buff is registered with this asset as its source and speedboost as the SpeedFactor
        // value; spawns that are not StupidEnemy or lack EntityBuffs get nothing.
        buffs.BuffAccounting.AddBuff(this, BuffType.SpeedFactor, speedboost);
    }
}
