/*
 * Movement agent contract covering enabled and move toggles, max speed, destination, repath rate,
 * forced repath and an end-of-path check.
 */
using UnityEngine;

public interface IPathfinder {

    bool enabled { get; set; }
    bool CanMove { get; set; }
    float MaxSpeed { get; set; }

    void ForceRepath();

    Vector3 destination { get; set; }

    float RepathRate { get; set; }

    bool ReachedEndOfPath { get; }
}
