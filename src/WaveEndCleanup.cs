/*
 * Clears the map when a day or the run ends: notes the day on which survivors died, and removes the
 * enemies and the loot still lying around.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class WaveEndCleanup {
    /// <summary>Sets the day of death of every dead survivor that has none yet to the current day.</summary>
    public void FlagDeadCharacters() {
        int day = RAGameManager.FindInstance().WaveInfo.WaveNumber;
        foreach (var character in RunStateFactory.Instance.Characters.Where(c => c.Stats.IsDead && c.Stats.DayDied == -1)) {
            character.Stats.DayDied = day;
        }
    }

    /// <summary>Ends the live game safely: flags the dead and clears the map of enemies and loot after the delay.</summary>
    public void SecureLiveGame(float delay) {
        FlagDeadCharacters();
        CleanupEnemiesAndItems(delay, new List<Type>());
    }

    /// <summary>After the delay, returns every enemy and every piece of loot to the pool, but for the types named.</summary>
    public void CleanupEnemiesAndItems(float delay, List<Type> except) {
        if (delay <= 0f) {
            cleanup(except);
            return;
        }
        DOVirtual.DelayedCall(delay, () => cleanup(except), false);
    }

    private static void cleanup(List<Type> except) {
        var killObserver = GameObjectSingleton<KillObserver>.Instance;
        var enemies = killObserver.AllStupidEnemies.Cast<Component>();
        var loot = UnityEngine.Object.FindObjectsOfType<AbstractCurrencyLoot>();
        foreach (var component in enemies.Concat(loot).ToArray()) {
            if (component == null || except.Any(t => t.IsInstanceOfType(component))) continue;
            if (component is IDamagable damagable) killObserver.Unregister(damagable);
            GameObjectSingleton<DDPoolFactory>.Instance.Pool.ReturnInstance(component.transform);
        }
    }
}
