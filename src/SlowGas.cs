/*
 * Freezes every enemy that KillObserver tracks by applying a zero speed-factor buff once per
 * second while the gas is active, and removes those buffs when it stops. ActivateGas restarts the
 * animation and the loop. StopGas clears the flag, so the coroutine exits at its next check.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SlowGas : MonoBehaviour
{
    /// <summary>
    /// Every buff accounting this gas has touched, so StopGas can remove this source's speed buff
    /// from each one.
    /// </summary>
    private readonly List<IBuffAccounting> modifiedBuffs = new List<IBuffAccounting>();
    private bool freezeActive;
    [SerializeField] private float freezeDuration;

    [SerializeField] private GameObject freezeEffect;
    [SerializeField] private Animator gasAnimator;
    [SerializeField] private VariableSound freezeSound;

    public void ActivateGas()
    {
        // Stops any running freeze loop first, so activating twice does not run two loops.
        StopAllCoroutines();
        gasAnimator.SetBool("Gas", false);
        gasAnimator.SetBool("Gas", true);
        GameObjectSingleton<SoundSpawner>.Instance.PlaySound(freezeSound);
        StartCoroutine(freezeZombies());
    }

    public void StopGas()
    {
        foreach (var b in modifiedBuffs) b.RemoveBuff(this, BuffType.SpeedFactor);
        gasAnimator.SetBool("Gas", false);
        freezeActive = false;
    }

    private IEnumerator freezeZombies()
    {
        freezeActive = true;

        while (freezeActive)
        {
            foreach (var b in GameObjectSingleton<KillObserver>.Instance.AllStupidEnemies.Select(e =>
                    e.GetComponent<EntityBuffs>())
                         .Where(e => e != null).ToArray())
            {
                // Applies a speed factor of 0 from this source, repeated every second, so enemies
                // that appear later are caught too.
                b.BuffAccounting.AddBuff(this, BuffType.SpeedFactor, 0);
                // Each pass spawns a freeze effect on the enemy, which is destroyed after
                // freezeDuration seconds.
                Destroy(Instantiate(freezeEffect, b.transform), freezeDuration);
                modifiedBuffs.Add(b.BuffAccounting);
            }

            yield return new WaitForSeconds(1);
        }
    }
}
