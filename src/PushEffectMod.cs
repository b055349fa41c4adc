/*
 * A weapon mod that may push enemies hit by the weapon's owner. Apply subscribes to the
 * KillObserver damage event and Detach unsubscribes. Each event passes through a chain of checks,
 * and then a random roll decides whether to push.
 */
using UnityEngine;

public class PushEffectMod : IWeaponMod
{
    private float chanceToPush;
    private KillObserver killObserver;
    private WeaponInstance myWeapon;

    public PushEffectMod(float chance)
    {
        chanceToPush = chance;
    }

    public void Apply(WeaponInstance instance)
    {
        myWeapon = instance;

        killObserver = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<KillObserver>();

        if (killObserver != null)
        {
            killObserver.DamagedDamagable += onDamageDealt;
        }
    }

    private void onDamageDealt(IDamagable damagable, Damage damage)
    {
        CharacterBehaviour character = damage.dealer as CharacterBehaviour;
        if (character == null)
        {
            return;
        }

        if (!(damagable is IEnemy))
        {
            return;
        }

        // Only hits dealt by this weapon's character while this weapon is in that character's
        // weapon slot are considered.
        if (myWeapon.Character != character)
        {
            return;
        }

        if (myWeapon.Character.Character.Stats.WeaponItemSlot != myWeapon)
        {
            return;
        }

        StupidEnemy enemy = damagable as StupidEnemy;

        if (enemy == null)
        {
            return;
        }

        // Random.value lies in [0, 1], so a chance of 0.25 pushes on roughly one hit in four, and
        // a chance of 0 never pushes.
        if (Random.value >= chanceToPush)
        {
            return;
        }

        EnemyPushEffect.PushEnemy(enemy.transform, damage.direction, 1f, 0.5f);
    }

    public void Detach(WeaponInstance instance)
    {
        if (killObserver != null)
        {
            killObserver.DamagedDamagable -= onDamageDealt;
        }
    }
}
