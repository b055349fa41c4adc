/*
 * On each pulse during a wave, burns one random StupidEnemy in the area for ten fire damage per
 * level of this character.
 */
using System.Linq;
using UnityEngine;

public class Pyromaniac : PulsingAreaOfEffect
{
    CharacterBehaviour myChar;
    RAGameManager manager;
    protected override void onEnableImpl()
    {
        manager = RAGameManager.FindInstance();
        myChar = GetComponentInParent<CharacterBehaviour>();
    }

    protected override void tick()
    {
        if (!manager.WaveInfo.IsWaveRunning)
        {
            return;
        }
        var zombies = targetsInArea<StupidEnemy>();

        if(zombies.Length == 0)
        {
            return;
        }
        // Random.Range with ints excludes the upper bound, so the index is always valid.
        var randomZombie = zombies[UnityEngine.Random.Range(0, zombies.Count())];
        // Level 4 deals 40; level 0 deals nothing.
        int  damage = myChar.Character.Stats.Level * 10;
        if(randomZombie != null)
        {
            randomZombie.DealDamage(new Damage { damage = damage, damageType = DamageType.Fire, dealer = myChar });
        }
    }
}
