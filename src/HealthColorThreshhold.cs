/*
 * Serializable pairing of a health percentage threshold with a display color.
 */
using System;
using UnityEngine;

[Serializable]
public struct HealthColorThreshhold {
    public float percentage;
    public Color color;
}
