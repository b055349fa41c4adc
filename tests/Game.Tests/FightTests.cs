// Jobs J15, J16: fights on the map between zombies and survivors.
using UnityEngine;
using Xunit;

public class FightTests
{
    /// <summary>A fresh session in the Game scene with the arena set up; returns the zombie prefab.</summary>
    static StupidEnemy Arena()
    {
        World.Fresh();
        World.NewRun(1);
        World.Load(Host.Scenes.Game);
        return Host.Scenes.Fight();
    }

    [Fact]
    public void J16_EnemiesAttack()
    {
        var prefab = Arena();
        var survivor = Host.Scenes.Survivor(Vector3.zero, 25);
        var zombie = Object.Instantiate(prefab, new Vector3(3f, 0f, 0f), Quaternion.identity);
        var hits = 0;
        survivor.ReceivedDamage += (_, d) => { if (d.dealer == (IDamageDealer)zombie) hits++; };

        EngineLoop.Run(1.5f);
        Assert.Same(survivor, zombie.currentTarget);
        EngineLoop.Run(10f);
        Assert.Equal(3, hits);
        Assert.True(survivor == null);
        Assert.Null(zombie.currentTarget);
    }

    [Fact]
    public void J15_SurvivorsFight()
    {
        var prefab = Arena();
        var survivor = Host.Scenes.Survivor(Vector3.zero, 100, gunDamage: 150f);
        var zombie = Object.Instantiate(prefab, new Vector3(4f, 0f, 0f), Quaternion.identity);
        var killObserver = KillObserver.Instance;
        killObserver.Register(zombie);
        IDamagable killed = null;
        IDamageDealer killer = null;
        killObserver.DestroyedDamagable += (d, k) => { killed = d; killer = k; };
        EngineLoop.Run(1f); // the weapon is ready a full attack interval into the game

        var weapon = survivor.Character.Stats.WeaponItemSlot;
        weapon.ExecuteRangedAttack(survivor.Character, zombie.Position, 1f, 2f);
        Assert.Equal(9, weapon.CurrentAmmoInClip);
        EngineLoop.Run(0.5f);
        Assert.True(zombie.IsCompletelyDamaged);
        Assert.Same(zombie, killed);
        Assert.Same(survivor, killer);
        Assert.Empty(killObserver.AllStupidEnemies);
    }
}
