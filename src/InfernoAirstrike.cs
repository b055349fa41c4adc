/*
 * Once Launch is called, drops one airstrike near each living survivor every CycleDuration
 * seconds, for Cycles rounds. It stops early as soon as the wave is no longer running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InfernoAirstrike : MonoBehaviour
{
    [SerializeField]
    AirstrikeLauncher launcher;

    StupidEnemy[] enemies;

    [SerializeField]
    float cycleDuration;

    [SerializeField]
    int cycles;

    int currentCycleCount;
    RAGameManager gameManager;

    public int Cycles
    {
        get
        {
            return cycles;
        }
        set
        {
            cycles = value;
        }
    }

    public float CycleDuration
    {
        get
        {
            return cycleDuration;
        }
        set
        {
            cycleDuration = value;
        }
    }

    public void Launch()
    {
        this.gameManager = RAGameManager.FindInstance();
        // The counter is reset here, so the same component can be launched again after a run
        // finishes.
        currentCycleCount = 0;
        StartCoroutine(infernoRoutine());
    }
    IEnumerator infernoRoutine()
    {
        while (currentCycleCount < Cycles)
        {
            // Checked before each round, so an inferno that outlasts the wave ends without
            // dropping further strikes.
            if (!this.gameManager.WaveInfo.IsWaveRunning)
            {
                yield break;
            }
            foreach (CharacterBehaviour survivor in GameObjectSingleton<SurvivorManager>.Instance.AliveSurvivorsInTeam)
            {
                // insideUnitCircle * 2.5 scatters each strike up to 2.5 units from its survivor,
                // so strikes land around the team rather than exactly on it.
                launcher.LaunchAirStrike(survivor.Position + (Vector3)(Random.insideUnitCircle * 2.5f));
            }
            currentCycleCount++;

            // The wait also follows the last round. With Cycles 3 and CycleDuration 2, strikes
            // fall at 0, 2 and 4 seconds and the coroutine ends at 6.
            yield return new WaitForSeconds(CycleDuration);
        }

    }
}
