/*
 * Serializable pairing of an achievement with an associated ScriptableObject.
 */
using System;
using UnityEngine;

[Serializable]
public struct AchievementUnlockMapping {
    public AchievementData achievement;
    public ScriptableObject Object;
}
