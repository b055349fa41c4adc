/*
 * Current prestige level with an event on change.
 */
using System;
using UnityEngine;

public interface IPrestigeLevel {
    event Action<int> PrestigeLevelChanged;
    int CurrentPrestigeLevel {
        get;
    }
}
