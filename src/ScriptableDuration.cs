/*
 * Asset that holds a duration in seconds and measures how much of it remains since a stored UTC
 * tick timestamp.
 */
using ZENRIVAN.SaveX;
using System;
using UnityEngine;

[CreateAssetMenu(menuName = "RA/Scriptable Duration")]
public class ScriptableDuration : ScriptableObject
{
    [SerializeField]
    long durationInSeconds;

    public long DurationInSeconds => durationInSeconds;

    public double RemainingSeconds(long startTicks)
    {
        // Ticks are 100 ns units. With 300 seconds and a start 60 seconds ago, this returns 240,
        // and it goes negative once the time is up.
        return DurationInSeconds - TimeSpan.FromTicks(NowTicks - startTicks).TotalSeconds;
    }

    public static long NowTicks => DateTime.UtcNow.Ticks;

    public bool DurationFinished(long start)
    {
        // A start of 0 counts as finished, since the elapsed time then spans centuries.
        return RemainingSeconds(start) <= 0;
    }
}
