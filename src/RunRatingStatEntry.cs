/*
 * Serializable key and integer value for a run rating stat.
 */
using System;

[Serializable]
public struct RunRatingStatEntry {
    public string key;
    public int value;
}
