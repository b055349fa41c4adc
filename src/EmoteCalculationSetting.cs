/*
 * Serializable cooldown-and-chance rule for one emote trigger. IsAvailable turns true once
 * Cooldown seconds have passed since PlaceOnCooldown, and ShouldOccur rolls Random.value against
 * ProcChance, so 1 always passes.
 */
using System;
using UnityEngine;

[Serializable]
public class EmoteCalculationSetting
{
    #region Properties

    public bool IsAvailable
    {
        get
        {
            return Time.time >= timeOfLastEmote + Cooldown;
        }
    }

    public bool ShouldOccur
    {
        get
        {
            return UnityEngine.Random.value <= ProcChance;
        }
    }
    public float Cooldown;

    public float ProcChance;
    [HideInInspector]
    public float timeOfLastEmote;

    #endregion Properties
    #region Methods

    public void PlaceOnCooldown()
    {
        timeOfLastEmote = Time.time;
    }

    #endregion Methods
}
