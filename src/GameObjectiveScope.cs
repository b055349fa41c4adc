/*
 * Objective duration measured either in days or in seconds.
 */
using System;

public enum ScopeType {
    Days = 0,
    Seconds = 1
}

[Serializable]
public struct GameObjectiveScope {
    public ScopeType scopeType;
    public float duration;
}
