/*
 * Calls airstrikes on randomly chosen enemies over several cycles. A coroutine reshuffles
 * KillObserver's enemies each cycle and takes up to numberOfEnemiesPerCycle of them. It launches
 * one strike per enemy position, with a fixed wait after each.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class UltimateAirstrike : MonoBehaviour
{
    [SerializeField] private AirstrikeLauncher launcher;
    private StupidEnemy[] enemies;
    [SerializeField] private float cycleDuration;
    [SerializeField] private int numberOfEnemiesPerCycle = 0;
    [SerializeField] private int cycles = 0;
    private int currentCycleCount = 0;

    public int NumberOfEnemiesPerCycle {
        get { return numberOfEnemiesPerCycle; }
        set { numberOfEnemiesPerCycle = value; }
    }

    public void LaunchUltimateAirstrike()
    {
        currentCycleCount = 0;
        StartCoroutine(ultimateAirstrikeRoutine());
    }

    private IEnumerator ultimateAirstrikeRoutine()
    {
        // Spreads the strikes evenly over a cycle; for example, cycleDuration 3 with 6 enemies per
        // cycle waits 0.5 s after each strike.
        var wait = new WaitForSeconds(cycleDuration / numberOfEnemiesPerCycle);

        while (currentCycleCount < cycles) {

            int count = 0;
            // A random sort key per enemy shuffles the list, and the list is rebuilt every cycle,
            // so the same enemy can be hit in several cycles.
            enemies = GameObjectSingleton<KillObserver>.Instance.AllStupidEnemies.OrderBy(z => Random.Range(0, 100))
                .Take(numberOfEnemiesPerCycle).ToArray();
            // With fewer enemies than numberOfEnemiesPerCycle the cycle ends early. With none, all
            // remaining cycles pass in the same frame.
            while (count < numberOfEnemiesPerCycle && count < enemies.Length) {
                if (enemies[count] != null) {
                    launcher.LaunchAirStrike(enemies[count].Position);
                }

                yield return wait;
                count++;
            }

            currentCycleCount++;
        }
    }
}
