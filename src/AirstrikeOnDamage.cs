/*
 * Gives the parent character a level-scaled chance to call an airstrike at an enemy's position
 * when that character's hit leaves the enemy completely damaged. Start subscribes to the
 * KillObserver's DamagedDamagable event and looks up the launcher, and OnDestroy unsubscribes.
 */
using System;
using UnityEngine;

public class AirstrikeOnDamage : MonoBehaviour {
    private AirstrikeLauncher airstrikeLauncher;
    private CharacterBehaviour myChar;
    private KillObserver killObserver;

    public float Chance {
        // Rises by 0.001 per level, e.g. level 4 gives 0.005, a 0.5 % chance per qualifying hit.
        get => 0.001f + 0.001f * myChar.Character.Stats.Level;
    }

    private void Start()
    {
        myChar = GetComponentInParent<CharacterBehaviour>();
        killObserver = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<KillObserver>();
        killObserver.DamagedDamagable += checkAirstrikeChance;
        airstrikeLauncher = FindObjectOfType<AirstrikeLauncher>();
    }

    private void OnDestroy()
    {
        if (killObserver != null)
        {
            killObserver.DamagedDamagable -= checkAirstrikeChance;
        }
    }

    private void checkAirstrikeChance(IDamagable damagable, Damage damage) {
        // Checks run from cheapest to most specific: only this character's damage, only
        // StupidEnemy targets, and only hits that finish the target.
        if (!ReferenceEquals(damage.dealer, myChar)) {
            return;
        }
        if(!(damagable is StupidEnemy enemy) || enemy == null) {
            return;
        }
        if (!damagable.IsCompletelyDamaged) {
            return;
        }
        // The roll fails when it exceeds Chance, so with Chance 0.005 about one roll in two
        // hundred launches.
        if(UnityEngine.Random.Range(0.0f, 1.0f) > Chance) {
            return;
        }
        airstrikeLauncher.LaunchAirStrike(enemy.transform.position);
    }
}
