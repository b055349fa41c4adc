/*
 * Badge level value with an event raised when it changes.
 */
using System;

public interface IBadgeLevel {
    int BadgeLvl { get; }
    event Action BadgeLevelChanged;
}
